/*
 * Builds the whole game scene in code and wires every component's public fields to the objects it
 * uses. Helpers make named objects at local positions and add labels, sprites, buttons with
 * colliders, and tweens that start disabled. Build lays out prefabs under an inactive holder, then
 * the world-space track and ship, the sound sources, and the pixel-space interface under the UI
 * Root. Last come the controllers, which share one SpeedControl, one DateControl and one
 * AudioControl. Build must run before the first frame, since Host.Frame expects every object and
 * reference to be in place.
 */
using System;
using System.Linq;
using UnityEngine;

// Builds the scene the scripts expect, as the game's scene file would: the objects with their
// names, children and components, public fields wired as in the inspector, placeholder clips and
// art. The track is in world units: four lanes at x -1.5, -0.5, 0.5 and 1.5, the ship at y -3.
public static class Scene
{
    /// <summary>
    /// Positions are local to the parent, so the UI coordinates below are pixels inside the scaled
    /// UI Root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static UILabel Label(string name, GameObject parent, float x, float y, string text)
    {
        UILabel label = Obj(name, parent, x, y).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UISprite Sprite(GameObject go, string sprite)
    {
        UISprite s = go.AddComponent<UISprite>();
        s.spriteName = sprite;
        return s;
    }

    static T Tween<T>(GameObject go, float duration) where T : UITweener, new()
    {
        T t = go.AddComponent<T>();
        t.duration = duration;
        // Disabled so it does not play on its own; UITweener only advances while enabled, and a
        // script or UIPlayTween starts it.
        t.enabled = false;
        return t;
    }

    static UIButton Button(string name, GameObject parent, float x, float y, string sprite)
    {
        GameObject go = Obj(name, parent, x, y);
        // Host.Click needs an active collider, and this one lets a button be switched off by
        // disabling it.
        go.AddComponent<BoxCollider>().size = new Vector3(160, 80, 1);
        UIButton b = go.AddComponent<UIButton>();
        b.normalSprite = sprite;
        return b;
    }

    public static void Build()
    {
        // A portrait 720 by 1280 screen; Host puts the left finger at x 180 and the right at 540,
        // both at y 640.
        Screen.width = 720;
        Screen.height = 1280;
        // One clip per AudioClipType name, so Host.Show prints the enum name of whatever is
        // playing.
        AudioClip[] clips = Enum.GetNames(typeof(AudioClipType)).Select(n => new AudioClip { name = n }).ToArray();

        GameObject mainCamera = Obj("Main Camera", null);
        mainCamera.tag = "MainCamera";
        // An orthographic size of 5 shows y from -5 to 5 around the camera, so the ship at -3 is
        // on screen.
        mainCamera.AddComponent<Camera>().orthographicSize = 5;
        CameraShake shake = mainCamera.AddComponent<CameraShake>();
        shake.cameraTransform = mainCamera.transform;
        shake.fRadio = 0.2f;

        // Prefabs: kept under an inactive holder, as assets that do not run.
        GameObject prefabs = Obj("Prefabs", null);
        // Its children are inactive in the hierarchy, so their scripts do not run; SideCreate
        // copies Side with Instantiate.
        prefabs.SetActive(false);
        GameObject side = Obj("Side", prefabs);
        float[] lanes = { -1.5f, -0.5f, 0.5f, 1.5f };
        // Eight slots on a side: four lanes at y 1 and four at y -1 under each spawned side.
        for (int i = 0; i < 4; i++) Obj("TopEnemy" + (i + 1), side, lanes[i], 1);
        for (int i = 0; i < 4; i++) Obj("BottomEnemy" + (i + 1), side, lanes[i], -1);
        var enemies = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            enemies[i] = Obj("Enemy" + (i + 1), prefabs);
            // PlayerControl ends the round only on colliders tagged Enemy.
            enemies[i].tag = "Enemy";
            // The box is 0.8 wide on lanes 1 apart. A ship half at -0.5 spans -0.9 to -0.1, so an
            // enemy in the next lane, from -1.9 to -1.1, cannot touch it.
            enemies[i].AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.4f, 1);
            Sprite(enemies[i], "障碍" + (i + 1));
        }
        GameObject rankItem = Obj("RankItem", prefabs);
        Label("Ranking", rankItem, -200, 0, "--");
        Label("Name", rankItem, 0, 0, "--");
        Label("Score", rankItem, 200, 0, "--");
        GameObject appItem = Obj("AppItem", prefabs);
        // The item script keeps references to its own children, so copies of this prefab come with
        // their icon and labels.
        ItemScript itemScript = appItem.AddComponent<ItemScript>();
        itemScript.iconSprite = Sprite(Obj("Icon", appItem, -100, 0), "");
        itemScript.labAppName = Label("AppName", appItem, 50, 20, "");
        itemScript.labMessage = Label("Message", appItem, 50, -20, "");

