using UnityEngine;

/// <summary>
/// Sits on the wait panel: sends the typed name and the last score, and shows the net error.
/// </summary>
public class SubmitScoreControl : MonoBehaviour {

    public UILabel NameLabel;
    public GameObject NetErrorPanel;
    public AudioControl AC;

    public void YesBtnClick()
    {
        gameObject.SetActive(true);
        string url = "http://www.games-portal.example/index.php?companysite/submitScore&name=" + WWW.EscapeURL(NameLabel.text) + "&score=" + DateControl.g_score;
        // WWWHelper runs the request, so hiding this panel does not stop it.
        WWWHelper.Instance.StartCoroutine(WWWHelper.Instance.GET(url));
    }

    public void ShowNoNetWork()
    {
        gameObject.SetActive(false);
        NetErrorPanel.transform.parent.gameObject.SetActive(true);
        NetErrorPanel.SetActive(true);
        AC.PlayAudio(AudioClipType.NetErrorSound);
    }
}
