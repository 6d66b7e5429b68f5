/*
 * Rewinds UI effects so they can play again. BtnOnClick resets and disables the TweenScale on the
 * first ten children of Grid. It also rewinds whichever TweenScale, TweenPosition, TweenAlpha or
 * TweenWidth each Rest object has, without disabling them.
 */
using UnityEngine;

public class FxScript : MonoBehaviour {
    public GameObject Grid;
    public GameObject[] Rest;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void BtnOnClick()
    {
        // Fixed count: Grid needs at least ten children, each with a TweenScale.
        for (int i = 0; i < 10; i++)
        {
            Grid.transform.GetChild(i).GetComponent<TweenScale>().ResetToBeginning();
            Grid.transform.GetChild(i).GetComponent<TweenScale>().enabled = false; 
        }
        for (int i = 0; i < Rest.Length; i++)
        {
            if (Rest[i].GetComponent<TweenScale>())
            {
                Rest[i].GetComponent<TweenScale>().ResetToBeginning();
            }
            if (Rest[i].GetComponent<TweenPosition>())
            {
                Rest[i].GetComponent<TweenPosition>().ResetToBeginning();
            }
            if (Rest[i].GetComponent<TweenAlpha>())
            {
                Rest[i].GetComponent<TweenAlpha>().ResetToBeginning();
            }
            if (Rest[i].GetComponent<TweenWidth>())
            {
                Rest[i].GetComponent<TweenWidth>().ResetToBeginning();
            }

        }
    }
}
