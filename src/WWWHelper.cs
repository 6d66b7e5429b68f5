using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Wwwhelper.cs 挂在Canvas对象
/// 在线排行网络加载数据
/// </summary>
public class WWWHelper : MonoBehaviour
{
	static WWWHelper instance = null;
	public static WWWHelper Instance { get { return instance; } }

	/// <summary>
	/// The submit panel's parent, hidden once the ranking shows.
	/// </summary>
	public GameObject IputShow;



	/// <summary>
	/// The ranking panel.
	/// </summary>
	public GameObject Show;

	/// <summary>
	/// The wait panel shown while a score is submitted.
	/// </summary>
	public GameObject WaitPanel;

	
	WWW m_www;
	void Awake ()
	{
		instance = this;

		JsonString = PlayerPrefs.GetString ("Json");



	}

	/// <summary>
	/// Gets the net wwww.
	/// </summary>
	/// <returns>The net wwww.</returns>
	/// <param name="url">URL.</param>
	public IEnumerator GET (string url)
	{
		
		m_www = new WWW (url);
		yield return m_www;
		
		//if request is pass ,handle data
		if (m_www.error == null) {
			try {
				// Only ErrorCode "1" counts as success. Any other code, a parse exception or a
				// request error shows the no-network message.
				if (JsonMapper.ToObject<JsonModel> (m_www.text).ErrorCode == "1") {
					JsonData (m_www.text);
				} else {
					WaitPanel.GetComponent<SubmitScoreControl> ().ShowNoNetWork ();
				}
			} 
			catch (Exception ex) {
				
				WaitPanel.GetComponent<SubmitScoreControl> ().ShowNoNetWork ();
					
				Debug.Log (ex.Message);
			}
				
	
			
			
		} else {
			WaitPanel.GetComponent<SubmitScoreControl> ().ShowNoNetWork ();
			
		}
		m_www.Dispose ();
	}



	// Update is called once per frame
	void Update ()
	{

	}
	string JsonString;

	/// <summary>
	/// Jsons the data.
	/// </summary>
	/// <param name="jsonText">Json text.</param>
	public void JsonData (string jsonText)
	{
		// Null redisplays the last ranking, which starts out as the value cached under "Json" in
		// Awake.
		if(jsonText==null)
		{
			jsonText = JsonString;
		}
		// The ranking shown now is the one BtnRanking shows next and the one cached.
		JsonString = jsonText;
		JsonModel js = JsonMapper.ToObject<JsonModel> (jsonText);
		
		// If parsing gives null, the previous entries in ReadText.listRm are kept and shown.
		if (js != null) {
			ReadText.listRm.Clear ();
			
			ReadText.listRm.AddRange (js.GameRanks);
		}
		
		Show.SetActive (true);
		Show.transform.FindChild ("Sprite").GetComponent<TweenScale> ().PlayForward ();
		
		// The list is filled at once. The input panel hides after 0.2 s, and the wait panel closes
		// about 1.2 s after this call.
		StartCoroutine (WaitShow (0.2f));
		
		// The ranking is written to PlayerPrefs only after a 1 s delay.
		StartCoroutine (WaitToPF (1f, jsonText));
	}

	/// <summary>
	/// Waits to P.
	/// </summary>
	/// <returns>The to P.</returns>
	/// <param name="times">Times.</param>
	/// <param name="jstext">Jstext.</param>
	IEnumerator WaitToPF (float times, string jstext)
	{
		yield return new WaitForSeconds (times);
		
		PlayerPrefs.SetString ("Json", jstext);
	}

	/// <summary>
	/// Waits the show.
	/// </summary>
	/// <returns>The show.</returns>
	/// <param name="times">Times.</param>
	IEnumerator WaitShow (float times)
	{
		//等一会才删掉loding面板。
		
		Show.GetComponent<GetDataFormServer> ().Show (ReadText.listRm);
		
		yield return new WaitForSeconds (times);
		
		IputShow.SetActive (false);
		
		StartCoroutine (WaiteCloseWaitPanel (1f));
	}

	/// <summary>
	/// Waite the close wait panel.
	/// </summary>
	/// <returns>The close wait panel.</returns>
	/// <param name="times">Times.</param>
	IEnumerator WaiteCloseWaitPanel (float times)
	{
		
		yield return new WaitForSeconds (times);
		
		WaitPanel.SetActive (false);
	}
}