        // The track and the ship.
        GameObject gameSence = Obj("GameSencePanel", null);
        GameObject track = Obj("Track", gameSence);
        GameObject ship = Obj("Ship", gameSence);
        // The two halves sit side by side on the middle lanes at the ship's y.
        GameObject left = Obj("LeftPlayer", ship, -0.5f, -3);
        GameObject right = Obj("RightPlayer", ship, 0.5f, -3);
        Sprite(left, "飞船左");
        Sprite(right, "飞船右");

        // Sounds.
        GameObject audio = Obj("Audio", null);
        AudioControl audioControl = audio.AddComponent<AudioControl>();
        audioControl.playerPrefsControl = audio.AddComponent<PlayerPrefsControl>();
        audioControl.aClips = clips;
        audioControl.MusicAS = Obj("MusicAS", audio).AddComponent<AudioSource>();
        // Only the music source loops; the two sound sources are left as they are made.
        audioControl.MusicAS.loop = true;
        audioControl.SoundAS = Obj("SoundAS", audio).AddComponent<AudioSource>();
        audioControl.SoundASFormLoop = Obj("SoundLoopAS", audio).AddComponent<AudioSource>();
        GameObject manager = Obj("AudioManager", null);
        AudioManager audioManager = manager.AddComponent<AudioManager>();
        audioManager.Sources = clips;
        audioManager.Bone = Obj("Bone", manager).AddComponent<AudioSource>();
        audioManager.Node = Obj("Node", manager).AddComponent<AudioSource>();
        audioManager.BtnDow = Obj("BtnDow", manager).AddComponent<AudioSource>();
        audioManager.BtnUp = Obj("BtnUp", manager).AddComponent<AudioSource>();
        audioManager.BtnDow2 = Obj("BtnDow2", manager).AddComponent<AudioSource>();
        audioManager.FinishNodes = Obj("FinishNodes", manager).AddComponent<AudioSource>();

        // The user interface, in pixels under the UI Root.
        GameObject root = Obj("UI Root", null);
        // 2/1280 makes the 1280-pixel screen height two world units, so a button at pixel y 580
        // sits near world y 0.91.
        root.transform.localScale = new Vector3(2f / 1280, 2f / 1280, 1);
        Camera uiCamera = Obj("UICamera", root).AddComponent<Camera>();
        GameObject background = Obj("Background", root);
        BgControl bgControl = background.AddComponent<BgControl>();
        // The background texture sits on the Background object itself, for BgControl to move.
        bgControl.BgPrefab = background.AddComponent<UITexture>();

        GameObject loginSence = Obj("LoginSencePanel", root);
        Sprite(loginSence, "背景");
        GameObject loginAll = Obj("LoginAllBtnList", root);
        GameObject loginBtns = Obj("LoginBtnList", loginAll);
        UIButton btnStart = Button("BtnStartGame", loginBtns, 0, -100, "开始游戏");
        TweenScale startScale = Tween<TweenScale>(btnStart.gameObject, 0.3f);
        // The start button grows from nothing and rises from y -300 to its place at -100.
        startScale.from = Vector3.zero;
        TweenPosition startMove = Tween<TweenPosition>(btnStart.gameObject, 0.3f);
        startMove.from = new Vector3(0, -300, 0);
        startMove.to = btnStart.transform.localPosition;
        GameObject di = Obj("di", btnStart.gameObject);
        Sprite(di, "底");
        // TweenAlpha sets the alpha of a UIWidget on its own object, so the sprite above must
        // exist first.
        Tween<TweenAlpha>(di, 0.5f).from = 0;
        GameObject title = Obj("Title", loginBtns, 0, 400);
        Sprite(title, "标题");
        SpringPosition spring = title.AddComponent<SpringPosition>();
        // The target is the title's own place, so once enabled the spring pulls it back there from
        // wherever it was moved.
        spring.target = new Vector3(0, 400, 0);
        spring.enabled = false;

