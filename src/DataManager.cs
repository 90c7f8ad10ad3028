/*
 * Holds the chosen game's name, buy-in, lobby ID and the scene to redirect to, in one object that
 * survives scene loads. The first instance persists. A newer instance replaces it only when it
 * wakes in the "Lobby" scene; elsewhere the newer one destroys itself. ResetScene clears every
 * object, including persistent ones, then reloads the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataManager : MonoBehaviour
{
    public static DataManager Instance { get; private set; }

    public string GameName { get; private set; }
    public string RedirectionScene { get; private set; }
    public int BuyInPrice { get; private set; }
    public string lobbyID;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Re-entering the Lobby swaps in the fresh instance, so it replaces any data held by
            // the old one.
            if (SceneManager.GetActiveScene().name == "Lobby")
            {
                Destroy(Instance.gameObject);
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    public void SetGameData(string gameName, int buyIn, string publicLobbyID)
    {
        GameName = gameName;
        BuyInPrice = buyIn;
        lobbyID = publicLobbyID;

        // Names ending in "Spin & Go" redirect to SpinAndGo; every other name goes to
        // PlayWithFriends.
        if (this.GameName.EndsWith("Spin & Go"))
        {
            this.RedirectionScene = "SpinAndGo";
        }
        else
        {
            this.RedirectionScene = "PlayWithFriends";
        }
    }

    public void ResetScene()
    {
        DestroyAllObjects();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void DestroyAllObjects()
    {
        GameObject[] allObjects = FindObjectsOfType<GameObject>();
        foreach (var obj in allObjects)
        {
            Destroy(obj);
        }

        // A new object marked DontDestroyOnLoad moves into Unity's persistent scene, which exposes
        // that scene's root objects so they can be destroyed too.
        GameObject dummyObject = new GameObject();
        DontDestroyOnLoad(dummyObject);
        GameObject[] dontDestroyObjects = dummyObject.scene.GetRootGameObjects();

        foreach (var obj in dontDestroyObjects)
        {
            Destroy(obj);
        }

   
        Destroy(dummyObject);
    }

}
