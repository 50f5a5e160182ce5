/*
 * Builds the Loading and Game scenes from code and registers both builders with the scene manager
 * by name. Every object goes through Obj, which creates roots inactive so that children and
 * scripts are fully assembled before anything wakes. BuildGame creates each root and fills
 * Launch's configs from CSV rows read by Table. It then hands the roots and the prefab root to
 * SceneFill with the Prefabs factories and the Sizes table, and sets the few inspector values the
 * scripts rely on. Last, it activates only Managers and then Launch; Cameras, Canvas, SceneStart
 * and the Prefabs templates are left inactive here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the "Loading" and "Game" scenes in code, standing in for the scene files: the objects, their
/// scripts, the configs filled from src/Data, and blank placeholders for the art.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Read on every Table call, so setting it before a scene is built changes where all configs
    /// come from.
    /// </summary>
    public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

    public static void Register()
    {
        // GameHost loads "Loading" by this name; "Game" is built by the second entry when that
        // name is loaded.
        UnityEngine.SceneManagement.SceneManager.Builders["Loading"] = BuildLoading;
        UnityEngine.SceneManagement.SceneManager.Builders["Game"] = BuildGame;
    }

    /// <summary>A new object; a root starts inactive, so its scripts wake only when the scene is complete.</summary>
    public static GameObject Obj(Transform parent, string name, params Type[] types)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays is false, so the local values set later are relative to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        else go.SetActive(false);
        // Components are added after the activity is decided, so a root's scripts attach while it
        // is inactive, and a child shares its root's state.
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    private static void BuildLoading()
    {
        // The canvas root stays inactive until the bar and text are wired; activating it at the
        // end wakes Loading with both fields already set.
        GameObject canvas = Obj(null, "LoadingCanvas", typeof(Canvas));
        Loading loading = Obj(canvas.transform, "Loading", typeof(Loading)).GetComponent<Loading>();
        loading.loadingSlider = Obj(loading.transform, "LoadingBar", typeof(Image)).GetComponent<Image>();
        // A filled image set to 0, so the bar starts empty.
        loading.loadingSlider.type = Image.Type.Filled;
        loading.loadingSlider.fillAmount = 0f;
        loading.loadingText = Obj(loading.transform, "LoadingText", typeof(Text)).GetComponent<Text>();
        canvas.SetActive(true);
    }

    #region Configs

    /// <summary>The rows of src/Data/NAME.csv: what the editor's importer hands to resetData.</summary>
    public static List<List<string>> Table(string name)
    {
        // The first line is treated as a header and skipped, and empty or whitespace-only lines
        // are dropped. Each remaining line becomes a list of cell strings.
        return File.ReadAllLines(Path.Combine(DataFolder, name + ".csv")).Skip(1)
            .Where(l => l.Trim().Length > 0).Select(SplitCsv).ToList();
    }

    private static List<string> SplitCsv(string line)
    {
        List<string> cells = new List<string>();
        System.Text.StringBuilder cell = new System.Text.StringBuilder();
        bool quoted = false;
        // A quote toggles quoting, a doubled quote inside quotes adds one quote, and a comma
        // splits only outside quotes. For example, a,"b,""c""",d gives the cells [a], [b,"c"] and
        // [d].
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
            else if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
            else cell.Append(c);
        }
        // The last cell is added after the loop, so every line gives at least one cell, and a
        // trailing comma gives a final empty cell.
        cells.Add(cell.ToString());
        return cells;
    }

    private static T Config<T>() where T : AbstractConfig
    {
        T config = ScriptableObject.CreateInstance<T>();
        // The table is named after the config type: StageConfig reads StageConfig.csv from
        // DataFolder.
        config.resetData(Table(typeof(T).Name));
        return config;
    }

    #endregion

    private static void BuildGame()
    {
        // The prefab root is inactive, so every template under it stays asleep for the whole run.
        Transform prefabs = Obj(null, "Prefabs").transform;
        // The roots that SceneFill completes further down; the prefab root is added to them there.
        List<GameObject> roots = new List<GameObject>();

        // Managers that the boot reaches before the UI exists.
        GameObject managers = Obj(null, "Managers", typeof(StatisticsData), typeof(TalkingDataStatistics), typeof(GameObjectPoolSys));
        roots.Add(managers);

        // Launch with every config.
        GameObject launchGo = Obj(null, "Launch");
        roots.Add(launchGo);
        // Launch is added while its root is inactive, so it wakes only at the end of BuildGame,
        // after every field below is set.
        Launch launch = launchGo.AddComponent<Launch>();
        launch._stageConfig = Config<StageConfig>();
        launch._enemyConfig = Config<EnemyConfig>();
        launch._planeMergeConfig = Config<PlaneMergeConfig>();
        launch._enemyBossConfig = Config<EnemyBossConfig>();
        launch._bossObstacleConfig = Config<BossObstacleConfig>();
        launch._weaponConfig = Config<WeaponConfig>();
        launch._taskConfig = Config<TaskConfig>();
        launch._messageTipsConfig = Config<MessageTipsConfig>();
        // The plane count in the merge config decides how many icons and models are made, named
        // from _1 up to that count.
        int planes = launch._planeMergeConfig.GetPlaneNumber();
        launch._planeIconListConfig = ScriptableObject.CreateInstance<PlaneIconListConfig>();
        launch._planeIconListConfig.listIcons = Enumerable.Range(1, planes).Select(i => new Sprite { name = "PlaneIcon_" + i }).ToList();
        launch._planeModeListConfig = ScriptableObject.CreateInstance<PlaneModeListConfig>();
        launch._planeModeListConfig.listModes = Enumerable.Range(1, planes).Select(i => Prefab(prefabs, "PlaneModel_" + i, typeof(PlaneModeParticleControl))).ToList();
        launch._bulletListConfig = ScriptableObject.CreateInstance<BulletListConfig>();
        // One bullet template per distinct name in zero-based column 13 of PlaneMergeConfig, in
        // first-seen order; rows that share a name share a template.
        launch._bulletListConfig.lists = Table("PlaneMergeConfig").Select(r => r[13]).Distinct().Select(n => Prefab(prefabs, n, typeof(Bullet))).ToList();
        launch._enemyListConfig = ScriptableObject.CreateInstance<EnemyListConfig>();
        launch._enemyListConfig.modeList = new List<GameObject> { Prefab(prefabs, "Virus_1", typeof(Enemy)), Prefab(prefabs, "Virus_2", typeof(Enemy)) };
        launch._enemyPropertyListConfig = ScriptableObject.CreateInstance<EnemyPropertyListConfig>();
        launch._enemyPropertyListConfig.modeList = new List<GameObject>
        {
            Prefab(prefabs, "BigMouth", typeof(EnemyBigMouth)), Prefab(prefabs, "KnightShield", typeof(EnemyKnightShield)),
            Prefab(prefabs, "HealthGained", typeof(EnemyHealthGained)), Prefab(prefabs, "DeathRevenge", typeof(EnemyDeathRevenge)),
        };
        // Each template is also switched off itself, so copies made from it start inactive too.
        foreach (GameObject property in launch._enemyPropertyListConfig.modeList) property.SetActive(false);
        // The indexes follow the list above: 0 is BigMouth, 1 KnightShield and 3 DeathRevenge,
        // while HealthGained at 2 gets no values here.
        launch._enemyPropertyListConfig.modeList[0].GetComponent<EnemyBigMouth>().enemyNumList = new List<int> { 1, 2 };
        EnemyKnightShield shield = launch._enemyPropertyListConfig.modeList[1].GetComponent<EnemyKnightShield>();
        shield.conditionPercent = 0.5f;
        shield.shieldPercent = 0.5f;
        launch._enemyPropertyListConfig.modeList[3].GetComponent<EnemyDeathRevenge>().enemyNumList = new List<int> { 1, 1 };
        launch._bossObstacleListConfig = ScriptableObject.CreateInstance<BossObstacleListConfig>();
        // One obstacle template per distinct name in column 1 of BossObstacleConfig.
        launch._bossObstacleListConfig.modeList = Table("BossObstacleConfig").Select(r => r[1]).Distinct().Select(n => Prefab(prefabs, n, typeof(EnemyBullet))).ToList();

        // Cameras: the battle camera, the lobby's merge camera and the UI camera.
        GameObject cameras = Obj(null, "Cameras", typeof(CameraMgr));
        roots.Add(cameras);
        GameObject mainCamera = Obj(cameras.transform, "MainCamera", typeof(Camera), typeof(CameraBehavior), typeof(AudioListener));
        // Tagged so that Camera.main finds it, which GameHost.ScreenPoint falls back to for
        // objects outside a canvas with a camera.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, -1.75f, -10);
        mainCamera.GetComponent<Camera>().orthographicSize = 17.7f;
        Camera uiCamera = Obj(cameras.transform, "UICamera", typeof(Camera)).GetComponent<Camera>();
        // An orthographic size of half the screen height shows exactly Screen.height world units,
        // one unit per pixel, which matches the canvas size set below.
        uiCamera.orthographicSize = Screen.height / 2f;
        uiCamera.transform.position = new Vector3(0, 0, -100);
        cameras.GetComponent<CameraMgr>().mergeCamera = Obj(cameras.transform, "MergeCamera", typeof(Camera)).GetComponent<Camera>();
        // The sound, with the cameras: it wakes when the boot has loaded the player's sound settings.
        GameObject sound = Obj(cameras.transform, "SoundSys", typeof(SoundSys));
        SoundSys soundSys = sound.GetComponent<SoundSys>();
        soundSys._bgAudioSource = Obj(sound.transform, "BgAudio", typeof(AudioSource)).GetComponent<AudioSource>();
        soundSys._hitAudioSource = Obj(sound.transform, "HitAudio", typeof(AudioSource)).GetComponent<AudioSource>();
        soundSys._BG = soundSys._bgAudioSource.gameObject;

        // The UI.
        GameObject canvasGo = Obj(null, "Canvas", typeof(Canvas), typeof(GraphicRaycaster), typeof(UIMgr));
        roots.Add(canvasGo);
        // GameHost.ScreenPoint uses this camera for anything under the canvas.
        canvasGo.GetComponent<Canvas>().worldCamera = uiCamera;
        ((RectTransform)canvasGo.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        UIMgr uiMgr = canvasGo.GetComponent<UIMgr>();
        // The order is relied on: index 0 is the main window, which LobbyUI fills, and index 1 the
        // playing window, which gets the guide target.
        uiMgr.uiWindows = new[] { Window(canvasGo.transform, UIWindowID.Main, typeof(MainWindow)), Window(canvasGo.transform, UIWindowID.Playing, typeof(PlayWindow)) };
        // One tip per UITipId and one dialog per UIDlgId, both skipping None, each found again
        // below by its id.
        uiMgr.uiTips = Enum.GetValues(typeof(UITipId)).Cast<UITipId>().Where(i => i != UITipId.None).Select(i => Tip(canvasGo.transform, i)).ToArray();
        uiMgr.uiDlgs = Enum.GetValues(typeof(UIDlgId)).Cast<UIDlgId>().Where(i => i != UIDlgId.None).Select(i => Dlg(canvasGo.transform, i)).ToArray();
        Obj(canvasGo.transform, "UIEffectMgr", typeof(UIEffectMgr));
        LobbyUI(uiMgr.uiWindows[0].transform);
        // Built after the dialog array, because it hangs under the ShopDlg object taken from it.
        Obj(uiMgr.uiDlgs.First(d => d.dlg == UIDlgId.ShopDlg).transform, "ShopGroup", typeof(ShopGroup));
        // The cards hang in the normal levels' award panel (SuccessDlg.normalAwardGo), which a boss level hides.
        Obj(Obj(uiMgr.uiDlgs.First(d => d.dlg == UIDlgId.SuccessDlg).transform, "normalAwardGo").transform, "CardGroup", typeof(CardGroup));
        // The play window's guide target, for GuideStep.Two_PlayGame.
        Obj(uiMgr.uiWindows[1].transform, "GuideTarget", typeof(GuideDriver)).GetComponent<GuideDriver>().curGuideState = GuideStep.Two_PlayGame;

        // The battle, switched on by the start button.
        GameObject sceneStart = Obj(null, "SceneStart", typeof(SceneControl), typeof(Spawner), typeof(EnvironmentSetting));
        roots.Add(sceneStart);
        GameObject player = Obj(sceneStart.transform, "Player", typeof(Player), typeof(SkinSys), typeof(WeaponSys));
        player.GetComponent<Player>().startTrans = Obj(sceneStart.transform, "PlayerStart").transform;
        // Positions are local to SceneStart: the player start at y -12, the virus spawner at 17
        // and the boss at 8.
        player.GetComponent<Player>().startTrans.localPosition = new Vector3(0, -12, 0);
        Spawner spawner = sceneStart.GetComponent<Spawner>();
        spawner.virusRootPos = Obj(sceneStart.transform, "VirusRoot").transform;
        spawner.virusSpawnerPos = Obj(sceneStart.transform, "VirusSpawner").transform;
        spawner.virusSpawnerPos.localPosition = new Vector3(0, 17, 0);
        spawner.bossPos = Obj(sceneStart.transform, "BossPos").transform;
        spawner.bossPos.localPosition = new Vector3(0, 8, 0);

        // Each entry pairs a weapon script with its own bullet script; SplitShell and RotateShell
        // reuse WeaponShell with different bullets.
        player.GetComponent<WeaponSys>().listWeapons = new List<WeaponTypeModel>
        {
            Weapon(prefabs, WeaponType.PowerShell, typeof(WeaponShell), typeof(PowerShellBullet)),
            Weapon(prefabs, WeaponType.Laser, typeof(WeaponLaser), typeof(LaserBullet)),
            Weapon(prefabs, WeaponType.SplitShell, typeof(WeaponShell), typeof(SplitShellBullet)),
            Weapon(prefabs, WeaponType.RotateShell, typeof(WeaponShell), typeof(RotateShellBullet)),
            Weapon(prefabs, WeaponType.DoubleFire, typeof(WeaponDoubleFire), typeof(DoubleFireBullet)),
        };

        // Launch gets the three roots that stay inactive here.
        launch.sceneStart = sceneStart;
        launch.uiMgr = canvasGo;
        launch.cameras = cameras;

        // The roots are filled first and the prefab root last, after the fill of the roots may
        // have added templates under it through the factories.
        SceneFill fill = new SceneFill(prefabs, Prefabs(prefabs), Sizes);
        foreach (GameObject root in roots.Concat(new[] { prefabs.gameObject })) fill.Fill(root);
        // Layers and collider sizes are set after the fill, over the templates and the battle root
        // only.
        Physical(prefabs.gameObject, sceneStart);
        // The buff badges and hints, one for each kind of buff.
        List<BuffeShow> badges = canvasGo.GetComponentInChildren<PlayWindow>(true)._buffList;
        // These lines index lists whose lengths come from Sizes (four buff badges here), so they
        // must come after the fill.
        badges[0]._info.showType = BuffShowType.Left;
        badges[1]._info.showType = BuffShowType.Right;
        badges[2]._info.buffType = LuckBox.BuffType.AddFirePower;
        badges[3]._info.buffType = LuckBox.BuffType.AddFireSpeed;
        player.GetComponent<WeaponSys>().rightPosSt.posType = WeaponPosType.Right;
        // Entry i gets buff type i + 1, so a list of the seven entries in Sizes takes BuffType
        // values 1 to 7 in order.
        foreach (WeaponHint hint in prefabs.GetComponentsInChildren<WeaponHint>(true))
            for (int i = 0; i < hint.weaponList.Count; i++) hint.weaponList[i].myType = (LuckBox.BuffType)(i + 1);
        foreach (AdditionalGuide mark in canvasGo.GetComponentsInChildren<AdditionalGuide>(true)) mark.guideGo.SetActive(false);
        canvasGo.GetComponentInChildren<TaskOptions>(true).taskRedPoint.SetActive(false);
        // The week of sign-in rewards and the wheel's prizes, as the dialogs' inspectors hold them.
        List<SignInItem> days = canvasGo.GetComponentInChildren<SignInDlg>(true).itemList;
        for (int i = 0; i < days.Count; i++)
        {
            days[i].days = i + 1;
            // Day i + 1 gets 5 × (i + 1) gold, except the last day, which gets 50; seven days give
            // 5, 10, 15, 20, 25, 30 and 50.
            days[i].goldNum = i == days.Count - 1 ? 50 : 5 * (i + 1);
        }
        string[] prizes = { "", "双倍收益", "4小时收益", "4架飞机", "钻石x20", "五倍收益", "1天收益" };
        // Six prizes, types 1 to 6, each with the message at the same index of prizes; index 0 is
        // never read.
        canvasGo.GetComponentInChildren<TurnTableDlg>(true).infoList = Enumerable.Range(1, 6)
            .Select(i => new TurnTableAwardInfo { type = (TurnTableAwardType)i, icon = new Sprite { name = "prize_" + i }, message = prizes[i] }).ToList();
        Clips(canvasGo.GetComponentsInChildren<MainWindow>(true).Select(w => w.GetComponent<Animation>()), "_main_window");
        Clips(prefabs.GetComponentsInChildren<ShowStand>(true).Select(s => s.cameraAnimation), "_merge_camera");
        Clips(prefabs.GetComponentsInChildren<EnemyBoss>(true).Select(b => b.anim), "Show", "idle", "attack");
        // Managers are activated before Launch, so their scripts have woken by the time Launch's
        // do.
        managers.SetActive(true);
        launchGo.SetActive(true);
    }

    /// <summary>Blank clips with the names the scripts play.</summary>
    private static void Clips(IEnumerable<Animation> animations, params string[] names)
    {
        // A clip named Show lasts 2 seconds and every other clip 0.5, which is what code that
        // waits on a clip's length will see.
        foreach (Animation animation in animations)
            animation.clips = names.Select(n => new AnimationClip { name = n, length = n == "Show" ? 2f : 0.5f }).ToList();
    }

    /// <summary>The layers the trigger handlers test, and collider sizes in world units.</summary>
    private static void Physical(params GameObject[] roots)
    {
        foreach (Component c in roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)))
        {
            // The layer is chosen per component: Player, then enemies and bosses, then luck boxes,
            // then bullets. Any other component gives -1 and is skipped.
            int layer = c is Player ? Layer.player : c is Enemy || c is EnemyBoss ? Layer.Enemy : c is LuckBox ? Layer.LuckBox
                : c is AbstractBullet || c is Bullet ? Layer.bullet : -1;
            if (layer < 0) continue;
            c.gameObject.layer = layer;
            BoxCollider box = c.GetComponent<BoxCollider>();
            // Box sizes in world units are 0.4 by 0.8 for bullets, 1.5 square for the player, and
            // 1.8 square for enemies, bosses and luck boxes. An object without a BoxCollider gets
            // only the layer.
            if (box != null) box.size = layer == Layer.bullet ? new Vector3(0.4f, 0.8f, 1) : layer == Layer.player ? new Vector3(1.5f, 1.5f, 1) : new Vector3(1.8f, 1.8f, 1);
        }
    }

    /// <summary>A side weapon's prefab with its own bullet prefab.</summary>
    private static WeaponTypeModel Weapon(Transform prefabs, WeaponType type, Type weapon, Type bullet)
    {
        // Names follow the type, such as Weapon_Laser with its bullet WeaponBullet_Laser, and
        // every weapon also carries WeaponFadeMove.
        GameObject go = Prefab(prefabs, "Weapon_" + type, weapon, typeof(WeaponFadeMove));
        AbstractWeapon w = go.GetComponent<AbstractWeapon>();
        w.weaponType = type;
        w.bullet = Prefab(prefabs, "WeaponBullet_" + type, bullet);
        return new WeaponTypeModel { type = type, weaponPrefab = go };
    }

    private static NewUIWindow Window(Transform canvas, UIWindowID id, Type script)
    {
        GameObject go = Obj(canvas, id + "Window", typeof(NewUIWindow), script);
        go.GetComponent<NewUIWindow>().window = id;
        // Windows are made inactive themselves, not only through the canvas root, so activating
        // the canvas shows none of them.
        go.SetActive(false);
        return go.GetComponent<NewUIWindow>();
    }

    private static NewUITip Tip(Transform canvas, UITipId id)
    {
        // The script is the type in the game's assembly that has the id's name; GuidanceTip is the
        // one id mapped to another name, GuideTip.
        Type script = typeof(Launch).Assembly.GetType(id == UITipId.GuidanceTip ? "GuideTip" : id.ToString());
        GameObject go = Obj(canvas, id.ToString(), typeof(NewUITip), script);
        go.GetComponent<NewUITip>().tip = id;
        go.SetActive(false);
        return go.GetComponent<NewUITip>();
    }

    private static NewUIDlg Dlg(Transform canvas, UIDlgId id)
    {
        // The gallery's pager sits on the dialog before the dialog's script, so it is reset before the dialog pages it.
        Type[] types = id == UIDlgId.SkinDlg ? new[] { typeof(NewUIDlg), typeof(EnhancedScroller), typeof(SkinDlg) }
            : new[] { typeof(NewUIDlg), typeof(Launch).Assembly.GetType(id.ToString()) };
        GameObject go = Obj(canvas, id.ToString(), types);
        go.GetComponent<NewUIDlg>().dlg = id;
        go.SetActive(false);
        return go.GetComponent<NewUIDlg>();
    }

    /// <summary>The main window's panels that no field names: the merge board, its bin and the side menu.</summary>
    private static void LobbyUI(Transform main)
    {
        GameObject panel = Obj(main, "MergePanel", typeof(MergePanel));
        GameObject group = Obj(panel.transform, "MergeGroup", typeof(MergeGroup));
        panel.GetComponent<MergePanel>()._mergeGroup = group.GetComponent<MergeGroup>();
        Obj(panel.transform, "DeleteBin", typeof(DropDelete), typeof(Image));
        Obj(main, "TaskOptions", typeof(TaskOptions));
        // The start button carries guide step one, and the buy button on the merge panel step
        // three; step two sits on the play window.
        Obj(main, "StartGameButton", typeof(Button), typeof(GuideDriver)).GetComponent<GuideDriver>().curGuideState = GuideStep.One_FirstPlayGame;
        Obj(panel.transform, "BuyButton", typeof(Button), typeof(GuideDriver)).GetComponent<GuideDriver>().curGuideState = GuideStep.Three_FastBuy;
        Obj(main, "GoldRain", typeof(GoldRain));
        Obj(main, "StandDrop", typeof(FeatureDrop), typeof(Image));
        // One button per listed GoToType, named after it, such as ShopButton.
        foreach (AdditionalMgr.GoToType type in new[] { AdditionalMgr.GoToType.TimeProp, AdditionalMgr.GoToType.EarningAddSpeed, AdditionalMgr.GoToType.Shop })
            Obj(main, type + "Button", typeof(Button), typeof(AdditionalGuide)).GetComponent<AdditionalGuide>().goToType = type;
        // One stage hint per GuideStageType except None, each named after its type.
        foreach (GuideStageType type in Enum.GetValues(typeof(GuideStageType)).Cast<GuideStageType>().Where(t => t != GuideStageType.None))
            Obj(main, type + "StageHint", typeof(Button), typeof(GuideStageDriver)).GetComponent<GuideStageDriver>()._type = type;
    }

    /// <summary>An inactive template under the prefab root, as a prefab asset that is never in the scene.</summary>
    public static GameObject Prefab(Transform prefabs, string name, params Type[] types)
    {
        // This is Obj under the prefab root, whose inactivity keeps the template asleep.
        return Obj(prefabs, name, types);
    }

    /// <summary>Array and list fields: the sizes the scripts index.</summary>
    private static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        { "MainWindow.keyGoArray", 3 }, { "MainWindow.hideGoArray", 2 }, { "PlaneBox.airBoxSprites", 4 },
        { "Spawner.brokenEffect", 3 }, { "Spawner.bossPrefab", 21 }, { "Spawner._virusMaterials", 7 }, { "Enemy.brokenEffect", 3 },
        { "EnemyBoss.spawnPos", 2 }, { "EnemyBoss.poss", 5 }, { "EnemyBoss.attackEffect", 2 },
        { "KeyContainerTip.keyImages", 3 }, { "LuckDrawDlg.keyImages", 3 }, { "UnLockTip.imageArray", 2 }, { "ReviveDlg.countSprites", 4 },
        { "DayTaskItem.iconArray", 2 }, { "PlaneItem.loadSprites", 3 }, { "PlaneItem.btnSprites", 3 }, { "BuffeShow.buffSprites", 7 },
        { "DrawItem.bgSprites", 2 }, { "SkinDlg.icons", 40 }, { "MergeItem._planeSprite", 40 }, { "Bullet.colors", 1 },
        { "GuideTip.guideList", 4 }, { "SignInDlg.itemList", 7 }, { "PlayWindow._buffList", 4 }, { "WeaponHint.weaponList", 7 },
        { "TimePropDlg.iconList", 3 }, { "EnvironmentSetting.bgLists", 3 },
    };

    /// <summary>Prefab fields: what each template carries.</summary>
    private static Dictionary<string, Func<string, GameObject>> Prefabs(Transform root)
    {
        // p turns a set of component types into a factory, and each factory makes a template under
        // the prefab root with the name it is given.
        Func<Type[], Func<string, GameObject>> p = types => name => Prefab(root, name, types);
        // The effect templates differ in their timer: effect carries RecyclingByTimer, while burst
        // and once carry DieTimer.
        Func<string, GameObject> effect = p(new[] { typeof(ParticleSystem), typeof(RecyclingByTimer) });
        Func<string, GameObject> burst = p(new[] { typeof(ParticleSystem), typeof(DieTimer) });
        // plain makes an empty template with only its name.
        Func<string, GameObject> plain = p(new Type[0]);
        // One-shot effects and tips that go by themselves.
        Func<string, GameObject> once = p(new[] { typeof(DieTimer) });
        // Prefabs saved inactive: the scripts switch their copies on after setting them up.
        Func<Func<string, GameObject>, Func<string, GameObject>> off = make => name => { GameObject go = make(name); go.SetActive(false); return go; };
        // Keys have the form Type.field, as in Sizes, and one field can appear in both:
        // Spawner.bossPrefab has a size of 21 there and an inactive boss factory here.
        return new Dictionary<string, Func<string, GameObject>>
        {
            { "MergeGroup.mergeItemGo", p(new[] { typeof(MergeItem), typeof(Image) }) },
            { "MergeGroup.lineGo", off(plain) },
            { "MergeItem.planeBoxGo", p(new[] { typeof(PlaneBox), typeof(Image) }) },
            { "MergeItem.effect_OpenBoxGo", once },
            { "MergeItem.titleGo", off(p(new[] { typeof(Text), typeof(CurveTweenPosition), typeof(CurveTweenColor), typeof(DieTimer) })) },
            { "DragPlane.goldEffectPre", off(plain) },
            { "PlaneBox.vedioEffectPre", off(plain) },
            { "DropDelete.smokeEffectPrefab", off(once) },
            { "MainWindow.showStandGo", off(p(new[] { typeof(ShowStand) })) },
            { "MainWindow.airdropBox_free", off(p(new[] { typeof(AirDropBox), typeof(Image) })) },
            { "UIEffectMgr.goldPrefab", p(new[] { typeof(Image), typeof(BezierMove), typeof(DieTimer) }) },
            { "UIEffectMgr.jewelPrefab", p(new[] { typeof(Image), typeof(BezierMove), typeof(DieTimer) }) },
            { "UIEffectMgr.tipTextPrefab", off(p(new[] { typeof(ShowTipText), typeof(DieTimer) })) },
            { "UIEffectMgr.airDropHintGo", off(p(new[] { typeof(AirDropAwardHint) })) },
            { "UIEffectMgr.keyGo", p(new[] { typeof(Image) }) },
            { "ShopGroup._planeItemGo", p(new[] { typeof(PlaneItem) }) },
            { "DayTaskGroup.dayTaskItem", p(new[] { typeof(DayTaskItem) }) },
            { "TimePropDlg.itemPrefab", p(new[] { typeof(TimePropItem) }) },
            { "CardGroup.itemGo", p(new[] { typeof(CardItem) }) },
            { "LuckDrawDlg.itemGo", off(p(new[] { typeof(DrawItem) })) },
            { "SkinDlg.levelItem", p(new[] { typeof(ScrollPlaneItem) }) },
            { "PlayWindow.weaponHintGo", p(new[] { typeof(WeaponHint), typeof(Image) }) },
            { "GoldRain.goldEffectPrefab", plain },
            { "Player.dieEffectGo", off(once) },
            { "Player.reviveEffectGo", off(once) },
            { "Spawner.luckBox", p(new[] { typeof(LuckBox) }) },
            { "Spawner.bossPrefab", off(p(new[] { typeof(EnemyBoss), typeof(Rigidbody), typeof(BoxCollider) })) },
            { "Spawner.hitEffect", effect }, { "Spawner.powerHitEffect", effect }, { "Spawner.laserShellHitEffect", effect },
            { "Spawner.splitShellHitEffect", effect }, { "Spawner.rotateShellHitEffect", effect }, { "Spawner.doubleFireHitEffect", effect },
            { "Spawner.brokenEffect", effect }, { "Enemy.brokenEffect", effect },
            { "SceneControl.hitEffect", effect }, { "SceneControl.brokenEffect", effect },
            { "SceneControl.enemyBullt", p(new[] { typeof(EnemyBullet) }) },
            { "EnemyBoss.prefab", plain }, { "EnemyBoss.effect", burst }, { "EnemyBoss.attackEffect", burst }, { "EnemyBoss.hitEffect", burst },
            { "EnemyDeathRevenge._go", plain }, { "EnemyBigMouth._go", plain },
            { "WeaponShell.bullet", p(new[] { typeof(PowerShellBullet) }) },
            { "WeaponLaser.bullet", p(new[] { typeof(LaserBullet) }) },
            { "WeaponDoubleFire.bullet", p(new[] { typeof(DoubleFireBullet) }) },
            { "SplitShellBullet.childBullet", p(new[] { typeof(SplitShellChildBullet) }) },
            { "RotateShellBullet.effectObj", plain },
            { "UnLockMergeEvent.uiEffect_Unlock", plain },
        };
    }
}
