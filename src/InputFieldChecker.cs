/*
 * Enables the submit button only when both fields contain text and the second field parses as an
 * integer from 1000 up to the player's balance. Every edit to either field re-runs the check.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InputFieldChecker : MonoBehaviour
{
    public TMP_InputField inputField1;
    public TMP_InputField inputField2;
    public Button submitButton;

    void Start()
    {
        // The button starts disabled until an edit triggers the first check.
        submitButton.interactable = false;

        inputField1.onValueChanged.AddListener(_ => CheckFields());
        inputField2.onValueChanged.AddListener(_ => CheckFields());
    }

    public void CheckFields()
    {
        float playerBalance = AuthManager.Instance.GetPlayerBalance();
        bool isInputField1Filled = !string.IsNullOrWhiteSpace(inputField1.text);
        bool isInputField2Filled = !string.IsNullOrWhiteSpace(inputField2.text);
        // Example: with a balance of 5000, "1500" passes, while "999", "6000" or "1.5e3" fail.
        bool isInputField2ValidNumber = int.TryParse(inputField2.text, out int result) && result >= 1000 && result <= playerBalance;

        submitButton.interactable = isInputField1Filled && isInputField2Filled && isInputField2ValidNumber;
    }
}
