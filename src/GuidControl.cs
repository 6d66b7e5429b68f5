using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Steps through the tutorial hints, one at each finished tween.
/// </summary>
public class GuidControl : MonoBehaviour {
    private int nowStrIndex;
    private UIPlayTween PlayTween;
    private UILabel Lable;
    /// <summary>
    /// Index 0 is empty; the guide starts on index 1 and shows the next hint each time its tween ends.
    /// </summary>
    string[] stringArray = new string[] {"","不点击屏幕，飞船将在中间飞行。","点击左半边屏幕，飞船向左移动。",
    "点击右半边屏幕，飞船向右移动。","点击左右两边屏幕，飞船将分成两块\r\n分别左右两边移动。"};
    List<EventDelegate> NextLable = new List<EventDelegate>();
	// Use this for initialization
	void Start () {
        nowStrIndex = 1;
        PlayTween = gameObject.GetComponent<UIPlayTween>();
        Lable  = gameObject.GetComponent<UILabel>();
        Lable.text = stringArray[nowStrIndex];
        NextLable.Add(new EventDelegate(this, "NextLableFunction"));
	    PlayTween.onFinished = NextLable;

	}
	
	// Update is called once per frame
	void Update () {


	}
    private void NextLableFunction()
    {
        nowStrIndex++;
        // After the last hint (index 4) the guide removes itself after 20 seconds.
        if (nowStrIndex <= 4)
        {
            Lable.text = stringArray[nowStrIndex];
            PlayTween.Play(true);
        }
        else
        {
            Destroy(gameObject, 20);
        }
    }
}
