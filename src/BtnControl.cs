/*
 * Routes UI button clicks to one handler, ClickBtn, which switches on the clicked GameObject's
 * name. Its cases swap between the login, game and game-over panels, toggle pause, music and
 * sound, and open the help, submit and ranking panels. Other code reuses this routing by making a
 * throwaway GameObject with a chosen name, as GameStart does with GameInit and the BtnRankBreak
 * case does with BtnBack. ButtonList is indexed by position, so entries 2, 3, 4, 12 and 13 must
 * keep their Inspector order. The Music and Sound flags, off only when F, pick the icons of the
 * two switch buttons.
 */
using UnityEngine;

public class BtnControl : MonoBehaviour {



    public GameObject GameSencePanel;
    public GameObject GameBtnList;

    public GameObject LoginSencePanel;
    public GameObject LoginAllBtnList;
    public GameObject LoginCommonBtnList;
    public GameObject GameOverBtnList;

    public GameObject LoginBtnList;
    public GameObject LoginCommonLable;
    public GameObject LoginGameOverLable;

    public GameObject NetErrorPanel;
    public GameObject SubmitPanel;
    public GameObject WaitSubmitPanel;
    public GameObject HelpPanel;
    public GameObject RankingPanel;
    public GameObject Guide;

    public GameStart gameControl;
    public AudioControl AC;
    /// <summary>
    /// Positions in use: 2 takes the music icon, 3 the sound icon, 4 and 12 are shown or hidden by
    /// GameOver, BtnBack and GameInit, and 13 is shown again on start and after closing the network
    /// error panel.
    /// </summary>
    public UIButton[] ButtonList;

    public GameObject btnSpread;
    public GameCenter gameCenter;
    /// <summary>
    /// Frame counter for Update; it stops changing once it reaches 3.
    /// </summary>
    private int isFirstTime = 0;

    
	// Use this for initialization
	void Start()
	{
        // Adds a UIEventListener where a button lacks one so onClick can be subscribed; a button
        // listed twice would get ClickBtn twice and handle each click twice.
        foreach (UIButton b in ButtonList)
        {
            if (b.gameObject.GetComponent<UIEventListener>() == null)
            {
                b.gameObject.AddComponent<UIEventListener>();
            }
            b.gameObject.GetComponent<UIEventListener>().onClick += ClickBtn;
        }
        Init();
	
	}
	
	void Update () {
        // Runs ResetAni once, on the third Update: the counter goes 0 to 1, then 1 to 2, and on
        // the frame it reads 2 ResetAni fires before the counter becomes 3.
        if (isFirstTime < 3)
        {
            if (isFirstTime == 2)
            {
                ResetAni();
            }
            isFirstTime++;
        }
	}
    private void Init()
    {
        NetErrorPanel.SetActive(false);
        SubmitPanel.SetActive(false);
        WaitSubmitPanel.SetActive(false);
        HelpPanel.SetActive(false);
        LoginBtnList.transform.FindChild("BtnStartGame").GetComponent<TweenScale>().PlayForward();
        LoginBtnList.transform.FindChild("BtnStartGame").GetComponent<TweenPosition>().PlayForward();

        if (PlayerPrefs.GetString("Music") != "F")
        {
            ButtonList[2].normalSprite = "音乐";
        }
        else
        {
            ButtonList[2].normalSprite = "静音2";
        }
        if (PlayerPrefs.GetString("Sound") != "F")
        {
            ButtonList[3].normalSprite = "音量";
        }
        else
        {
            ButtonList[3].normalSprite = "静音";
        }

    }



