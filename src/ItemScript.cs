using UnityEngine;

/// <summary>
/// 单个展示单元
/// </summary>
public class ItemScript : MonoBehaviour {
	
	public UISprite iconSprite;

	public UILabel labAppName;
	

	public UILabel labMessage;
	
	private AppInfo appInfo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// 创建单元
	/// </summary>
	/// <param name="info">Info.</param>
	public void SetAppInfo(AppInfo info,UIAtlas uiAtlas){
		this.appInfo = info;

		labAppName.text = info.app_name;
		labMessage.text = info.app_msg;
		iconSprite.atlas=uiAtlas;
		// The icon is looked up by the app's id, so each sprite in the atlas must be named after
		// an app_id.
		iconSprite.spriteName = info.app_id;
	}
	/// <summary>
	/// 响应单个游戏打开按键方法
	/// </summary>
	public void OnButtonClick(){
		Debug.Log(appInfo.app_url);
		HelperForPlatform.OpenUrl(appInfo.app_url);
	}
}
