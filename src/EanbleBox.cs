using UnityEngine;

/// <summary>
/// Turns the colliders of the listed buttons on or off together, so they can be blocked from
/// clicks.
/// </summary>
public class EanbleBox : MonoBehaviour {
    public BoxCollider[] BoxList;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void OnEnableBtnBox()
    {
        for (int i = 0; i < BoxList.Length; i++)
        {
            BoxList[i].enabled = true;
        }
    }
    public void UnEnableBtnBox()
    {
        for (int i = 0; i < BoxList.Length; i++)
        {
            BoxList[i].enabled = false;
        }
    }
}
