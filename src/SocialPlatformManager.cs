/*
 * Reports scores to the Unity Social leaderboard when the local user is authenticated.
 * OpenLeaderBoard stores a callback before requesting authentication. On success,
 * ProcessAuthentication reports the best score and then runs that callback.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialPlatformManager : MonoBehaviour
{
    public static SocialPlatformManager instance;

    private System.Action _authenticationCallback = null;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    void Authenticate()
    {
        //DISABLED SOCIAL PLATFORM
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated");
            RegisterScore(GameManager.instance.GetBest());

            if (_authenticationCallback != null)
            {
                _authenticationCallback();
                // The callback is cleared after it runs, so each stored callback fires at most
                // once.
                _authenticationCallback = null;
            }
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    public void RegisterScore(int score)
    {
        // Without an authenticated user, the score is dropped rather than queued.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", ScoreReported);
        }
    }


    void ScoreReported(bool success)
    {
        Debug.Log("Score reported : " + success);
    }

    public void OpenLeaderBoard()
    {
        if (!Social.localUser.authenticated)
        {
            _authenticationCallback = () => { OpenLeaderBoard(); };
            Authenticate();
        }
    }
}
