/*
 * Counts the score while a round runs, saves each new best under MaxScore, and at game over shows
 * the final score, builds share text and counts down to an interstitial ad; pause events stop and
 * resume counting.
 */
using UnityEngine;

public class DateControl : MonoBehaviour {
    public UILabel Socre;
    public UILabel MaxSocre;
    public UILabel NowScore;

    private int ScoreCount;
    private int MaxCount;
    private bool IsRun;

    public static string ShareContents;
    public static int g_score;

	// Use this for initialization
	void Start () {
        GameDelegetControl.gamePause += Pause;
	
	}
    public static bool IsFirstOver = true;
    private static int  re_num = 1;
	// Update is called once per frame
	void Update () {

	}
    public void AddScore()
    {
        if (IsRun==true)
        {
            ScoreCount++;
            if (ScoreCount > MaxCount)
            {
                MaxCount = ScoreCount;
                // Saved on every new high; it is stored as a float and cast back to int in Init.
                PlayerPrefs.SetFloat("MaxScore",MaxCount);
                MaxSocre.text = MaxCount.ToString();
            }
            Socre.text = ScoreCount.ToString();
            

        }
    }
    public void ShowLastScore()
    {
        NowScore.text = ScoreCount.ToString();
        g_score = ScoreCount;
        ShareContents = "经过激情的摩擦与碰撞，我坚持了" + g_score + "分，看你能坚持多久？<<双飞>>求虐。。。";

        if (IsFirstOver == true)
        {
            // re_num is static and starts at 1: the first game over takes it to 0 and the second
            // shows an ad and redraws it as 0, 1 or 2, so the next ad comes one to three game
            // overs later.
            if (re_num <= 0)
            {
                HelperForPlatform.InterstitialAd();
                re_num = Random.Range(0, 3);
            }
            else
            {
                re_num--;
            }
            IsFirstOver = false;
        }
    }

    public void Init()
    {
        MaxCount = (int)PlayerPrefs.GetFloat("MaxScore");
        MaxSocre.text = MaxCount.ToString();
        ScoreCount = 0;
        IsRun = true;
        Socre.text = ScoreCount.ToString();
    }
    void Pause(bool IsPause)
    {
        IsRun = !IsPause;
    }


}
