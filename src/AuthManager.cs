using UnityEngine;

/// <summary>
/// Singleton that survives scene loads and holds the signed-in player, whose balance the lobby
/// reads.
/// </summary>
public class AuthManager : MonoBehaviour
{
    public static AuthManager Instance { get; private set; }

    public float playerBalance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public float GetPlayerBalance()
    {
        return playerBalance;
    }
}