        GameObject loginCommon = Obj("LoginCommonBtnList", loginAll);
        GameObject bg = Obj("BG", loginCommon);
        loginCommon.AddComponent<EanbleBox>();
        bg.AddComponent<FxfILLDED>().Sp = Sprite(bg, "边框");
        Tween<TweenScale>(bg, 0.3f);
        GameObject rightList = Obj("Right", loginCommon, 250, 0);
        TweenPosition rightMove = Tween<TweenPosition>(rightList, 0.3f);
        rightMove.from = new Vector3(500, 0, 0);
        rightMove.to = rightList.transform.localPosition;
        UIButton btnMusic = Button("BtnMusicSwitch", rightList, 0, 200, "音乐");
        UIButton btnSound = Button("BtnSounSwitch", rightList, 0, 100, "音量");
        UIButton btnHelp = Button("BtnHelp", rightList, 0, 0, "帮助");
        UIButton btnRanking = Button("BtnRanking", rightList, 0, -100, "排行");
        UIButton btnInfo = Button("BtnGameInfo", rightList, 0, -200, "信息");
        // Only these four buttons' colliders go to the box list; the info button is left out.
        loginCommon.GetComponent<EanbleBox>().BoxList = new[] { btnMusic, btnSound, btnHelp, btnRanking }.Select(b => b.gameObject.GetComponent<BoxCollider>()).ToArray();
        UIButton btnOverStart = Button("BtnGameOverStartGame", loginCommon, 0, -100, "再来一次");
        Tween<TweenScale>(btnOverStart.gameObject, 0.3f);

        GameObject gameOver = Obj("GameOverBtnList", loginAll);
        FxScript fx = gameOver.AddComponent<FxScript>();
        GameObject overTitle = Obj("Title", gameOver, 0, 400);
        Tween<TweenScale>(overTitle, 0.3f);
        fx.Grid = Obj("Grid", gameOver);
        // Ten effect slots in a row: i 0 is at x -270 and i 9 at 270, 60 apart, at y 300.
        for (int i = 0; i < 10; i++) Tween<TweenScale>(Obj("Fx" + (i + 1), fx.Grid, i * 60 - 270, 300), 0.3f);
        UIButton btnBack = Button("BtnBack", gameOver, -200, -350, "返回");
        UIButton btnSubmit = Button("BtnSubmitScore", gameOver, 0, -350, "提交");
        UIButton btnShare = Button("BtnShare", gameOver, 200, -350, "分享");
        foreach (UIButton b in new[] { btnBack, btnSubmit })
        {
            TweenPosition move = Tween<TweenPosition>(b.gameObject, 0.3f);
            // From and to are equal, so playing these tweens leaves the buttons where they are.
            move.from = move.to = b.transform.localPosition;
        }
        // The share button is neither tweened nor in this list.
        fx.Rest = new[] { overTitle, btnBack.gameObject, btnSubmit.gameObject };
        GameObject commonLable = Obj("LoginCommonLable", loginAll);
        GameObject overLable = Obj("LoginGameOverLable", loginAll);

        GameObject gameBtns = Obj("GameBtnList", root);
        UIButton btnPause = Button("BtnPause", gameBtns, 300, 580, "暂停");
        UIButton btnAgain = Button("BtnAgain", gameBtns, -300, 580, "重来");

        GameObject help = Obj("HelpPanel", root);
        help.AddComponent<UIPlayTween>();
        Tween<TweenScale>(help, 0.3f).from = Vector3.zero;
        Sprite(help, "帮助页");
        UIButton btnCanelHelp = Button("BtnCanelHelp", help, 250, 400, "关闭");

        GameObject submitRoot = Obj("SubmitRoot", root);
        // Hidden at start. SubmitScoreControl.ShowNoNetWork shows the net error by activating
        // NetErrorPanel's parent, so the panel must stay under this root.
        submitRoot.SetActive(false);
        GameObject submit = Obj("SubmitPanel", submitRoot);
        UILabel nameLabel = Label("NameLabel", submit, 0, 50, "");
        UIButton btnOk = Button("BtnOkSubmit", submit, -100, -100, "确定");
        UIButton btnCanelSubmit = Button("BtnCanelSubmit", submit, 100, -100, "取消");
        GameObject netError = Obj("NetErrorPanel", submitRoot);
        Label("NetErrorText", netError, 0, 50, "网络连接失败");
        UIButton btnCanelNet = Button("BtnCanelNetError", netError, 0, -100, "确定");
        GameObject wait = Obj("WaitSubmitPanel", root);
        Label("WaitText", wait, 0, 0, "正在提交…");
        // The wait panel carries the submit script, since YesBtnClick activates this panel.
        SubmitScoreControl submitScore = wait.AddComponent<SubmitScoreControl>();
        submitScore.NameLabel = nameLabel;
        submitScore.NetErrorPanel = netError;
        submitScore.AC = audioControl;

