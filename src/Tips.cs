/*
 * Shows a short popup message: setting Text shows the panel, fits its background to the label and
 * replays two fade tweens, and OnTweenAlphaEnd hides it.
 */
using UnityEngine;

public class Tips : MonoBehaviour {

	public UILabel uiLabel;
	public UISprite uiSprite;
	public TweenAlpha bgTweenAlpha;
	public TweenAlpha fbTweenAlpha;
	string text = string.Empty;

	
	// Use this for initialization
	void Start () {
	
	}

	public string Text {
		get {
			return text;
		}
		set {
			text = value;
			if (uiLabel!= null && uiSprite!=null) {
				gameObject.SetActive(true);
				uiLabel.text = text;
				// Pads each label dimension by 60, so a 200x40 label gets a 260x100 background.
				int w = uiLabel.width+60;
				int h = uiLabel.height+60;
				uiSprite.SetDimensions(w,h);
				// Resetting first makes a new tip restart the fades even if one is still running.
				bgTweenAlpha.ResetToBeginning();
				fbTweenAlpha.ResetToBeginning();
				bgTweenAlpha.PlayForward();
				fbTweenAlpha.PlayForward();
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnTweenAlphaEnd(){
		gameObject.SetActive(false);
	}
}
