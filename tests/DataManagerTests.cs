/*
 * Checks three things about DataManager. The table name, buy-in and lobby ID must arrive in the
 * scene that the name selects. One copy must survive later scenes, while a new copy made in the
 * Lobby replaces it. ResetScene must leave no object behind yet keep the scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's scenes and each Instance are shared statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// DataManager carrying the chosen table into its scene, its single copy and ResetScene.
/// </summary>
public class DataManagerTests
{
    /// <summary>
    /// In these rows a Spin &amp; Go name leads to SpinAndGo, while a home-game name and an empty
    /// name both lead to PlayWithFriends.
    /// </summary>
    [Theory]
    [InlineData("Sunday Spin & Go", "SpinAndGo")]
    [InlineData("Home game", "PlayWithFriends")]
    [InlineData("", "PlayWithFriends")]
    public void TableDataComesAlongIntoItsScene(string gameName, string sceneName)
    {
        SceneManager.LoadScene("Lobby");
        new GameObject().AddComponent<DataManager>();
        DataManager.Instance.SetGameData(gameName, 2000, "lobby-7");

        SceneManager.LoadScene(DataManager.Instance.RedirectionScene);

        Assert.Equal(sceneName, SceneManager.GetActiveScene().name);
        Assert.True(DataManager.Instance != null);
        Assert.Equal((gameName, 2000, "lobby-7"), (DataManager.Instance.GameName, DataManager.Instance.BuyInPrice, DataManager.Instance.lobbyID));
    }

    [Fact]
    public void OnlyTheLobbyReplacesTheSurvivingCopy()
    {
        SceneManager.LoadScene("Lobby");
        var first = new GameObject().AddComponent<DataManager>();
        SceneManager.LoadScene("PlayWithFriends");
        // A second copy added outside the Lobby is destroyed, compares equal to null, and leaves
        // the first copy as Instance.
        var second = new GameObject().AddComponent<DataManager>();

        Assert.True(second == null);
        Assert.True(first != null);
        Assert.Same(first, DataManager.Instance);

        // Back in the Lobby the newer copy wins instead: the surviving first copy is destroyed and
        // the third becomes Instance.
        SceneManager.LoadScene("Lobby");
        var third = new GameObject().AddComponent<DataManager>();

        Assert.True(first == null);
        Assert.Same(third, DataManager.Instance);
    }

    [Fact]
    public void ResetSceneLeavesNothingAndReloadsTheScene()
    {
        SceneManager.LoadScene("Lobby");
        new GameObject().AddComponent<DataManager>();
        SceneManager.LoadScene("SpinAndGo");
        new GameObject().AddComponent<AdvancedPokerHandEvaluator>();

        DataManager.Instance.ResetScene();

        Assert.Equal("SpinAndGo", SceneManager.GetActiveScene().name);
        // FindObjectsOfType also searches the DontDestroyOnLoad scene, so an empty result means
        // the surviving DataManager is gone too.
        Assert.Empty(GameObject.FindObjectsOfType<GameObject>());
        Assert.True(DataManager.Instance == null);
    }
}
