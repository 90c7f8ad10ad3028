/*
 * Drives the lobby form the way typing would, since each text change fires onValueChanged. With a
 * 5000 balance, the submit button must be on only for a non-blank name and a whole-number buy-in
 * from 1000 to 5000.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The lobby form's submit button, against the balance held by AuthManager.
/// </summary>
public class InputFieldCheckerTests
{
    [Fact]
    public void SubmitButtonIsOnOnlyForANameAndABuyInWithinTheBalance()
    {
        SceneManager.LoadScene("Lobby");
        new GameObject().AddComponent<AuthManager>();
        AuthManager.Instance.playerBalance = 5000;
        var nameField = new GameObject().AddComponent<TMP_InputField>();
        var buyInField = new GameObject().AddComponent<TMP_InputField>();
        var submitButton = new GameObject().AddComponent<Button>();
        var form = new GameObject();
        var checker = form.AddComponent<InputFieldChecker>();
        checker.inputField1 = nameField;
        checker.inputField2 = buyInField;
        checker.submitButton = submitButton;
        form.SendMessage("Start");

        Assert.False(submitButton.interactable);

        nameField.text = "Friday table";
        // Both bounds are inclusive: 1000 and 5000 pass while 999 and 5001 fail, and a decimal
        // point or a thousands comma is refused.
        foreach (var (buyIn, on) in new[] { ("999", false), ("5001", false), ("2500.5", false), ("1,500", false), ("1000", true), ("5000", true) })
        {
            buyInField.text = buyIn;
            Assert.True(on == submitButton.interactable, buyIn);
        }

        // A name of only a space turns the button off again, even though the buy-in is still
        // valid.
        nameField.text = " ";
        Assert.False(submitButton.interactable);
    }
}
