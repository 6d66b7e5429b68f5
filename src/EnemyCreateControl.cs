/*
 * Spawns obstacles. Each CreateEnemyNow call places one Eenmy prefab under a Top and a Bottom
 * anchor of the given side, for example TopEnemy3, in a random lane from 1 to 4. A lane may not
 * come up three times in a row, and nothing is created while paused or before Init.
 */
using UnityEngine;

public class EnemyCreateControl : MonoBehaviour {
    private bool IsRun;
    public GameObject[] Eenmy;

    /// <summary>
    /// Static, so the repeat limit spans both calls of a pair and every instance.
    /// </summary>
    private static int repeatCount = 0;
    private static int lastLane = 0;

	// Use this for initialization
	void Start () {
        GameDelegetControl.gamePause += Pause;
        UnityEngine.Random.seed = (int)(RealTime.time * 10000);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Init()
    {
        IsRun = true;
    }
    void Pause(bool IsPause)
    {
        IsRun =! IsPause;
    }
    public void CreateEnemyNow(GameObject side)
    {
        if (IsRun == false)
        {
            return;
        }

        CreateAction(side, "TopEnemy");
        CreateAction(side, "BottomEnemy");

    }

    void CreateAction(GameObject side,string position)
    {
        bool drawAgain = true;
        int lane = 0;
        do  // 创建一组下落匹配   
        {
            lane = UnityEngine.Random.Range(1, 5);

            // With lastLane 2, a first repeat of 2 raises repeatCount to 1 and is kept; a second
            // one jumps to the while check with drawAgain still true and redraws.
            if (lane == lastLane)
            {
                if (repeatCount >= 1)
                {
                    continue;
                }
                else
                {
                    repeatCount++;
                }
            }
            else
            {
                repeatCount = 0;
            }
            lastLane = lane;
            drawAgain = false;
        }
        while (drawAgain);

        Transform posiTrans = side.transform.FindChild(position + lane);
        int enemyIndex = lane - 1;
        // Lanes 1 and 2 use prefabs 0 and 1, lane 3 picks 2 or 3 at even odds, and lane 4 uses 4,
        // so Eenmy needs five entries.
        if (lane == 3)
        {
            int random = UnityEngine.Random.Range(1, 3);
            enemyIndex = (random == 1) ? enemyIndex : enemyIndex + 1;
        }
        if (lane == 4)
        {
            enemyIndex = 4;
        }
        GameObject enemy = Instantiate(Eenmy[enemyIndex]) as GameObject;
        enemy.transform.parent = posiTrans;
        enemy.transform.localScale = (enemyIndex == 3) ? new Vector3(0.7f,0.3f,1) : Vector3.one;
        enemy.transform.localPosition = Vector3.zero;
    }
}
