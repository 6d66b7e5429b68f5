/*
 * Signs the local user in through Unity's Social API at Start and reports scores to one
 * leaderboard, logging the result of each step.
 */
using UnityEngine;


public class GameCenter : MonoBehaviour {

    public Tips tips;

	// Use this for initialization
	void Start () {
        Authenticated();
	}

    void Authenticated()
    {
        Social.localUser.Authenticate(HandleAuthenticated);


    }

    void HandleAuthenticated(bool success)
    {
        Debug.Log("*** HandleAuthenticated: success = " + success);
    }
    long last_score = 0;
    public void ReportScore(long score) {

        last_score = score;

        // When the user is not authenticated the score is only kept in last_score; nothing is sent
        // or retried.
        if (Social.localUser.authenticated)
        {
            string ID = "LeaderboardID";
            Social.ReportScore(score, ID, HandleScoreReported);

        }
       
    }
    public void HandleScoreReported(bool success) {
        Debug.Log("*** HandleScoreReported: success = " + success);

    }

    public void ShowLeaderboard() {
        Social.ShowLeaderboardUI();
    }

    public void SetTipsText(string msg) {
        tips.Text = msg;
    }
}
