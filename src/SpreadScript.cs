using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 解析类
/// </summary>
public class AppJsonModel{
	/// <summary>
	/// Gets or sets the error code.
	/// </summary>
	/// <value>The error code.</value>
	public string ErrorCode { get; set; }
	/// <summary>
	/// Gets or sets the res version.
	/// </summary>
	/// <value>The res version.</value>
	public string resVersion { get; set; }
	/// <summary>
	/// 接收app列表
	/// </summary>
	/// <value>The game ranks.</value>
	public AppInfo[] Apps { get; set; }

	
}
/// <summary>
/// app信息
/// </summary>
public class AppInfo{
	/// <summary>
	/// Gets or sets the identifier of the app.
	/// app的ID
	/// </summary>
	/// <value>The identifier of the app.</value>
	public string app_id{ get; set; }
	
	/// <summary>
	/// Gets or sets the name of the app.
	/// 游戏名字
	/// </summary>
	/// <value>The name of the app.</value>
	public string app_name{ get; set; }
	
	/// <summary>
	/// Gets or sets the app message.
	/// 游戏的介绍
	/// </summary>
	/// <value>The app message.</value>
	public string app_msg{ get; set; }
	
	/// <summary>
	/// Gets or sets the app URL.
	/// 游戏的路径
	/// </summary>
	/// <value>The app URL.</value>
	public string app_url{ get; set; }
}

/// <summary>
/// 对象onbutton脚本类
/// </summary>
public class SpreadScript : MonoBehaviour {
	
	//item物体
	public GameObject itemObject;
	//item列表，用于挂应用单元
	public GameObject itemList;
	//表格，这个主要是用来重新定位
	public UIGrid uiGrid;
	
	public GameObject waitMsg;
	//图册资源引用
	private UIAtlas uiAtlas;
	
	//本身的缩放比例
	private float ratio;
	
	void Start () {
		//预估屏幕比例
		ratio = (float)Screen.width/Screen.height / 0.75f;//0.75是4:3屏幕的比例
		//重新定位单元间距
		uiGrid.cellWidth = uiGrid.cellWidth * ratio;
		// Cells scale with the screen's aspect relative to 4:3. On 1920x1080 the ratio is 1.778 /
		// 0.75 ≈ 2.37.
		uiGrid.cellHeight = uiGrid.cellHeight * ratio;
		
		waitMsg.SetActive (true);
		StartCoroutine (GetAppList());
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// 生成单个显示item物体
	/// </summary>
	/// <param name="info">Info.</param>
	private void CreateItem(AppInfo info){
		//Instantiate函数从提供的模板原件生成一个克隆对象（Object）或预设（Prefab）的实例
		GameObject item = Instantiate (itemObject) as GameObject;
		item.name = "item";
		item.transform.parent = itemList.transform;
		// Items take the same ratio as the grid cells so they fill the scaled spacing.
		item.transform.localScale = new Vector3 (ratio, ratio, 1);
		
		//交由物体挂载脚本负责通过app连接拿icon资源
		item.GetComponent<ItemScript> ().SetAppInfo (info,uiAtlas);
		//按下面的格局重新排列
		uiGrid.Reposition ();
	}
	
	/// <summary>
	/// 处理游戏列表数据
	/// </summary>
	/// <param name="data">Data.</param>
	private void HandleResult(AppJsonModel data){
		// Data is null when neither the download nor the cache gave a list. The wait message is
		// closed either way.
		if(data != null){

			for(int i=0;i<data.Apps.Length;i++){
				CreateItem(data.Apps[i]);
			}

		}
		
		waitMsg.SetActive (false);
	}
	
	IEnumerator GetAppList(){
		
		//获取游戏列表文本
		string url = "http://www.games-portal.example/index.php?companysite/getGameInfor";
		WWW www = new WWW (url);
		yield return www;
		

		string applist = string.Empty;
		
		// If the request fails, the list last saved under APPLIST is shown instead.
		if (www.error != null) {
			Debug.Log ("www.error");
			//没网的时候就加载缓存数据
			applist = PlayerPrefs.GetString("APPLIST");
		} else {
			Debug.Log (www.text);
			applist = www.text;
			//缓存数据
			PlayerPrefs.SetString("APPLIST",www.text);
		}
		StartCoroutine (DownloadAsset(applist));
	}
	
	
	IEnumerator DownloadAsset(string applist)
	{
		AppJsonModel data = JsonMapper.ToObject<AppJsonModel> (applist);
		//没网又没有缓存时没有列表，只关掉等待提示
		if (data == null) {
			HandleResult(data);
			yield break;
		}
		//联合数据的资源版本和平台
		string BundleURL = "http://www.games-portal.example/appiconsres/"+data.resVersion+"android.assetbundle";
		// The bundle name joins resVersion with the platform suffix, so a new icon set needs a new
		// resVersion.
		using (WWW asset = new WWW(BundleURL)) {
			yield return asset;
			
			//加载AssetBundle图册
			AssetBundle bundle = asset.assetBundle;
			//图册下载失败时列表照样显示，只是没有图标
			if (bundle == null) {
				// The list still shows here, but uiAtlas is not set by this download.
				HandleResult(data);
				yield break;
			}
			//AssetBundle图册中加载图集
			GameObject obj = bundle.Load("IconsAtlas") as GameObject;
			// The atlas must be set before HandleResult, because CreateItem passes uiAtlas to
			// every item it builds.
			uiAtlas = obj.GetComponent<UIAtlas>();
			
			//处理游戏显示
			HandleResult(data);
			//释放AssetBundle图册，让图集留在内存中
			bundle.Unload(false);
		}
	}
	/// <summary>
	/// 响应关闭按钮方法
	/// </summary>
	public void Close(){
		Debug.Log ("SpreadScript close");
		gameObject.SetActive (false);
	}
	/// <summary>
	/// 加载Loading面板按钮响应点击方法
	/// </summary>
	public void Open(){
		HelperForPlatform.MoreGameAd();
	}
}
