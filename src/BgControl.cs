/*
 * Scrolls a background UITexture vertically by adding a fixed speed to its uvRect.y on every
 * physics step, wraps y back to 0 once it passes 2.0, and resets the offset when Init runs.
 */
using UnityEngine;

public class BgControl : MonoBehaviour {


    public SpeedControl speedControl;
    public UITexture BgPrefab;


    private float speed;
    private bool IsRun;


	// Use this for initialization
	void Start () {
        GameDelegetControl.gamePause += Pause;
        Init();
	
	}
    public void Init()
    {
        IsRun = true;
        // Speed is read only here, so a later change to BgSpeed takes effect on the next Init.
        speed = speedControl.BgSpeed;
        BgPrefab.uvRect = new Rect(0, 0, BgPrefab.uvRect.width, BgPrefab.uvRect.height);
    }

	// FixedUpdate is called once per physics step
	void FixedUpdate () {

        if (IsRun == false)
        {
            return;
        }


        Rect uvrect = BgPrefab.uvRect;
        if (uvrect.y > 2.0)
        {
            uvrect.y = 0;

        }
     
        uvrect = new Rect(uvrect.x, uvrect.y + speed, uvrect.width, uvrect.height);
        BgPrefab.uvRect = uvrect;

	}

    public void Pause(bool IsPause)
    {

    }
}
