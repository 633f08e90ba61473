/*
 * Builds the fight scene in code. Build resets the engine host and the game's statics, sets the
 * fight flag, then hands BuildScene to the host's scene loader. BuildScene makes the scene's root
 * objects in a fixed order (UI, music, video, cameras, guide), registers the effect, player, pet,
 * mount and road templates under their Resources paths, and builds the managers last. Small
 * helpers (Node, UINode, UIText, UIImage, UIButton, Box, At) create and place objects; Prefab and
 * Resource turn a finished root into a template or register it under a path. Two static fields
 * carry objects between steps: the HUD's jump and attack buttons, made with the HUD prefab, get
 * their GameManager listeners at the end of BuildManagers, and the sky camera from BuildCameras is
 * handed to GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The fight scene as Unity would load it: the objects, the prefabs under their Resources paths and
/// the inspector values. Art and audio are blank placeholders named after what they stand for.
/// Scene paths:
///   UImgr (canvas; panels open under it, e.g. UImgr/FightUIPanel(Clone)), UImgr/TipsPanel
///   MusicMgr (MusicMgr/Music, MusicMgr/Voice, MusicMgr/Sound1..4), VideoPlayManager, Main Camera, FrameRate, GuideMgr
///   Managers/GameManager and the other managers under Managers; the player is Managers/Player(Clone),
///   the roads Managers/GroundManager/Road_*(Clone).
/// Resources: Player/Player, Road/Road_Start|Road_Coins|Road_Enemies, Pet/Pet0..4, Mount/Mount0..5,
///   Effect/CoinCollectEffect, Effect/GreenBoxExplode, Effect/Eenmy/Gear/GearExplode, Prop/AttackBossThing.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Wipes the engine, resets the game's static state to a fresh process, sets the fight flag
    /// (the menus set it before they load the fight) and loads the scene.
    /// </summary>
    public static void Build(bool inFighting = true)
    {
        EngineHost.Reset();
        // ResetStatics clears UImgr.isInFighting, so the flag must be set after this call or the
        // reset would overwrite the caller's choice.
        ResetStatics();
        UImgr.isInFighting = inFighting;
        // Only the method is passed here; the objects are made when the host runs BuildScene.
        EngineHost.LoadScene(BuildScene);
    }

    /// <summary>
    /// Static state a new process starts with (statics that hold destroyed objects read as null).
    /// </summary>
    static void ResetStatics()
    {
        UImgr.isInFighting = false;
        UImgr.isBackFromFight = false;
        LoadingPanelMgr.isTrueLoading = false;
        LoadingPanelMgr.loadingCallBack = null;
        // Cleared rather than replaced, so any holder of the same list sees it empty.
        OtherUpgradePanel.tempItems.Clear();
        LJoymeng.Reset();
        // These four callback fields are reached by name through reflection, so they may be
        // non-public.
        SetStatic(typeof(WhetherContinuePanel), "yesCallBack", null);
        SetStatic(typeof(WhetherContinuePanel), "noCallBack", null);
        SetStatic(typeof(SpecialSecondConfirmPanel), "succCallBack", null);
        SetStatic(typeof(SpecialSecondConfirmPanel), "loseCallBack", null);
    }

    /// <summary>
    /// Sets a static field by name; if the type has no such field, GetField returns null and the
    /// SetValue call throws a NullReferenceException.
    /// </summary>
    static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    static void BuildScene()
    {
        // Awake runs in this order: the UI manager, music, video, camera and guide first, because
        // GameManager.Awake (last) uses them all.
        UImgr ui = BuildUImgr();
        BuildMusicMgr();
        Node("VideoPlayManager", null, typeof(VideoPlayManager));
        // BuildCameras stores the sky camera in s_skyCamera, which BuildManagers reads, so it must
        // run before BuildManagers.
        BuildCameras();
        BuildGuideMgr();
        // The effect templates are registered before the player and roads, which are the objects
        // that show those effects.
        BuildEffects();
        BuildPlayer();
        BuildPetsAndMounts();
        BuildRoads();
        // Last, since it wires the HUD buttons saved by the UI step and the sky camera saved by
        // the camera step.
        BuildManagers(ui);
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        // The component types go to the GameObject constructor, so each one is on the object as
        // soon as it exists.
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            // worldPositionStays false keeps the local position, rotation and scale the object was
            // given, rather than recomputing them to hold its world pose under the new parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static GameObject UINode(string name, Transform parent, params Type[] components)
    {
        // RectTransform is prepended to the list so it is the first component given; e.g.
        // UINode("X", p, typeof(Text)) makes X with RectTransform and Text.
        return Node(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
    }

    static GameObject At(GameObject go, float x, float y, float z)
    {
        // Sets localPosition, so the values are relative to the parent set by Node; with no parent
        // they are world coordinates.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Text UIText(string name, Transform parent, string text = "")
    {
        Text t = UINode(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image UIImage(string name, Transform parent)
    {
        Image img = UINode(name, parent, typeof(Image)).GetComponent<Image>();
        // The sprite is looked up by the object's own name, so UIImage("CoinIcon", ...) loads the
        // Resources sprite named CoinIcon.
        img.sprite = Resources.Load<Sprite>(name);
        return img;
    }

    /// <summary>
    /// A button; its inspector-wired call (if any) is kept as target + method, so a clone of the
    /// prefab calls its own copy of the target.
    /// </summary>
    static Button UIButton(string name, Transform parent, UnityAction onClick = null)
    {
        GameObject go = UINode(name, parent, typeof(Image), typeof(Button));
        // As with UIImage, the sprite's Resources name is the button's name, e.g. BtnJump.
        go.GetComponent<Image>().sprite = Resources.Load<Sprite>(name);
        Button b = go.GetComponent<Button>();
        if (onClick != null)
        {
            // With no onClick the button has no listener here; the jump and attack buttons get
            // theirs later from BuildManagers.
            EngineHost.AddPersistentListener(b.onClick, onClick);
        }
        return b;
    }

    /// <summary>
    /// A trigger collider reports overlaps without blocking movement; pickups, enemies and guide
    /// triggers use trigger boxes, while the player's box is solid.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.center = center;
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    static GameObject Prefab(GameObject root)
    {
        // Returns what the host makes of the root, and callers keep that returned object, not the
        // root they built.
        return EngineHost.MakePrefab(root);
    }

    static GameObject Resource(string path, GameObject root)
    {
        // Unlike Prefab, this returns the same root it was given, now also reachable by that
        // Resources path.
        EngineHost.RegisterResource(path, root);
        return root;
    }

    // ------------------------------------------------------------------ UI

    static UImgr BuildUImgr()
    {
        GameObject root = UINode("UImgr", null, typeof(Canvas), typeof(GraphicRaycaster), typeof(UImgr));
        // Layer 5 is Unity's built-in UI layer.
        root.layer = 5;
        UImgr ui = root.GetComponent<UImgr>();
        ui.canvas = root.transform;
        // Starts empty, so no panel counts as open when the scene loads.
        ui.curOpenedPanels = new List<GameObject>();
        // Level 1 of the normal levels is the one the menus chose.
        ui.currentLevelType = LevelType.Normal;
        ui.curLevelId = 1;
        // The panel guide is on until SetInitDatas finds every level unlocked.
        ui._isNeedGuide = true;

        GameObject uiCamera = Node("UICamera", root.transform, typeof(Camera));
        // Placed 3000 units back along z, facing the canvas from in front.
        uiCamera.transform.localPosition = new Vector3(0, 0, -3000);
        ui.uiCamera = uiCamera.GetComponent<Camera>();

        ui.limbPanelParent = UINode("LimbPanels", root.transform).transform;

        GameObject tips = UINode("TipsPanel", root.transform, typeof(Image));
        ui.TipsPanel = tips;
        ui.tipsText = UIText("TipsText", tips.transform);
        // Built and then hidden, so the tips panel is found only under its active UImgr root until
        // something shows it.
        tips.SetActive(false);

        ui.uipanels = new UImgr.UIPanels();
        // The panels are stored as prefab templates in ui.uipanels; none is opened here.
        BuildPanels(ui.uipanels);
        return ui;
    }

    static void BuildPanels(UImgr.UIPanels p)
    {
        p.weaponPanel = WeaponPanelPrefab();
        p.whetherContinuePanel = WhetherContinuePanelPrefab();
        // A bare image panel with no controller and no buttons.
        p.backImgForSDK = Prefab(UINode("BackImgForSDK", null, typeof(Image)));
        p.loadingPanel = LoadingPanelPrefab();
        p.selectRolePanel = SimplePanel<SelectRolePanelMgr>("SelectRolePanel");
        p.roleInfoPanel = SimplePanel<RoleInfoPanelMgr>("RoleInfoPanel");
        p.powerUpPanel = PowerUpPanelPrefab();
        p.specialSecondConfirmPanel = SpecialSecondConfirmPanelPrefab();
        p.fightUIPanel = FightUIPanelPrefab();
        p.tipPanel = TipPanelPrefab();
        p.secondTipPanel = SecondTipPanelPrefab();
        p.packagePanel = PackagePanelPrefab();
        p.revivePanel = RevivePanelPrefab();
        p.treasureOpenPanel = SimplePanel<TreasureOpenPanel>("TreasureOpenPanel");
        // The treasure popup is a limb panel: drawn above the others, cleared with them.
        UIPanelBase treasure = p.treasureOpenPanel.GetComponent<UIPanelBase>();
        treasure.isLimbPanel = true;
        treasure.needDestroy = true;
    }

    // The fight HUD's jump and attack buttons; wired to GameManager once it exists.
    static Button s_btnJump, s_btnAttack;

    static GameObject FightUIPanelPrefab()
    {
        // The root has no RectTransform of its own type beyond UINode's, and the HUD controller
        // sits on that root; every widget below is a child of it.
        GameObject root = UINode("FightUIPanel", null, typeof(FightUIPanelMgr));
        FightUIPanelMgr hud = root.GetComponent<FightUIPanelMgr>();
        hud.backImg = UIImage("BackImg", root.transform).gameObject;
        hud.backImg.SetActive(false);
        Image coinIcon = UIImage("CoinIcon", root.transform);
        // The coin count text is a child of its icon, so moving or hiding the icon moves or hides
        // the count.
        hud.coinText = UIText("CoinText", coinIcon.transform, "0");
        hud.greenBoxAward = UIText("GreenBoxAward", root.transform, "+2").gameObject;
        hud.greenBoxAward.SetActive(false);
        hud.mountInfo = UIImage("MountInfo", root.transform).gameObject;
        // Both mount texts live under MountInfo, which is hidden just after, so they show only
        // when MountInfo is turned on.
        hud.mountIdText = UIText("MountIdText", hud.mountInfo.transform);
        hud.mountEnergyText = UIText("MountEnergyText", hud.mountInfo.transform);
        hud.mountInfo.SetActive(false);
        hud.skillBtn = UIImage("SkillBtn", root.transform).gameObject;
        hud.bossWarning = UIText("BossWarning", root.transform, "Boss ahead!").gameObject;
        hud.bossWarning.SetActive(false);
        hud.enterTransportEffect = UIImage("EnterTransportEffect", root.transform).gameObject;
        hud.enterTransportEffect.SetActive(false);
        hud.leaveTransportEffect = UIImage("LeaveTransportEffect", root.transform).gameObject;
        hud.leaveTransportEffect.SetActive(false);
        hud.awardLevelWarning = UIText("AwardLevelWarning", root.transform, "Award level!").gameObject;
        hud.awardLevelWarning.SetActive(false);
        // Saved in statics without listeners; BuildManagers adds GameManager.Jump and
        // GameManager.Attack once GameManager exists, so building this prefab must come first.
        s_btnJump = UIButton("BtnJump", root.transform);
        s_btnAttack = UIButton("BtnAttack", root.transform);
        // The pause button's call is to the HUD's own controller, so it can be wired now.
        UIButton("BtnPause", root.transform, hud.SetToWhetherContinuePanel);
        return Prefab(root);
    }

    static GameObject TipPanelPrefab()
    {
        GameObject root = UINode("TipPanel", null, typeof(TipPanel));
        TipPanel panel = root.GetComponent<TipPanel>();
        panel.tipText = UIText("TipText", root.transform);
        // Every panel prefab below follows one pattern: its controller on the root, its texts
        // assigned to the controller's fields, and each button wired to one of the controller's
        // public methods.
        UIButton("BtnNo", root.transform, panel.SetBtnNo);
        return Prefab(root);
    }

    static GameObject SecondTipPanelPrefab()
    {
        GameObject root = UINode("SecondTipPanel", null, typeof(SecondTipPanel));
        SecondTipPanel panel = root.GetComponent<SecondTipPanel>();
        panel.tipText = UIText("TipText", root.transform);
        UIButton("BtnBack", root.transform, panel.SetBackFunc);
        return Prefab(root);
    }

    static GameObject PackagePanelPrefab()
    {
        GameObject root = UINode("PackagePanel", null, typeof(Image), typeof(PackagePanel));
        UIButton("BtnBack", root.transform, root.GetComponent<PackagePanel>().SetBackFunc);
        return Prefab(root);
    }

    static GameObject RevivePanelPrefab()
    {
        GameObject root = UINode("RevivePanel", null, typeof(Image), typeof(RevivePanel));
        UIButton("BtnCancel", root.transform, root.GetComponent<RevivePanel>().SetCancelRevive);
        return Prefab(root);
    }

    static GameObject SimplePanel<T>(string name) where T : UIPanelBase
    {
        GameObject root = UINode(name, null, typeof(Image), typeof(T));
        // The background sprite is named after the panel plus Background, e.g.
        // SelectRolePanelBackground.
        root.GetComponent<Image>().sprite = Resources.Load<Sprite>(name + "Background");
        return Prefab(root);
    }

    static GameObject LoadingPanelPrefab()
    {
        GameObject root = UINode("LoadingPanel", null, typeof(Image), typeof(LoadingPanelMgr));
        // Uses the sprite LoadingBackground rather than the LoadingPanelBackground name
        // SimplePanel would give.
        root.GetComponent<Image>().sprite = Resources.Load<Sprite>("LoadingBackground");
        // Not assigned to any field of the loading controller; it is only a child of the panel.
        UIText("LoadingText", root.transform, "Loading...");
        return Prefab(root);
    }

    static GameObject PowerUpPanelPrefab()
    {
        GameObject root = UINode("PowerUpPanel", null, typeof(PowerUpPanel));
        PowerUpPanel panel = root.GetComponent<PowerUpPanel>();
        panel.powerText = UIText("PowerText", root.transform);
        UIButton("BtnBack", root.transform, panel.SetBackFunc);
        return Prefab(root);
    }

    static GameObject SpecialSecondConfirmPanelPrefab()
    {
        GameObject root = UINode("SpecialSecondConfirmPanel", null, typeof(SpecialSecondConfirmPanel));
        SpecialSecondConfirmPanel panel = root.GetComponent<SpecialSecondConfirmPanel>();
        panel.contentText = UIText("ContentText", root.transform);
        panel.tipText = UIText("TipText", root.transform);
        UIButton("BtnYes", root.transform, panel.SetBtnYes);
        UIButton("BtnNo", root.transform, panel.SetBtnNo);
        return Prefab(root);
    }

    static GameObject WeaponPanelPrefab()
    {
        GameObject root = UINode("WeaponPanel", null, typeof(WeaponPanel));
        WeaponPanel panel = root.GetComponent<WeaponPanel>();
        Transform weapons = UINode("Weapons", root.transform).transform;
        // Four weapon slots, Weapon0 to Weapon3, under one Weapons container.
        panel.playerWeapons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            panel.playerWeapons[i] = UIImage("Weapon" + i, weapons).gameObject;
        }
        // The button object is stored as well, and its price widgets are its children, so they
        // share its visibility.
        Button oneKey = UIButton("BtnOneKeyFullLevel", root.transform, panel.SetOneKeyFullLevel);
        panel.btnOneKeyFullLevel = oneKey.gameObject;
        panel.oneKeyPriceImg = UIImage("PriceImg", oneKey.transform);
        // The digit row sits right after the icon, so an RMB price (icon moved to 1) reads number, icon.
        Transform numbers = UINode("PriceNumbers", oneKey.transform).transform;
        // Tens then Ones: two digit images, so a price shown this way has at most two digits.
        panel.oneKeyPriceNumbers = new[] { UIImage("Tens", numbers), UIImage("Ones", numbers) };
        numbers.gameObject.SetActive(false);
        panel.oneKeyPriceText = UIText("PriceText", oneKey.transform);
        panel.buyImgStrict = UIImage("BuyImgStrict", oneKey.transform).gameObject;
        panel.buyImgLoose = UIImage("BuyImgLoose", oneKey.transform).gameObject;
        // A plain image, not a Button, despite the field's name.
        panel.btnHasFullLevel = UIImage("HasFullLevel", root.transform).gameObject;
        UIButton("BtnBack", root.transform, panel.SetBackFunc);
        return Prefab(root);
    }

    static GameObject WhetherContinuePanelPrefab()
    {
        GameObject root = UINode("WhetherContinuePanel", null, typeof(WhetherContinuePanel));
        WhetherContinuePanel panel = root.GetComponent<WhetherContinuePanel>();
        panel.tipText = UIText("TipText", root.transform);
        UIButton("BtnYes", root.transform, panel.SetBtnYes);
        UIButton("BtnNo", root.transform, panel.SetBtnNo);
        return Prefab(root);
    }

    // ------------------------------------------------------------------ music, cameras, guide

    static void BuildMusicMgr()
    {
        GameObject root = Node("MusicMgr", null);
        // Six channels in this order: index 0 Music, 1 Voice, 2 to 5 Sound1 to Sound4; the sources
        // array keeps that order.
        string[] channels = { "Music", "Voice", "Sound1", "Sound2", "Sound3", "Sound4" };
        AudioSource[] sources = new AudioSource[channels.Length];
        for (int i = 0; i < channels.Length; i++)
        {
            sources[i] = Node(channels[i], root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        }
        MusicMgr music = root.AddComponent<MusicMgr>();
        music.audioSource = sources;
        // One clip per enum name; Enum.GetNames lists names in order of their values, so the i-th
        // smallest value of MusicClipFight has clip i.
        music.audioClipsFight = Enum.GetNames(typeof(MusicClipFight)).Select(n => new AudioClip(n)).ToArray();
        music.audioClipsUI = Enum.GetNames(typeof(MusicClipUI)).Select(n => new AudioClip(n)).ToArray();
    }

    static GameObject s_skyCamera;

    static void BuildCameras()
    {
        GameObject main = Node("Main Camera", null, typeof(Camera), typeof(CameraFollow));
        main.tag = "MainCamera";
        // A 15 degree turn about x tilts the main camera to look down.
        main.transform.rotation = Quaternion.Euler(15, 0, 0);
        // Every layer; the award level turns the run's scenery (17, Scene) off.
        main.GetComponent<Camera>().cullingMask = -1;
        GameObject sky = Node("SkyCamera", null, typeof(Camera));
        s_skyCamera = sky;
        // 1 << 17 is 131072, a mask with only layer 17 set, so this camera draws only the layer
        // the main camera can turn off.
        sky.GetComponent<Camera>().cullingMask = 1 << 17;
        // The frame-rate sampler (the `example` component).
        Node("FrameRate", null, typeof(example));
    }

    static void BuildGuideMgr()
    {
        GuideMgr guide = Node("GuideMgr", null, typeof(GuideMgr)).GetComponent<GuideMgr>();
        // The guide's overlay is a prefab template; GuideUIPrefab builds its talk box, finger and
        // heads.
        guide._guideUI = GuideUIPrefab();
        // The first-run steps on the menus' panels: the weapon panel's one-key button, then the
        // tip's close button (a tip is paused play, so its talk keeps the pause).
        guide._guideContexts = new[]
        {
            new GuideMgr.GuideContext
            {
                // Each context names a panel and a button within it by their object names, which
                // must match the names given to the panel prefabs and their buttons above.
                _panelName = "WeaponPanel",
                _buttonName = "BtnOneKeyFullLevel",
                _isForceGuide = true,
                _talks = new List<TalkContext>
                {
                    Talk("This is your weapon.", 0, 2, TalkContext.HEAD_DIRECTION.LEFT, false),
                    Talk("Tap here to raise it to its top level.", 1, 3, TalkContext.HEAD_DIRECTION.RIGHT, false),
                },
                _fingerPosition = new Vector3(20, -20, 0),
            },
            new GuideMgr.GuideContext
            {
                _panelName = "TipPanel",
                _buttonName = "BtnNo",
                _isForceGuide = true,
                _talks = new List<TalkContext> { Talk("Tips pause the run; tap here to go on.", 2, 1, TalkContext.HEAD_DIRECTION.LEFT, true) },
            },
        };
        // The in-game guide (debug key P replays step 0): the attack button on the fight HUD.
        guide._guideContxetsInGame = new[]
        {
            new GuideMgr.GuideContext
            {
                // Index 0 of the in-game list, the step the existing note says debug key P
                // replays.
                _panelName = "FightUIPanel",
                _buttonName = "BtnAttack",
                _isForceGuide = true,
                _talks = new List<TalkContext> { Talk("Boxes and gears break when you attack them.", 1, 3, TalkContext.HEAD_DIRECTION.RIGHT, true) },
            },
            // The revive panel's cancel button: shown only once that panel has been opened.
            new GuideMgr.GuideContext
            {
                _panelName = "RevivePanel",
                _buttonName = "BtnCancel",
                _isForceGuide = true,
                _talks = new List<TalkContext> { Talk("No revive? Tap here to leave the run.", 2, 1, TalkContext.HEAD_DIRECTION.LEFT, true) },
            },
        };
    }

    static TalkContext Talk(string text, int headId, int actionId, TalkContext.HEAD_DIRECTION dir, bool pause)
    {
        // Each talk has exactly one speaking role; the guides here use head ids 0 to 2 of the four
        // heads GuideUIPrefab builds.
        return new TalkContext
        {
            _dialogue = text,
            _isPauseGame = pause,
            _dialogueRoles = new List<TalkContext.DialogueRole>
            {
                new TalkContext.DialogueRole { _headId = headId, _actionId = actionId, _headDirction = dir },
            },
        };
    }

    static GameObject GuideUIPrefab()
    {
        GameObject root = UINode("GuideUI", null, typeof(GuideUI));
        GuideUI g = root.GetComponent<GuideUI>();
        g._blackBackground = UIImage("BlackBackground", root.transform).gameObject;
        // Black at 0.6 alpha, so the screen behind stays visible but dimmed.
        g._blackBackground.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        g._fingerObj = UIImage("Finger", root.transform).gameObject;
        GameObject talkBox = UIImage("TalkBox", root.transform).gameObject;
        g._dialgueText = UIText("DialogueText", talkBox.transform);
        // Two anchor transforms, LeftHead first and RightHead second.
        g._dirctionTrans = new[] { UINode("LeftHead", talkBox.transform).transform, UINode("RightHead", talkBox.transform).transform };
        // Made with no listener, so the click has whatever the GuideUI code adds to it.
        g._btnClickToNext = UIButton("BtnClickToNext", talkBox.transform);
        Transform heads = UINode("Heads", root.transform).transform;
        g._dialguePlayers = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject head = UINode("Head" + i, heads, typeof(Image), typeof(Animator));
            // Each head's Animator carries its own GuidIdleAction behaviour.
            EngineHost.AddStateMachineBehaviour(head.GetComponent<Animator>(), new GuidIdleAction());
            // All four heads start hidden; one is shown only while it speaks.
            head.SetActive(false);
            g._dialguePlayers[i] = head;
        }
        return Prefab(root);
    }

    // ------------------------------------------------------------------ effects

    public const string GreenBoxExplodePath = "Effect/GreenBoxExplode";
    /// <summary>
    /// Public constants so the pool's init list in BuildManagers and the registration below use the
    /// same strings.
    /// </summary>
    public const string GearExplodePath = "Effect/Eenmy/Gear/GearExplode";

    static void BuildEffects()
    {
        // The coin effect's path comes from Coin.m_effectFile, so the registered path always
        // matches what Coin asks for.
        Resource(Coin.m_effectFile, EffectPrefab("CoinCollectEffect"));
        Resource(GreenBoxExplodePath, EffectPrefab("GreenBoxExplode"));
        Resource(GearExplodePath, EffectPrefab("GearExplode"));
    }

    static GameObject EffectPrefab(string name)
    {
        // Effects go through Resource only, not Prefab, so each registered root is the object
        // built here.
        GameObject root = Node(name, null, typeof(EffectRecy));
        // Each effect asks for two copies made ahead of use.
        root.GetComponent<EffectRecy>().m_NeedInitNum = 2;
        return root;
    }

    // ------------------------------------------------------------------ player

    public const int PlayerLayer = 8;
    public const int EnemyLayer = 9;

    static void BuildPlayer()
    {
        GameObject root = Node("Player", null);
        root.tag = TagKey.Player;
        root.layer = PlayerLayer;
        // Centre y 1 and height 2 make a solid box from the feet at y 0 up to y 2, 0.8 wide and
        // deep.
        Box(root, new Vector3(0, 1, 0), new Vector3(0.8f, 2, 0.8f), false);
        PlayerControl player = root.AddComponent<PlayerControl>();

        // The model: wings and the heroes' weapons, shown by id.
        GameObject model = Node("Model", root.transform, typeof(Animator), typeof(EquipmentController));
        EquipmentController equip = model.GetComponent<EquipmentController>();
        Transform wings = Node("Wings", model.transform).transform;
        equip.allWingObjs = Enumerable.Range(0, 4).Select(i => Node("Wing" + i, wings, typeof(MeshRenderer))).ToArray();
        Transform weapons = Node("Weapons", model.transform).transform;
        equip.allWeaponObjs = Enumerable.Range(0, 4).Select(i => Node("Weapon" + i, weapons, typeof(MeshRenderer))).ToArray();
        // Only the third hero (id 2) holds a second weapon.
        equip.kapoOtherHandWeapons = new[] { null, null, Node("OffHandWeapon2", weapons, typeof(MeshRenderer)) };
        player.m_playerModelTran = model.transform;

        player.m_coinCollect = Node("CoinCollect", root.transform);
        player.m_coinCollect.SetActive(false);
        player.mountAppearEffect = Node("MountAppear", root.transform);
        player.mountAppearEffect.SetActive(false);
        // Three units up and six behind the player's origin.
        player.transportShowFirstPoint = At(Node("TransportShowFirstPoint", root.transform), 0, 3, -6).transform;
        // The first wing is equipped.
        player.m_testWingId = 0;

        // includeInactive true also reaches CoinCollect and MountAppear, hidden just above; the
        // loop runs after every child is added so all of them end on layer 8.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = PlayerLayer;
        }
        // Registered as a template; the player in the scene is a copy made from this path.
        Resource("Player/Player", root);
    }

    // Pets and mounts by id (the trial hero of the guide rides mount 4 with pet 4).
    static void BuildPetsAndMounts()
    {
        // Five pets, Pet0 to Pet4, and six mounts, Mount0 to Mount5, each under a path ending in
        // its id.
        for (int i = 0; i < 5; i++)
        {
            Resource("Pet/Pet" + i, Node("Pet" + i, null, typeof(MeshRenderer), typeof(Pet)));
        }
        for (int i = 0; i < 6; i++)
        {
            GameObject mount = Node("Mount" + i, null, typeof(MeshRenderer), typeof(Mount));
            // Mounts and their seats share the player's layer 8.
            mount.layer = PlayerLayer;
            // The seat is one unit above the mount's origin.
            GameObject seat = At(Node("Seat", mount.transform), 0, 1, 0);
            seat.layer = PlayerLayer;
            mount.GetComponent<Mount>().m_seat = seat.transform;
            Resource("Mount/Mount" + i, mount);
        }
    }

    // ------------------------------------------------------------------ roads

    static void BuildRoads()
    {
        // Road_Start: the birth point and a first row of coins.
        GameObject start = Road("Road_Start", 30);
        // Three coins at y 1, z 8, 10 and 12 (z + 2 * i).
        CoinRow(start.transform, 8, 3);
        Resource("Road/Road_Start", start);

        // Road_Coins: coins, the star, and coins that drop into the way when the player passes a
        // DoMove trigger.
        GameObject coins = Road("Road_Coins", 30);
        // Three coins at z 4, 6 and 8; the star follows at z 14.
        CoinRow(coins.transform, 4, 3);
        At(Pickup("Star", coins.transform, BonusType.Star), 0, 1, 14);
        GameObject falling = At(Node("FallingCoins", coins.transform), 0, 6, 26);
        // Two coins at local z 0 and 2, y 0, inside FallingCoins, which sits at y 6, z 26.
        CoinRow(falling.transform, 0, 2, 0);
        // The trigger at z 18 is ahead of the falling coins at z 26 and 28, so the player meets it
        // first.
        DoMove drop = At(Node("DropTrigger", coins.transform), 0, 2, 18).AddComponent<DoMove>();
        Box(drop.gameObject, Vector3.zero, new Vector3(4, 6, 1), true);
        drop.m_target = falling;
        // The -5 offset equals the gap between the falling row's height 6 and the other rows'
        // height 1.
        drop.m_offset = new Vector3(0, -5, 0);
        drop.m_time = 0.5f;
        Resource("Road/Road_Coins", coins);

        // Road_Enemies: a box to run into, the road guide before a gear to jump over, a box and a
        // gear to attack, and a last gear.
        GameObject enemies = Road("Road_Enemies", 40);
        // In order along z: a box at 6, the guide control trigger at 10, the road guide at 12,
        // gears at 15, 31 and 36, and a second box at 24.
        At(Enemy<GreenBox>("GreenBox", enemies.transform), 0, 0.5f, 6);
        Box(At(Node("GuideControlTrigger", enemies.transform, typeof(RoadGuideControlTrigger)), 0, 1, 10), Vector3.zero, new Vector3(2, 2, 0.5f), true);
        RoadGuideTrigger guide = At(Node("GuideTrigger", enemies.transform, typeof(RoadGuideTrigger)), 0, 1, 12).GetComponent<RoadGuideTrigger>();
        Box(guide.gameObject, Vector3.zero, new Vector3(2, 2, 0.5f), true);
        guide._talks = new List<TalkContext> { Talk("A gear ahead! Tap Jump to leap over it.", 0, 1, TalkContext.HEAD_DIRECTION.LEFT, true) };
        // The talk points at BtnJump on the FightUIPanel, the names given in FightUIPanelPrefab.
        guide._panelName = "FightUIPanel";
        guide._btnName = "BtnJump";
        At(Enemy<Gear>("Gear", enemies.transform), 0, 0.5f, 15);
        At(Enemy<GreenBox>("GreenBox2", enemies.transform), 0, 0.5f, 24);
        At(Enemy<Gear>("Gear2", enemies.transform), 0, 0.5f, 31);
        At(Enemy<Gear>("Gear3", enemies.transform), 0, 0.5f, 36);
        Resource("Road/Road_Enemies", enemies);
    }

    static GameObject Road(string name, float length)
    {
        // Every road is one root with layer 11, a Road component with its length, a StartPoint at
        // the origin and a BirthPos two units in.
        GameObject root = Node(name, null);
        root.layer = 11;
        Road road = root.AddComponent<Road>();
        road.length = length;
        road.StartPoint = Node("StartPoint", root.transform).transform;
        // BirthPos is kept in no field; it is reachable only as a child by name.
        At(Node("BirthPos", root.transform), 0, 0, 2);
        return root;
    }

    static void CoinRow(Transform parent, float z, int count, float y = 1)
    {
        for (int i = 0; i < count; i++)
        {
            // Coins are spaced 2 apart along z starting at z; y defaults to 1.
            At(Pickup("Coin", parent, BonusType.Coin), 0, y, z + 2 * i);
        }
    }

    static GameObject Pickup(string name, Transform parent, BonusType type)
    {
        GameObject go = Node(name, parent, typeof(MeshRenderer));
        // A unit-cube trigger at the object's centre.
        Box(go, Vector3.zero, Vector3.one, true);
        // Coins and the star share the Coin component and differ only by their BonusType.
        go.AddComponent<Coin>().m_bonusType = type;
        return go;
    }

    static GameObject Enemy<T>(string name, Transform parent) where T : NormalEnemyController
    {
        GameObject go = Node(name, parent, typeof(MeshRenderer));
        // Layer 9 marks enemies; the trigger box below lets the player pass into them rather than
        // be blocked.
        go.layer = EnemyLayer;
        Box(go, Vector3.zero, Vector3.one, true);
        go.AddComponent<T>();
        return go;
    }

    // ------------------------------------------------------------------ managers

    static void BuildManagers(UImgr ui)
    {
        Transform managers = Node("Managers", null).transform;

        PoolManager pool = Node("PoolManager", managers, typeof(PoolManager)).GetComponent<PoolManager>();
        // Only the two explosion effects are listed; the coin effect is not in the pool's init
        // list.
        pool.m_initPaths = new[] { GreenBoxExplodePath, GearExplodePath };
        Node("UIObjectPool", managers, typeof(UIObjectPool));
        Node("EneManager", managers, typeof(EneManager));
        // The current boss starts as the stone boss.
        Node("BossDataMgr", managers, typeof(BossDataMgr)).GetComponent<BossDataMgr>().currentBossType = BossType.StoneBoss;
        Node("PlayerDataMgr", managers, typeof(PlayerDataMgr));
        Node("PetDataMgr", managers, typeof(PetDataMgr));
        Node("WingDataMgr", managers, typeof(WingDataMgr));
        Node("MountDataMgr", managers, typeof(MountDataMgr));
        Node("WeaponDataMgr", managers, typeof(WeaponDataMgr));
        Node("RankDataMgr", managers, typeof(RankDataMgr));
        Node("AchievementDataMgr", managers, typeof(AchievementDataMgr));
        Node("ShowBtUI", managers, typeof(ShowBtUI));
        // The run's scenery, hidden when a fight is left.
        ui.sceneManager = Node("GroundManager", managers, typeof(GroundManager));

        GameManager gm = Node("GameManager", managers, typeof(GameManager)).GetComponent<GameManager>();
        gm.exitTransportDoors = new List<GameObject>();
        // Taken from the static set by BuildCameras; null if the cameras were not built first.
        gm.skyCamera = s_skyCamera;
        // A normal level is won at its end (the level's roads are 130 long).
        gm.m_testSuccessDistance = 130;
        // Made at the scene root, not under Managers, and hidden.
        GameObject award = Node("AwardLevel", null);
        award.SetActive(false);
        gm.AwardLevelObj = award;
        gm.enterTransportEffect = Prefab(Node("EnterTransportEffect", null));
        // The goblin uses the base NormalEnemyController, which Enemy allows since its constraint
        // accepts that type.
        gm.goblin = Prefab(Enemy<NormalEnemyController>("Goblin", null));
        // The bosses in BossType order, and the camera that shows them coming.
        gm.bossPrefabs = Enum.GetNames(typeof(BossType)).Where(n => n != "None").Select(n =>
        {
            GameObject boss = Enemy<NormalEnemyController>(n, null);
            boss.GetComponent<NormalEnemyController>().m_hp = 10;
            return Prefab(boss);
        }).ToArray();
        gm.cameraForBoss = Prefab(Node("BossCamera", null, typeof(Camera), typeof(BossCameraController)));
        // The prop that bosses' scenes throw at them.
        Resource("Prop/AttackBossThing", Node("AttackBossThing", null, typeof(MeshRenderer), typeof(AttackBossThingController)));

        // Found by name among the Managers children made above.
        UIObjectPool objectPool = managers.Find("UIObjectPool").GetComponent<UIObjectPool>();
        // Paired by index with preSpawnNums: one boss camera and one enter-transport effect.
        objectPool.preSpawnPrefabs = new[] { gm.cameraForBoss, gm.enterTransportEffect };
        objectPool.preSpawnNums = new[] { 1, 1 };

        // The HUD's buttons call the run's controls.
        EngineHost.AddPersistentListener(s_btnJump.onClick, gm.Jump);
        EngineHost.AddPersistentListener(s_btnAttack.onClick, gm.Attack);
    }
}
