using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends the sides down the track, one every SideSpace, and scores each side that passes the ship.
/// </summary>
public class SideCreate : MonoBehaviour {

    public GameObject SidePrefab;
    public Transform SideParent;
    public SpeedControl speedControl;
    public EnemyCreateControl enemyCreateControl;
    public DateControl dateControl;

    public float TopY = 7f;
    public float ScoreY = -5f;
    public float BottomY = -8f;
    public float SideSpace = 5f;

    private List<GameObject> listSide = new List<GameObject>();
    private float distance;
    private bool IsRun;

	// Use this for initialization
	void Start () {
        GameDelegetControl.gamePause += Pause;
	}

    public void Init()
    {
        distance = SideSpace;
        IsRun = true;
    }

    void Pause(bool IsPause)
    {
        IsRun = !IsPause;
    }

    public void Cleaning()
    {
        for (int i = 0; i < listSide.Count; i++)
        {
            Destroy(listSide[i]);
        }
        listSide.Clear();
    }

	// FixedUpdate is called once per physics step
	void FixedUpdate () {
        if (IsRun == false)
        {
            return;
        }
        float step = speedControl.SideSpeed * Time.deltaTime;
        distance += step;
        if (distance >= SideSpace)
        {
            distance -= SideSpace;
            GameObject side = Instantiate(SidePrefab) as GameObject;
            side.transform.parent = SideParent;
            side.transform.localPosition = new Vector3(0, TopY, 0);
            enemyCreateControl.CreateEnemyNow(side);
            listSide.Add(side);
        }
        for (int i = listSide.Count - 1; i >= 0; i--)
        {
            Transform side = listSide[i].transform;
            float y = side.localPosition.y - step;
            side.localPosition = new Vector3(0, y, 0);
            // A side scores once, in the step that takes it past ScoreY.
            if (y < ScoreY && y + step >= ScoreY)
            {
                dateControl.AddScore();
            }
            if (y < BottomY)
            {
                Destroy(listSide[i]);
                listSide.RemoveAt(i);
            }
        }
	}
}