        GameObject ranking = Obj("RankingPanel", root);
        ranking.SetActive(false);
        Tween<TweenScale>(Obj("Sprite", ranking), 0.3f).from = Vector3.zero;
        GameObject grid = Obj("Grid", ranking, 0, 350);
        // Rows are built 70 apart below, matching the grid's 70-pixel cell height, so Reposition
        // keeps them where they are.
        grid.AddComponent<UIGrid>().cellHeight = 70;
        GetDataFormServer rankingList = ranking.AddComponent<GetDataFormServer>();
        rankingList.ItemPrefab = rankItem;
        rankingList.Grid = grid.transform;
        rankingList.Name = new UILabel[10];
        rankingList.Score = new UILabel[10];
        rankingList.Ranking = new UILabel[10];
        // Both ranking colours are white, so no row is marked red in Host.Show.
        rankingList.colorTop = rankingList.colorBootm = Color.white;
        // Ten fixed rows from y 0 to -630, each label stored in the list's arrays at its row's
        // index.
        for (int i = 0; i < 10; i++)
        {
            GameObject row = Obj("Item" + (i + 1), grid, 0, -70 * i);
            rankingList.Ranking[i] = Label("Ranking", row, -200, 0, "--");
            rankingList.Name[i] = Label("Name", row, 0, 0, "--");
            rankingList.Score[i] = Label("Score", row, 200, 0, "--");
        }
        UIButton btnRankBreak = Button("BtnRankBreak", ranking, 0, -500, "返回");

        GameObject guide = Obj("Guide", root, 0, 200);
        guide.SetActive(false);
        guide.AddComponent<UIPlayTween>();
        guide.AddComponent<UILabel>();
        guide.AddComponent<GuidControl>();
        // A two-second fade in from zero; the UILabel added above is the widget it changes.
        Tween<TweenAlpha>(guide, 2f).from = 0;

        GameObject spread = Obj("SpreadPanel", root);
        SpreadScript spreadScript = spread.AddComponent<SpreadScript>();
        spreadScript.itemObject = appItem;
        spreadScript.itemList = Obj("ItemList", spread, 0, 300);
        spreadScript.uiGrid = spreadScript.itemList.AddComponent<UIGrid>();
        spreadScript.uiGrid.cellHeight = 150;
        spreadScript.waitMsg = Label("WaitMsg", spread, 0, 0, "加载中…").gameObject;

        GameObject gameCenterObj = Obj("GameCenter", root);
        GameCenter gameCenter = gameCenterObj.AddComponent<GameCenter>();
        GameObject tipsObj = Obj("Tips", gameCenterObj, 0, -400);
        tipsObj.SetActive(false);
        // The tips object starts inactive; its assignments continue through the lines below.
        Tips tips = gameCenter.tips = tipsObj.AddComponent<Tips>();
        tips.uiSprite = Sprite(tipsObj, "提示框");
        tips.bgTweenAlpha = Tween<TweenAlpha>(tipsObj, 2f);
        tips.uiLabel = Label("Label", tipsObj, 0, 0, "");
        tips.fbTweenAlpha = Tween<TweenAlpha>(tips.uiLabel.gameObject, 2f);
        // Both tips tweens fade to zero over two seconds, one on the box sprite and one on the
        // text.
        tips.bgTweenAlpha.to = tips.fbTweenAlpha.to = 0;
        // The text fade ends by calling OnTweenAlphaEnd on the tips script by name, through
        // EventDelegate.
        tips.fbTweenAlpha.onFinished.Add(new EventDelegate(tips, "OnTweenAlphaEnd"));

        UIViewport viewport = Obj("ViewportCamera", root).AddComponent<UIViewport>();
        viewport.gameObject.AddComponent<Camera>();
        // The viewport camera is framed from the UI camera between the two corner markers, 400 by
        // 600 pixels.
        viewport.sourceCamera = uiCamera;
        viewport.topLeft = Obj("TopLeft", root, -200, 300).transform;
        viewport.bottomRight = Obj("BottomRight", root, 200, -300).transform;

        WWWHelper wwwHelper = root.AddComponent<WWWHelper>();
        // WWWHelper gets the submit root, the ranking panel and the wait panel to show or hide.
        wwwHelper.IputShow = submitRoot;
        wwwHelper.Show = ranking;
        wwwHelper.WaitPanel = wait;

