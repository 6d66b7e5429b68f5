/*
 * Boots the game and starts each round. InitStart plays the opening music and fakes a GameInit
 * click to show the login screen. Init resets touch, enemies, sides and score, then a coroutine
 * starts speed, players, touch and sides.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameStart : MonoBehaviour {

    public SpeedControl speedControl;
    public DateControl dateControl;
    public AudioControl audioControl;
    public PlayerControl playerLeftControl;
    public PlayerControl playerRighControl;
    public EnemyCreateControl enemyCreateControl;
    public TouchControl touchControl;
    public SideCreate sideCreate;
    public BtnControl BC;
    

	// Use this for initialization
	void Start () {
        InitStart();
        Application.targetFrameRate = 60;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void InitStart()
    {
        audioControl.Init();
        GameObject go = new GameObject();
        go.name = "GameInit";
        BC.ClickBtn(go);
        UnityEngine.Object.Destroy(go,1f);
    }

    public void Init()
    {
        touchControl.Init();
        enemyCreateControl.Init();
        sideCreate.Cleaning();
        dateControl.Init();
        // WaitForSeconds(0) still yields, so the second half of setup runs on a later frame than
        // the resets above.
        StartCoroutine(ReadyTime(0f));
    }
    IEnumerator ReadyTime(float times)
    {
        
        yield return new WaitForSeconds(times);
        speedControl.Init();
        playerRighControl.Init();
        playerLeftControl.Init();
        touchControl.Play();
        sideCreate.Init();

    }

    
}
