/*
 * Runs the scripts in order without a real engine. An AuthManager with a 5000 balance and a
 * DataManager are set up in the Lobby, and the lobby form is filled in twice to show the submit
 * button reacting to the buy-in. The chosen table's data is then stored and its scene loaded,
 * where the evaluator rates one hand at each difficulty before ResetScene clears everything. Each
 * later step reads state that earlier steps left in the shared Instance properties and scenes.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the scenes, creates the scripts on GameObjects, starts them and
/// calls them as the scenes would, from the lobby to a table and back.
/// </summary>
public static class Example
{
    public static void Main()
    {
        SceneManager.LoadScene("Lobby");
        // AddComponent runs Awake at once, so this copy is already Instance and has been moved to
        // the DontDestroyOnLoad scene before the balance is set; that is why it outlives the scene
        // loads below.
        new GameObject().AddComponent<AuthManager>().playerBalance = 5000;
        new GameObject().AddComponent<DataManager>();

        var nameField = new GameObject().AddComponent<TMP_InputField>();
        var buyInField = new GameObject().AddComponent<TMP_InputField>();
        var submitButton = new GameObject().AddComponent<Button>();
        var form = new GameObject();
        var checker = form.AddComponent<InputFieldChecker>();
        checker.inputField1 = nameField;
        checker.inputField2 = buyInField;
        checker.submitButton = submitButton;
        // Nothing calls Start on its own here, so SendMessage invokes it by name through
        // reflection, and only after the three fields are wired.
        form.SendMessage("Start");

        // Each assignment fires onValueChanged only when the text differs from the current one.
        nameField.text = "Friday Spin & Go";
        buyInField.text = "2000";
        Console.WriteLine($"Lobby, balance {AuthManager.Instance.GetPlayerBalance()}: \"{nameField.text}\" for {buyInField.text}, submit button on: {submitButton.interactable}");
        // 6000 is above the 5000 balance, so by the rules InputFieldCheckerTests checks, the
        // button should now be off.
        buyInField.text = "6000";
        Console.WriteLine($"Lobby, balance {AuthManager.Instance.GetPlayerBalance()}: \"{nameField.text}\" for {buyInField.text}, submit button on: {submitButton.interactable}");

        DataManager.Instance.SetGameData("Friday Spin & Go", 2000, "lobby-42");
        // The scene name comes from the stored game name, and DataManager survives this load, so
        // its values can be printed in the new scene.
        SceneManager.LoadScene(DataManager.Instance.RedirectionScene);
        Console.WriteLine($"Scene {SceneManager.GetActiveScene().name}: table \"{DataManager.Instance.GameName}\", buy-in {DataManager.Instance.BuyInPrice}, lobby {DataManager.Instance.lobbyID}");

        new GameObject().AddComponent<AdvancedPokerHandEvaluator>();
        var evaluator = AdvancedPokerHandEvaluator.Instance;
        // At Easy this is High Card at 0.1: the four hearts are one short of a flush, and A K Q J
        // has no ten for a straight.
        var holeCards = new List<Card> { new Card(Rank.Ace, Suit.Hearts), new Card(Rank.King, Suit.Hearts) };
        var flop = new List<Card> { new Card(Rank.Queen, Suit.Hearts), new Card(Rank.Jack, Suit.Clubs), new Card(Rank.Two, Suit.Hearts) };
        var context = new AdvancedPokerHandEvaluator.StrategicContext
        {
            GameType = AdvancedPokerHandEvaluator.GameType.Tournament,
            TournamentStage = AdvancedPokerHandEvaluator.TournamentStage.Middle,
            BigBlinds = 25,
            NumRaises = 1
        };
        var easy = evaluator.EvaluateHand(holeCards, flop, AdvancedPokerHandEvaluator.DifficultyMode.Easy);
        var medium = evaluator.EvaluateHand(holeCards, flop, AdvancedPokerHandEvaluator.DifficultyMode.Medium, AdvancedPokerHandEvaluator.Position.BTN);
        var hard = evaluator.EvaluateHand(holeCards, flop, AdvancedPokerHandEvaluator.DifficultyMode.Hard, AdvancedPokerHandEvaluator.Position.BTN,
            AdvancedPokerHandEvaluator.Stage.Flop, 300, 2500, context);
        Console.WriteLine($"Ah Kh on Qh Jc 2h: Easy {easy.description} {easy.advancedStrength:F3}, Medium {medium.description} {medium.advancedStrength:F3}, Hard {hard.description} {hard.advancedStrength:F3}");
        evaluator.TestEquityCalculator();

        // As DataManagerTests checks, this keeps the scene name but leaves no object in any scene,
        // including the ones that survived loads.
        DataManager.Instance.ResetScene();
        Console.WriteLine($"After ResetScene: scene {SceneManager.GetActiveScene().name}, {GameObject.FindObjectsOfType<GameObject>().Length} objects left");
    }
}