        // The game's controllers.
        GameObject control = Obj("GameControl", null);
        // One SpeedControl is shared by the background, the sides and the touch control.
        SpeedControl speed = bgControl.speedControl = control.AddComponent<SpeedControl>();
        EnemyCreateControl enemyCreate = control.AddComponent<EnemyCreateControl>();
        enemyCreate.Eenmy = enemies;
        DateControl date = control.AddComponent<DateControl>();
        // The running score sits in the in-game bar, the best score in the login labels and the
        // last score in the game-over labels.
        date.Socre = Label("Socre", gameBtns, 0, 580, "0");
        date.MaxSocre = Label("MaxSocre", commonLable, 0, 250, "0");
        date.NowScore = Label("NowScore", overLable, 0, 150, "0");
        SideCreate sideCreate = control.AddComponent<SideCreate>();
        sideCreate.SidePrefab = side;
        // Spawned sides go under the track, so their y is measured in the world units of the
        // lanes.
        sideCreate.SideParent = track.transform;
        sideCreate.speedControl = speed;
        sideCreate.enemyCreateControl = enemyCreate;
        sideCreate.dateControl = date;
        TouchControl touch = control.AddComponent<TouchControl>();
        touch.speed = speed;
        // Mouse input is turned on for the touch control, so Host's mouse command reaches it as
        // well as simulated touches.
        touch.IsUseMouse = true;
        touch.Player = ship;
        touch.Left = left;
        touch.Right = right;
        // The move targets are children of the ship at lane x values, all at the ship's y of -3.
        touch.SideLeftTarge = Obj("SideLeftTarge", ship, -1.5f, -3).transform;
        touch.MiddleLeftTarge = Obj("MiddleLeftTarge", ship, -0.5f, -3).transform;
        touch.PlayerLeftTarge = Obj("PlayerLeftTarge", ship, 0.5f, -3).transform;
        touch.PlayerRightTarge = Obj("PlayerRightTarge", ship, -0.5f, -3).transform;
        touch.MiddleRightTarge = Obj("MiddleRightTarge", ship, 0.5f, -3).transform;
        touch.SideRightTarge = Obj("SideRightTarge", ship, 1.5f, -3).transform;

        BtnControl btnControl = control.AddComponent<BtnControl>();
        GameStart gameStart = control.AddComponent<GameStart>();
        gameStart.speedControl = speed;
        gameStart.dateControl = date;
        gameStart.audioControl = audioControl;
        gameStart.enemyCreateControl = enemyCreate;
        gameStart.touchControl = touch;
        gameStart.sideCreate = sideCreate;
        gameStart.BC = btnControl;
        foreach (GameObject half in new[] { left, right })
        {
            // The 0.8 by 0.8 box on each half is what OnTriggerEnter meets when an enemy reaches
            // it.
            half.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 1);
            PlayerControl player = half.AddComponent<PlayerControl>();
            player.audioControl = audioControl;
            player.dateControl = date;
            player.cameraShake = shake;
            player.gameCenter = gameCenter;
            player.BC = btnControl;
        }
        // GameStart keeps both halves, as a round needs each of them to start running again.
        gameStart.playerLeftControl = left.GetComponent<PlayerControl>();
        gameStart.playerRighControl = right.GetComponent<PlayerControl>();

        btnControl.GameSencePanel = gameSence;
        btnControl.GameBtnList = gameBtns;
        btnControl.LoginSencePanel = loginSence;
        btnControl.LoginAllBtnList = loginAll;
        btnControl.LoginCommonBtnList = loginCommon;
        btnControl.GameOverBtnList = gameOver;
        btnControl.LoginBtnList = loginBtns;
        btnControl.LoginCommonLable = commonLable;
        btnControl.LoginGameOverLable = overLable;
        btnControl.NetErrorPanel = netError;
        btnControl.SubmitPanel = submit;
        btnControl.WaitSubmitPanel = wait;
        btnControl.HelpPanel = help;
        btnControl.RankingPanel = ranking;
        btnControl.Guide = guide;
        btnControl.gameControl = gameStart;
        btnControl.AC = audioControl;
        btnControl.btnSpread = spread;
        btnControl.gameCenter = gameCenter;
        // The list holds all seventeen buttons built above.
        btnControl.ButtonList = new[] { btnHelp, btnRanking, btnMusic, btnSound, btnStart, btnBack, btnSubmit, btnOk,
            btnCanelSubmit, btnCanelNet, btnCanelHelp, btnRankBreak, btnOverStart, btnPause, btnAgain, btnInfo, btnShare };
    }
}
