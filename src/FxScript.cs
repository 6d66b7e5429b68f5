using UnityEngine;

/// <summary>
/// Resets the button effect tweens so they can play again from the start.
/// </summary>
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
        // Assumes Grid has at least 10 children, each with a TweenScale; fewer throws.
        for (int i = 0; i < 10; i++)
        {
            // Rewinds each tween, then disables it so it stays at the start pose until it is
            // played again.
            Grid.transform.GetChild(i).GetComponent<TweenScale>().ResetToBeginning();
            Grid.transform.GetChild(i).GetComponent<TweenScale>().enabled = false; 
        }
        // Each entry is rewound only for the tween types it actually has.
        for (int i = 0; i < Rest.Length; i++)
        {
            if (Rest[i].GetComponent<TweenScale>())
            {
                TweenScale ttScale = Rest[i].GetComponent<TweenScale>();
                ttScale.ResetToBeginning();
            }
            if (Rest[i].GetComponent<TweenPosition>())
            {
                TweenPosition ttScale = Rest[i].GetComponent<TweenPosition>();
                ttScale.ResetToBeginning();
            }
            if (Rest[i].GetComponent<TweenAlpha>())
            {
                TweenAlpha ttScale = Rest[i].GetComponent<TweenAlpha>();
                ttScale.ResetToBeginning();
            }
            if (Rest[i].GetComponent<TweenWidth>())
            {
                TweenWidth ttScale = Rest[i].GetComponent<TweenWidth>();
                ttScale.ResetToBeginning();
            }

        }
    }
}
