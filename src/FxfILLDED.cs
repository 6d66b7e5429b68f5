using UnityEngine;

/// <summary>
/// Fills the sprite steadily up to full.
/// </summary>
public class FxfILLDED : MonoBehaviour {


    public UISprite Sp;
    private bool IsRun;
    private float add = 1f / 12f;
	// Use this for initialization
	void Start () {
        Sp.fillAmount = 0;
	}

	
	// Update is called once per frame
    void Update()
    {
    }
    void FixedUpdate()
    {
        if (Sp.fillAmount < 1)
        {
            // At the default 0.02-second fixed step the fill takes about 43 steps, roughly 0.9
            // seconds, to reach 1.
            Sp.fillAmount += add/3.6f;
        }
    }
    public void Clear()
    {
        Sp.fillAmount = 0;

    }
}