    /// <summary>
    /// 重置一些特效
    /// </summary>
    public void ResetAni()
    {
        // Rewinds the game-over effects, then replays the login screen's entry tweens the same way
        // the BtnBack case does.
        GameOverBtnList.GetComponent<FxScript>().BtnOnClick();

        LoginCommonBtnList.transform.FindChild("BG").GetComponent<FxfILLDED>().Clear();
        LoginCommonBtnList.transform.FindChild("BG").GetComponent<TweenScale>().PlayForward();
        LoginCommonBtnList.transform.FindChild("Right").GetComponent<TweenPosition>().PlayForward();

        LoginBtnList.SetActive(true);
        LoginBtnList.transform.FindChild("BtnStartGame").GetComponent<TweenScale>().PlayForward();
        LoginBtnList.transform.FindChild("BtnStartGame").GetComponent<TweenPosition>().PlayForward();
        LoginBtnList.transform.FindChild("BtnStartGame/di").GetComponent<TweenAlpha>().PlayForward();
        // The title goes back to a fixed start position and its SpringPosition is re-enabled so it
        // animates in again.
        LoginBtnList.transform.FindChild("Title").localPosition = new Vector3(0f, 819.8083f, 0);
        LoginBtnList.transform.FindChild("Title").GetComponent<SpringPosition>().enabled = true;
    }
    public void ClickBtn(GameObject go)
    {

        // Dispatch is on go.name, so renaming an object in the scene, or the renames in BtnPause
        // and BtnPlay, changes which branch a click reaches.
        switch (go.name)
        {
            case "BtnAgain":
                {

                    gameControl.Init();
                }
                break;
            case "BtnPause":
                // The button renames itself so its next click lands in the BtnPlay branch; its
                // name holds the pause state.
                go.name = "BtnPlay";
                go.GetComponent<UIButton>().normalSprite = "开始";
                // Every handler added to gamePause receives this, including AudioControl,
                // BgControl, DateControl and EnemyCreateControl.
                GameDelegetControl.gamePause(true);
                HelperForPlatform.InterstitialAd();
                break;
            case "BtnPlay":
                GameDelegetControl.gamePause(false);
                go.name = "BtnPause";
                go.GetComponent<UIButton>().normalSprite = "暂停";



                break;
            case "BtnMusicSwitch":
                {
                    AC.MusicSwitch();
                    // Reads the flag after AC.MusicSwitch so the icon follows whatever value the
                    // switch stored.
                    if (PlayerPrefs.GetString("Music") != "F")
                    {
                        ButtonList[2].normalSprite = "音乐";
                    }
                    else
                    {
                        ButtonList[2].normalSprite = "静音2";
                    }

                }

                break;
            case "BtnSounSwitch":
                {
                    AC.SoundSwitch();
                    // Same as the music case: the icon is chosen from the flag as it stands after
                    // the switch.
                    if (PlayerPrefs.GetString("Sound") != "F")
                    {
                        ButtonList[3].normalSprite = "音量";
                    }
                    else
                    {
                        ButtonList[3].normalSprite = "静音";
                    }
                }
                break;
            case "BtnGameInfo":

                break;
            case "BtnHelp":
                {
                    HelpPanel.SetActive(true);
                    HelpPanel.GetComponent<UIPlayTween>().Play(true);
                }
                break;
            case "BtnRanking":
                {
                    WWWHelper.Instance.JsonData(null);
                }
                break;
            case "BtnGameOverStartGame":
            case "BtnStartGame":
                {
                    // Hides every login-side panel, shows the game panel, starts a fresh round
                    // through GameStart.Init, then changes to the in-play music.
                    btnSpread.SetActive(false);
                    GameSencePanel.SetActive(true);
                    LoginSencePanel.SetActive(false);
                    GameBtnList.SetActive(true);
                    LoginAllBtnList.SetActive(false);
                    LoginBtnList.SetActive(false);
                    LoginCommonBtnList.SetActive(false);
                    GameOverBtnList.SetActive(false);
                    LoginGameOverLable.SetActive(false);
                    LoginCommonLable.SetActive(false);
                    gameControl.Init();
                    AC.PlayAudio(AudioClipType.PlayNowMusic);
                    ButtonList[13].gameObject.SetActive(true);
                    // The guide shows only until IsFirst is stored as F, which happens right after
                    // showing it, so it appears on the first start only.
                    if (PlayerPrefs.GetString("IsFirst") != "F")
                    {
                        Guide.SetActive(true);
                        Guide.GetComponent<UIPlayTween>().Play(true);
                        PlayerPrefs.SetString("IsFirst", "F");
                    }
                    // Re-arms DateControl so the next ShowLastScore runs its ad countdown once for
                    // this round.
                    DateControl.IsFirstOver = true;
                }

                break;
            // GameOver and GameInit end with return, so they are the only names that skip the
            // button sound at the end.
            case "GameOver":
                btnSpread.SetActive(true);
                GameSencePanel.SetActive(false);
                LoginSencePanel.SetActive(true);
                // The TweenScale is disabled before the button is activated so it does not run
                // when the button appears.
                ButtonList[12].gameObject.GetComponent<TweenScale>().enabled = false;
                ButtonList[12].gameObject.SetActive(true);
                ButtonList[4].gameObject.SetActive(false);
                GameBtnList.SetActive(false);
                LoginAllBtnList.SetActive(true);
                LoginBtnList.SetActive(false);
                LoginCommonBtnList.SetActive(true);

                LoginCommonBtnList.transform.FindChild("BG").GetComponent<TweenScale>().PlayForward();
                LoginCommonBtnList.transform.FindChild("BG").GetComponent<FxfILLDED>().Clear();
                LoginCommonBtnList.transform.FindChild("Right").GetComponent<TweenPosition>().PlayForward();

                GameOverBtnList.SetActive(true);
                GameOverBtnList.GetComponent<FxScript>().BtnOnClick();
                GameOverBtnList.transform.FindChild("Title").GetComponent<TweenScale>().PlayForward();


                LoginGameOverLable.SetActive(true);
                LoginCommonLable.SetActive(true);
                return;
            // Sent by GameStart.InitStart at launch to show the login screen without the game-over
            // label or ButtonList[12].
            case "GameInit":
                GameSencePanel.SetActive(false);
                LoginSencePanel.SetActive(true);
                GameBtnList.SetActive(false);
                LoginAllBtnList.SetActive(true);
                LoginBtnList.SetActive(true);
                LoginCommonBtnList.SetActive(true);

                LoginCommonBtnList.transform.FindChild("BG").GetComponent<TweenScale>().PlayForward();
                LoginCommonBtnList.transform.FindChild("Right").GetComponent<TweenPosition>().PlayForward();

                GameOverBtnList.SetActive(false);
                LoginGameOverLable.SetActive(false);
                LoginCommonLable.SetActive(true);
                ButtonList[12].gameObject.SetActive(false);
                return;
            // Returns from a finished game to the login screen, replays the same entry tweens as
            // ResetAni and restarts the opening music.
            case "BtnBack":
                GameSencePanel.SetActive(false);
                ButtonList[4].gameObject.GetComponent<TweenScale>().enabled = false;
                ButtonList[4].gameObject.SetActive(true);
                ButtonList[12].gameObject.SetActive(false);
                LoginCommonBtnList.transform.FindChild("BG").GetComponent<TweenScale>().PlayForward();
                LoginCommonBtnList.transform.FindChild("Right").GetComponent<TweenPosition>().PlayForward();
                LoginBtnList.SetActive(true);
                LoginBtnList.transform.FindChild("BtnStartGame").GetComponent<TweenScale>().PlayForward();
                LoginBtnList.transform.FindChild("BtnStartGame").GetComponent<TweenPosition>().PlayForward();
                LoginBtnList.transform.FindChild("BtnStartGame/di").GetComponent<TweenAlpha>().PlayForward();
                LoginBtnList.transform.FindChild("Title").localPosition = new Vector3(0f, 819.8083f, 0);
                LoginBtnList.transform.FindChild("Title").GetComponent<SpringPosition>().enabled = true;
                GameOverBtnList.SetActive(false);
                LoginGameOverLable.SetActive(false);
                AC.PlayAudio(AudioClipType.BeginMusic);
                break;
            case "BtnCanelNetError":
                NetErrorPanel.SetActive(false);
                NetErrorPanel.transform.parent.gameObject.SetActive(false);
                ButtonList[13].gameObject.SetActive(true);
                break;
            case "BtnCanelSubmit":
                SubmitPanel.SetActive(false);
                SubmitPanel.transform.parent.gameObject.SetActive(false);
                break;
            case "BtnOkSubmit":
                WaitSubmitPanel.GetComponent<SubmitScoreControl>().YesBtnClick();
                Debug.Log("Submit Score");
                break;
            case "BtnShare":
                break;
            case "BtnSubmitScore":
                // A panel is visible only while its parent is active too, so both are switched on
                // here, and BtnCanelSubmit switches both off.
                SubmitPanel.transform.parent.gameObject.SetActive(true);
                SubmitPanel.SetActive(true);

                break;
            case "BtnCanelHelp":
                HelpPanel.SetActive(false);
                break;
            case "BtnRankBreak":
                RankingPanel.SetActive(false);
                SubmitPanel.transform.parent.gameObject.SetActive(false);
                // Reuses the BtnBack branch by calling ClickBtn with a temporary object of that
                // name, which is destroyed five seconds later.
                GameObject temGo = new GameObject();
                Destroy(temGo, 5);
                temGo.name = "BtnBack";
                ClickBtn(temGo);
                break;



        }

        // Every click that leaves the switch through break, including names no case matches, plays
        // the button sound.
        AC.PlayAudio(AudioClipType.BtnDow2Sound);

    }

	
}
