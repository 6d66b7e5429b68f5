using UnityEngine;

/// <summary>
/// One half of the ship; an obstacle that meets it ends the round.
/// </summary>
public class PlayerControl : MonoBehaviour {

    public AudioControl audioControl;
    public DateControl dateControl;
    public CameraShake cameraShake;
    public GameCenter gameCenter;
    public BtnControl BC;

    private bool IsRun;

	// Use this for initialization
	void Start () {
        GameDelegetControl.gamePause += Pause;
	}

    public void Init()
    {
        IsRun = true;
    }

    void Pause(bool IsPause)
    {
        IsRun = !IsPause;
    }

    void OnTriggerEnter(Collider other)
    {
        // Pausing stops both halves, so the round ends once even when both are hit.
        if (IsRun == false || other.gameObject.tag != "Enemy")
        {
            return;
        }
        GameDelegetControl.gamePause(true);
        cameraShake.setCameraShake();
        audioControl.PlayAudio(AudioClipType.GameOverMusic);
        dateControl.ShowLastScore();
        gameCenter.ReportScore(DateControl.g_score);
        // A temporary object named GameOver sends the game-over layout through the click path.
        GameObject go = new GameObject();
        go.name = "GameOver";
        BC.ClickBtn(go);
        Destroy(go, 1f);
    }
}
