// Stand-in player code: the menu scene ("SceneManager") as the Unity scene would hold it.
using System;
using System.Collections.Generic;
using Evvezo.CrossPromotion;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the menu: MainGameManager with its screen prefabs, the HUD with its layers, the menu
    /// camera and the services. Every root outlives the GamePlay scene, so loading the menu again
    /// finds them and builds nothing.
    /// </summary>
    public static class MenuScene
    {
        /// <summary>
        /// Three song backgrounds, "bg_song_0" to "bg_song_2", shared by the song item and the gift
        /// song layer.
        /// </summary>
        const int SongBackgrounds = 3;
        /// <summary>
        /// Eight avatar sprites, "avatar_0" to "avatar_7". The premium pack shows Characters - 5 =
        /// 3 icons.
        /// </summary>
        const int Characters = 8;
        /// <summary>
        /// Ten flag sprites, "flag_0" to "flag_9", for the localization service.
        /// </summary>
        const int Languages = 10;

        // Back-key priorities follow the drawing order: the screens, then the HUD's layers as they
        // are stacked; the highest active one takes the key.
        const int BackScreen = 0;
        const int BackMessage = 1;
        const int BackLeaderBoard = 2;
        const int BackCharacters = 3;
        const int BackGiftSong = 4;
        const int BackGiftCharacter = 5;
        const int BackNotice = 6;
        const int BackExit = 7;
        const int BackStatistic = 8;
        /// <summary>
        /// The ten priorities are distinct, from 0 to 9. Cross promotion is the highest, so its
        /// close button takes the key whenever it is the active top.
        /// </summary>
        const int BackCrossPromotion = 9;

        /// <summary>
        /// Builds the menu roots once. On a later visit the early return stops the kept objects
        /// from being created twice.
        /// </summary>
        public static void Build()
        {
            // The check looks for a MainGameManager component, and the manager root built below is
            // the only one created here.
            if (UnityEngine.Object.FindObjectOfType(typeof(MainGameManager)) != null)
                return;

            // Every top-level object goes into roots so the final loop can keep it across scene
            // loads. Children travel with their root.
            var roots = new List<GameObject>();

            // Menu camera: hidden while a song plays, shown again on the way back.
            var cameraRoot = Obj("MainCameraUI");
            var cameraCtrl = cameraRoot.AddComponent<MainCameraUICtrl>();
            // The camera is a child object, and its GameObject is shared by the camera controller
            // and MainGameManager.mainCamera.
            cameraCtrl.cameraObj = Add<Camera>("Camera", cameraRoot.transform).gameObject;
            roots.Add(cameraRoot);

            // The HUD comes after the screens, over them.
            var managerRoot = Obj("MainGameManager");
            // BuildHud runs before the manager component is added so that hud can be assigned to
            // it. The HUD's root stays separate from managerRoot and is added to roots on its own.
            var hud = BuildHud();
            var manager = managerRoot.AddComponent<MainGameManager>();
            manager.mainGameConfigs = new GameConfigs();
            manager.option = new OptionConfig();
            manager.mainSizeScreen = Obj("MainSizeScreen", managerRoot.transform).AddComponent<RectTransform>();
            manager.mainCamera = cameraCtrl.cameraObj;
            manager.hUDSceneCtrl = hud;
            // backgroundList starts with two default BackgroundInfo entries.
            manager.backgroundList = new List<BackgroundInfo> { new BackgroundInfo(), new BackgroundInfo() };
            // The init screen prefab is stored twice: as initScenePreb and as the first entry of
            // scenePrefabs, followed by select-song, settings and shop.
            var initScene = BuildInitializeScene();
            manager.initScenePreb = initScene;
            manager.scenePrefabs = new List<GameObject>
            {
                initScene,
                BuildSelectSongScene(),
                BuildSettingScene(),
                BuildShopScene()
            };
            roots.Add(managerRoot);
            roots.Add(hud.gameObject);

            // Each service object is also a root and is kept like the others.
            roots.AddRange(BuildServices());

            // DontDestroyOnLoad works only on root objects, which is why the list holds roots and
            // never children.
            foreach (var root in roots)
                UnityEngine.Object.DontDestroyOnLoad(root);
        }

        // ---- screens (prefabs under MainGameManager.mainSizeScreen) ----

        static GameObject BuildInitializeScene()
        {
            // The init screen holds only its controller and a "Loading..." label.
            var prefab = UiPrefab("InitializeScene");
            prefab.AddComponent<InitializeSceneCtrl>();
            Label("lbLoading", prefab.transform, "Loading...");
            return prefab;
        }

        static GameObject BuildSelectSongScene()
        {
            var prefab = UiPrefab("SelectSongScene");
            var ctrl = prefab.AddComponent<SelectSongSceneCtrl>();
            ctrl.lbSongObtain = Label("lbSongObtain", prefab.transform);
            ctrl.scroll = Add<ScrollRect>("Scroll", prefab.transform);
            // The content rect is created under the ScrollRect and set as its content, so
            // scrolling moves that rect.
            ctrl.contentParent = Obj("Content", ctrl.scroll.transform).AddComponent<RectTransform>();
            ctrl.scroll.content = ctrl.contentParent;
            // OutLine is a separate rect directly under the screen, outside the scroll.
            ctrl.outLine = Obj("OutLine", prefab.transform).AddComponent<RectTransform>();
            ctrl.SongItem = BuildSongItem();
            // EmptyItem is a bare UI prefab with only a RectTransform.
            ctrl.EmptyItem = UiPrefab("EmptyItem");
            ctrl.RateUsItem = BuildRateUsItem();
            // songScrollView stays empty: the list is built by hand (SetUpListSongs).
            Button("btnCharacter", prefab.transform, "Characters").onClick.AddListener(ctrl.OnShowCharacterLayer);
            return prefab;
        }

        static GameObject BuildSongItem()
        {
            var prefab = UiPrefab("SongItem");
            var item = prefab.AddComponent<SongItemCtrl>();
            // The item's background Image sits on the prefab root.
            item.itemBg = prefab.AddComponent<Image>();
            // The leaderboard and play images are Image children handed over by field name through
            // Set.
            Set(item, "leaderboardSprite", Add<Image>("btnLeaderBoard", prefab.transform));
            Set(item, "playSprite", Add<Image>("btnPlay", prefab.transform));
            item.lbSongName = Tmp("lbSongName", prefab.transform);
            item.stars = new GameObject[3];
            // Three star marks, "star_0" to "star_2", each a "*" label.
            for (int i = 0; i < item.stars.Length; i++)
                item.stars[i] = Label("star_" + i, prefab.transform, "*").gameObject;
            // difficulty 1 shows the first mark, 2 the second; 0 shows none.
            item.difficulty = new[]
            {
                Label("difficulty_1", prefab.transform, "Normal").gameObject,
                Label("difficulty_2", prefab.transform, "Hard").gameObject
            };
            item.vocal = Label("vocal", prefab.transform, "Vocal").gameObject;
            // Stars, difficulty marks and the vocal tag all start hidden.
            foreach (var go in item.stars)
                go.SetActive(false);
            foreach (var go in item.difficulty)
                go.SetActive(false);
            item.vocal.SetActive(false);
            // backgrounds and backgroundsColor each hold three entries, with white first.
            item.backgrounds = Sprites("bg_song_", SongBackgrounds);
            item.backgroundsColor = new[] { Color.white, new Color(1f, 0.9f, 0.4f), new Color(0.5f, 0.9f, 1f) };
            // Indexed by the status: STAR_LOCK, TRIAL, UNLOCK.
            item.btnStatus = new[] { Spr("status_lock"), Spr("status_trial"), Spr("status_play") };
            return prefab;
        }

        static GameObject BuildRateUsItem()
        {
            var prefab = UiPrefab("RateUsItem");
            var ctrl = prefab.AddComponent<RateUsCtrl>();
            Label("lbRateUs", prefab.transform, "Enjoying the game? Rate us!");
            // Yes calls OnClickedYes. No, captioned "Later", calls OnClickedNo.
            Button("btnYes", prefab.transform, "Yes").onClick.AddListener(ctrl.OnClickedYes);
            Button("btnNo", prefab.transform, "Later").onClick.AddListener(ctrl.OnClickedNo);
            return prefab;
        }

        static GameObject BuildSettingScene()
        {
            var prefab = UiPrefab("SettingScene");
            var ctrl = prefab.AddComponent<SettingSceneCtrl>();
            Label("lbTitle", prefab.transform, "Settings");
            Label("lbMusic", prefab.transform, "Music");
            ctrl.musicToggle = Toggle("MusicToggle", prefab.transform);
            // The sound toggle is not shown: the music switch sets both (SaveMusicSetting).
            ctrl.soundToggle = Toggle("SoundToggle", prefab.transform);
            // The sound toggle is built fully and then hidden.
            ctrl.soundToggle.gameObject.SetActive(false);
            Label("lbLanguage", prefab.transform, "Language");
            // The current language label starts empty.
            ctrl.lbCurrentLanguage = Label("lbCurrentLanguage", prefab.transform);
            Button("btnRate", prefab.transform, "Rate us").onClick.AddListener(ctrl.OnRateClicked);
            // Close runs OnClose and takes the back key at BackScreen, priority 0, the same as the
            // shop's close.
            CloseButton("btnClose", prefab.transform, "Close", ctrl.OnClose, BackScreen);
            ctrl.shadownLayer = Obj("ShadowLayer", prefab.transform, false);
            // The popup grows from scale 0 when opened and shrinks back when closed.
            ctrl.languagePopupObj = Obj("LanguagePopup", prefab.transform);
            ctrl.languagePopupObj.transform.localScale = Vector3.zero;
            ctrl.languageContent = Obj("LanguageContent", ctrl.languagePopupObj.transform).transform;
            Button("btnCloseLanguage", ctrl.languagePopupObj.transform, "Done").onClick.AddListener(ctrl.OnCloseLanguagePopupClicked);

            // The language row prefab has its flag Image on its root, a name label and a
            // "(selected)" marker. The controller keeps it in languageItemPrefabs.
            var item = Engine.Prefab("LanguageItem");
            var itemCtrl = item.AddComponent<LanguageItemCtrl>();
            itemCtrl.flagIcon = item.AddComponent<Image>();
            itemCtrl.languageName = Label("lbLanguageName", item.transform);
            itemCtrl.pressIcon = Label("pressIcon", item.transform, "(selected)").gameObject;
            ctrl.languageItemPrefabs = item;
            return prefab;
        }

        /// <summary>
        /// The toggle's Image sits on its own object. It has a child label reading "On" and two
        /// sprites named "toggle_on" and "toggle_off".
        /// </summary>
        static ToggleCustom Toggle(string name, Transform parent)
        {
            var toggle = Add<ToggleCustom>(name, parent);
            toggle.btnSprite = toggle.gameObject.AddComponent<Image>();
            toggle.lbToggle = Label("lbToggle", toggle.transform, "On");
            toggle.OnSprite = Spr("toggle_on");
            toggle.OffSprite = Spr("toggle_off");
            return toggle;
        }

        static GameObject BuildShopScene()
        {
            var prefab = UiPrefab("ShopScene");
            var ctrl = prefab.AddComponent<ShopSceneCtrl>();
            Label("lbTitle", prefab.transform, "Shop");

            // Each offer follows one pattern: a button wired to its handler and handed to the
            // controller by field name, with its price or timer labels as children.
            var removeAds = Button("btnRemoveAds", prefab.transform, "Remove Ads");
            removeAds.onClick.AddListener(ctrl.OnRemoveAdsClicked);
            Set(ctrl, "btnRemoveAds", removeAds);
            Set(ctrl, "priceRemoveAds", Label("priceRemoveAds", removeAds.transform));

            // "btnBuyInfinityHeart" gets a caption child named "lbBuyInfinityHeart", and its price
            // label is a sibling of that caption.
            var infinity = Button("btnBuyInfinityHeart", prefab.transform, "Unlimited lives 24h");
            infinity.onClick.AddListener(ctrl.On24HourFreeLifesClicked);
            Set(ctrl, "btnBuyInfinityHeart", infinity);
            Set(ctrl, "priceInfinityHearts", Label("priceInfinityHearts", infinity.transform));

            var freeHeart = Button("btnGet1Heart", prefab.transform, "Free heart (video)");
            freeHeart.onClick.AddListener(ctrl.OnGetFreeLifeClicked);
            Set(ctrl, "btnGet1Heart", freeHeart);
            // The free-heart button carries two TextMeshPro labels instead of a price.
            Set(ctrl, "timeCountDownTMP", Tmp("timeCountDownTMP", freeHeart.transform));
            Set(ctrl, "timeTMP", Tmp("timeTMP", freeHeart.transform));

            var hearts50 = Button("btnBuy50Hearts", prefab.transform, "50 hearts");
            hearts50.onClick.AddListener(ctrl.OnAdd50LifesClicked);
            Set(ctrl, "btnBuy50Hearts", hearts50);
            Set(ctrl, "price50Hearts", Label("price50Hearts", hearts50.transform));

            CloseButton("btnClose", prefab.transform, "Close", ctrl.OnClose, BackScreen);
            return prefab;
        }

        // ---- HUD (inactive until the init screen shows it) ----

        static HUDSceneCtrl BuildHud()
        {
            // The HUD root has no parent, so it is a scene root and can go straight into roots.
            var root = Obj("HUD", null, false);
            var hud = root.AddComponent<HUDSceneCtrl>();
            var t = root.transform;

            hud.profileHUD = Obj("ProfileHUD", t);
            var profile = hud.profileHUD.transform;
            // NormalHeart and InfinityHeart are sibling groups under the profile, while lbLife
            // sits beside them and not inside NormalHeart.
            var normalHeart = Obj("NormalHeart", profile);
            hud.lbLife = Label("lbLife", profile);
            var infinityHeart = Obj("InfinityHeart", profile, false);
            Label("lbInfinity", infinityHeart.transform, "Unlimited lives");
            Set(hud, "lbHeartDuration", Label("lbHeartDuration", infinityHeart.transform));
            Set(hud, "normalHeartObj", normalHeart);
            Set(hud, "infinityHeartObj", infinityHeart);
            // The life refill countdown group holds a label and a fill image that starts empty
            // (fillAmount 0).
            hud.lifeCountDownObj = Obj("LifeCountDown", profile, false);
            Label("lbLifeCountDown", hud.lifeCountDownObj.transform, "Next life refilling");
            hud.lifeCountDownFill = Add<Image>("Fill", hud.lifeCountDownObj.transform);
            hud.lifeCountDownFill.fillAmount = 0f;
            // settingBtn stores the GameObject, so its Button is fetched back with GetComponent to
            // add the listener.
            hud.settingBtn = Button("btnSetting", profile, "Settings").gameObject;
            hud.settingBtn.GetComponent<Button>().onClick.AddListener(hud.OnSettingClicked);
            Button("btnShop", profile, "Shop").onClick.AddListener(hud.ShowPremiumLayer);

            // Message popup: text, Play (HUDSceneCtrl.PlayPreviousSong) and OK; both close it.
            hud.CGMessage = Add<CanvasGroup>("Message", t);
            hud.CGMessage.alpha = 0f;
            hud.CGMessage.gameObject.SetActive(false);
            hud.lbMessage = Tmp("lbMessage", hud.CGMessage.transform);
            var message = hud.CGMessage.gameObject;
            var play = Button("btnPlayMessage", hud.CGMessage.transform, "Play");
            // Listeners run in the order added, so PlayPreviousSong runs before the popup is
            // deactivated.
            play.onClick.AddListener(hud.PlayPreviousSong);
            // The lambda captures message, the popup's GameObject taken once above.
            play.onClick.AddListener(() => message.SetActive(false));
            hud.btnPlayMessage = play.gameObject;
            // OK closes the popup and takes the back key at BackMessage, priority 1.
            var confirm = CloseButton("btnConfirmMessage", hud.CGMessage.transform, "OK", () => message.SetActive(false), BackMessage);
            hud.btnConfirmMessage = confirm.gameObject;

            hud.DailyReward = Obj("DailyReward", t, false);
            hud.DailyReward.AddComponent<DailyReward>();

            // These layers are created in this order, so as later siblings each draws over the
            // ones before it. Their close buttons use priorities 2 to 6 in the same order.
            Set(hud, "leaderBoardUICtrl", BuildLeaderBoard(t));
            Set(hud, "characterLayerCtrl", BuildCharacterLayer(t));
            Set(hud, "giftSongCtrl", BuildGiftSong(t));
            Set(hud, "giftCharacterCtrl", BuildGiftCharacter(t));
            Set(hud, "noticeUnlockCtrl", BuildNoticeUnlock(t));

            // Quit calls OnExit, and Back calls OnBack at priority 7. The layer starts inactive.
            var exit = Add<ExitCtrl>("Exit", t);
            Label("lbExitQuestion", exit.transform, "Do you want to quit the game?");
            Button("btnExit", exit.transform, "Quit").onClick.AddListener(exit.OnExit);
            CloseButton("btnBack", exit.transform, "Back", exit.OnBack, BackExit);
            exit.gameObject.SetActive(false);
            Set(hud, "exitCtrl", exit);

            // The permission layer holds two panels: a request with Yes and No, and a follow-up
            // with OK. Neither panel is registered for the back key.
            var permission = Add<PermissionAndroidLayerCtrl>("PermissionLayer", t);
            permission.requestPermissionContent = Obj("RequestPermission", permission.transform).transform;
            Label("lbRequest", permission.requestPermissionContent, "Allow access to storage to play your own songs?");
            Button("btnYes", permission.requestPermissionContent, "Yes").onClick.AddListener(permission.OnYesClicked);
            Button("btnNo", permission.requestPermissionContent, "No").onClick.AddListener(permission.OnNoClicked);
            permission.considerPermissionContent = Obj("ConsiderPermission", permission.transform).transform;
            Label("lbConsider", permission.considerPermissionContent, "Without storage access your own songs cannot be played. You can allow it later in the settings.");
            Button("btnClose", permission.considerPermissionContent, "OK").onClick.AddListener(permission.OnCloseClicked);
            // Both panels pop in from a flat Y scale.
            permission.requestPermissionContent.localScale = new Vector3(1f, 0f, 1f);
            permission.considerPermissionContent.localScale = new Vector3(1f, 0f, 1f);
            permission.gameObject.SetActive(false);
            Set(hud, "permissionAndroidLayerCtrl", permission);

            // Statistics: opened by the HUD's statistics button.
            var statistic = Add<StatisticLayerCtrl>("StatisticLayer", t);
            Label("lbStatisticTitle", statistic.transform, "Statistics");
            statistic.lbGamePlay = Label("lbGamePlay", statistic.transform);
            CloseButton("btnClose", statistic.transform, "Close", statistic.OnCloseClicked, BackStatistic);
            FillNulls(statistic);
            statistic.transform.localScale = Vector3.zero;
            statistic.gameObject.SetActive(false);
            // The statistics button is added to the profile only after the layer exists, because
            // its listener needs the statistic instance.
            Button("btnStatistic", profile, "Statistics").onClick.AddListener(statistic.Show);

            // The buy-diamond and premium layers are prefabs kept by the HUD, not children of it.
            hud.buyDiamondLayerPrefab = BuildBuyDiamondLayer();
            hud.premiumLayerPrefab = BuildPremiumLayer();
            return hud;
        }

        /// <summary>
        /// The result screen also calls this. Each call builds a new instance under the given
        /// parent.
        /// </summary>
        internal static LeaderBoardUICtrl BuildLeaderBoard(Transform parent)
        {
            var ctrl = Add<LeaderBoardUICtrl>("LeaderBoard", parent);
            var t = ctrl.transform;
            // The code writes each label twice (TextMeshPro and legacy Text); the legacy copies sit
            // in a hidden holder so each value shows once.
            var legacy = Obj("LegacyTexts", t, false).transform;
            TextTwice(ctrl, "titleTMP", t, "titleText", legacy);
            // The board panel holds the four column labels, the row parent and the loading
            // animator.
            var board = Obj("PanelLeaderBoard", t, false);
            Set(ctrl, "panelLeaderBoard", board);
            TextTwice(ctrl, "topTMP", board.transform, "topText", legacy);
            TextTwice(ctrl, "nameTMP", board.transform, "nameText", legacy);
            TextTwice(ctrl, "scoreTMP", board.transform, "scoreText", legacy);
            TextTwice(ctrl, "levelTMP", board.transform, "levelText", legacy);
            Set(ctrl, "parentItem", Obj("Rows", board.transform).transform);
            // The loading indicator is an Animator with a "Loading..." label as its child.
            var loading = Add<Animator>("Loading", board.transform);
            Label("lbLoading", loading.transform, "Loading...");
            Set(ctrl, "loadingAnimator", loading);
            var login = Obj("PanelLoginFacebook", t, false);
            Label("lbLoginHint", login.transform, "Log in with Facebook to see the ranking");
            // The login button is wired to OnLogin.
            Button("btnLogin", login.transform, "Log in").onClick.AddListener(ctrl.OnLogin);
            Set(ctrl, "panelLoginFacebook", login);

            // The row prefab repeats the double-text pattern with its own hidden holder.
            var row = Engine.Prefab("ItemLeaderBoard");
            var rowCtrl = row.AddComponent<ItemLeaderBoard>();
            var rowLegacy = Obj("LegacyTexts", row.transform, false).transform;
            TextTwice(rowCtrl, "topTxt", row.transform, "topText", rowLegacy);
            TextTwice(rowCtrl, "nameTxt", row.transform, "nameText", rowLegacy);
            TextTwice(rowCtrl, "scoreTxt", row.transform, "scoreText", rowLegacy);
            TextTwice(rowCtrl, "levelTxt", row.transform, "levelText", rowLegacy);
            Set(rowCtrl, "iconTop", Add<Image>("iconTop", row.transform));
            // Ranks 0..2 have their own icon, the rest share the fourth.
            Set(rowCtrl, "listIconTop", Sprites("icon_top_", 4));
            Set(ctrl, "ItemLeaderBoardPrefab", row);
            // Close runs OnHide at BackLeaderBoard, priority 2, and the layer starts inactive.
            CloseButton("btnClose", t, "Close", ctrl.OnHide, BackLeaderBoard);
            FillNulls(ctrl);
            ctrl.gameObject.SetActive(false);
            return ctrl;
        }

        static CharacterLayerCtrl BuildCharacterLayer(Transform parent)
        {
            // The controller's object stays active (its Awake sets Instance); the layer is layerRoot.
            var ctrl = Add<CharacterLayerCtrl>("CharacterLayer", parent);
            // The label, content and close button sit under layerRoot, so showing layerRoot shows
            // all of them.
            ctrl.layerRoot = Obj("CharacterLayerRoot", ctrl.transform, false);
            Label("lbCharacters", ctrl.layerRoot.transform, "Characters");
            ctrl.content = Obj("Content", ctrl.layerRoot.transform).transform;
            CloseButton("btnClose", ctrl.layerRoot.transform, "Close", ctrl.OnHide, BackCharacters);
            ctrl.avatars = Sprites("avatar_", Characters);

            var item = Engine.Prefab("CharacterItem");
            var itemCtrl = item.AddComponent<CharacterItem>();
            Set(itemCtrl, "iconAvatar", Add<Image>("iconAvatar", item.transform));
            Set(itemCtrl, "nameTMP", Tmp("nameTMP", item.transform));
            Set(itemCtrl, "starTMP", Tmp("starTMP", item.transform));
            // An empty caption skips the label child, so the buy button carries only its Image and
            // the buyTMP text added below.
            var buy = Button("buyBtn", item.transform, "");
            buy.onClick.AddListener(itemCtrl.OnBuyItem);
            Set(itemCtrl, "buyBtn", buy);
            Set(itemCtrl, "imageBtnBuy", buy.gameObject.AddComponent<Image>());
            Set(itemCtrl, "buyTMP", Tmp("buyTMP", buy.transform));
            itemCtrl.imgTick = Add<Image>("imgTick", item.transform);
            // The tick starts as Color.clear, which is fully transparent.
            itemCtrl.imgTick.color = Color.clear;
            ctrl.itemPrefab = item;

            var pack = Engine.Prefab("CharacterItemBuy");
            var packCtrl = pack.AddComponent<CharacterItemBuy>();
            Label("lbPack", pack.transform, "Premium Package");
            // Characters - 5 gives 3 icons, named "iconAvatar_0" to "iconAvatar_2".
            var icons = new Image[Characters - 5];
            for (int i = 0; i < icons.Length; i++)
                icons[i] = Add<Image>("iconAvatar_" + i, pack.transform);
            Set(packCtrl, "iconAvatar", icons);
            var packBuy = Button("buyBtn", pack.transform, "");
            packBuy.onClick.AddListener(packCtrl.OnBuyItem);
            Set(packCtrl, "buyBtn", packBuy);
            Set(packCtrl, "imageBtnBuy", packBuy.gameObject.AddComponent<Image>());
            Set(packCtrl, "buyTMP", Tmp("buyTMP", packBuy.transform));
            ctrl.packPrefab = pack;
            return ctrl;
        }

        /// <summary>
        /// The result screen also calls this. The layer starts inactive.
        /// </summary>
        internal static GiftSongCtrl BuildGiftSong(Transform parent)
        {
            var ctrl = Add<GiftSongCtrl>("GiftSong", parent);
            Set(ctrl, "titleTMP", Tmp("titleTMP", ctrl.transform, "New song unlocked!"));
            Set(ctrl, "songNameTMP", Label("songNameTMP", ctrl.transform));
            Set(ctrl, "itemBg", Add<Image>("itemBg", ctrl.transform));
            // Uses the same "bg_song_" names and count as the song item's backgrounds.
            Set(ctrl, "backgrounds", Sprites("bg_song_", SongBackgrounds));
            Button("btnPlay", ctrl.transform, "Play").onClick.AddListener(ctrl.PlaySong);
            // Back runs OnBack at priority 4.
            CloseButton("btnBack", ctrl.transform, "Back", ctrl.OnBack, BackGiftSong);
            ctrl.gameObject.SetActive(false);
            return ctrl;
        }

        static GiftCharacterCtrl BuildGiftCharacter(Transform parent)
        {
            var ctrl = Add<GiftCharacterCtrl>("GiftCharacter", parent);
            Set(ctrl, "titleTMP", Tmp("titleTMP", ctrl.transform, "New character!"));
            // iconCharacter gets all eight avatar sprites, and avatarCharacter is the Image that
            // shows one of them.
            Set(ctrl, "iconCharacter", Sprites("avatar_", Characters));
            Set(ctrl, "avatarCharacter", Add<Image>("avatarCharacter", ctrl.transform));
            Set(ctrl, "nameCharacterTMP", Tmp("nameCharacterTMP", ctrl.transform));
            Set(ctrl, "starUnclockTMP", Tmp("starUnclockTMP", ctrl.transform));
            Button("btnEquip", ctrl.transform, "Equip").onClick.AddListener(ctrl.Equip);
            // Back runs OnBack at priority 5.
            CloseButton("btnBack", ctrl.transform, "Back", ctrl.OnBack, BackGiftCharacter);
            ctrl.gameObject.SetActive(false);
            return ctrl;
        }

        static NoticeUnlockCtrl BuildNoticeUnlock(Transform parent)
        {
            var ctrl = Add<NoticeUnlockCtrl>("NoticeUnlock", parent);
            Set(ctrl, "nameSongTMP", Tmp("nameSongTMP", ctrl.transform));
            Set(ctrl, "bgItemSong", Add<Image>("bgItemSong", ctrl.transform));
            var panelStar = Obj("PanelStar", ctrl.transform, false);
            Label("lbStars", panelStar.transform, "Get 2 stars on this song to unlock the next one");
            var stars = new Image[3];
            // Three star images, "star_0" to "star_2", sit inside PanelStar.
            for (int i = 0; i < stars.Length; i++)
                stars[i] = Add<Image>("star_" + i, panelStar.transform);
            Set(ctrl, "panelStar", panelStar);
            Set(ctrl, "stars", stars);
            var panelLock = Obj("PanelLock", ctrl.transform, false);
            Label("lbLock", panelLock.transform, "Unlock this song first");
            Set(ctrl, "panelLock", panelLock);
            // Unlock has no handler on the controller; it stays unwired.
            Set(ctrl, "unlockbutton", Button("btnUnlock", ctrl.transform, "Unlock"));
            // The on and off star sprites are named "star_on" and "star_off".
            ctrl.ActiveStar = Spr("star_on");
            ctrl.DeactiveStar = Spr("star_off");
            // Close runs OnHide at priority 6.
            CloseButton("btnClose", ctrl.transform, "Close", ctrl.OnHide, BackNotice);
            ctrl.gameObject.SetActive(false);
            return ctrl;
        }

        static GameObject BuildBuyDiamondLayer()
        {
            var prefab = Engine.Prefab("BuyDiamondLayer");
            var ctrl = prefab.AddComponent<BuyDiamondLayerCtrl>();
            ctrl.content = Obj("Content", prefab.transform).transform;
            // The content starts flat on Y (scale 1, 0, 1), like the permission panels.
            ctrl.content.localScale = new Vector3(1f, 0f, 1f);
            Label("lbBuyDiamond", ctrl.content, "Get more");
            Button("btnWatchVideo", ctrl.content, "Watch a video").onClick.AddListener(ctrl.OnWatchVideoReward);
            Button("btnGetMore", ctrl.content, "Get more").onClick.AddListener(ctrl.OnGetMore);
            return prefab;
        }

        static GameObject BuildPremiumLayer()
        {
            var prefab = Engine.Prefab("PremiumLayer");
            var ctrl = prefab.AddComponent<PremiumLayerCtrl>();
            Label("lbPremium", prefab.transform, "Premium");
            var restore = Button("btnRestore", prefab.transform, "Restore");
            restore.onClick.AddListener(ctrl.OnRestoreClicked);
            // btnRestore is stored as the GameObject, not as the Button.
            ctrl.btnRestore = restore.gameObject;
            return prefab;
        }

        // ---- services ----

        static List<GameObject> BuildServices()
        {
            // Each service is created with no parent and returned at the end, so Build keeps it as
            // a root.
            var sound = Add<SoundPalette>("SoundPalette");
            FillNulls(sound);

            var ads = Add<AdsService>("AdsService");
            // The IronSource manager shares the AdsService object and gets its app key here.
            ads.ironSourceAdsManager = ads.gameObject.AddComponent<IronSourceAdsManager>();
            ads.ironSourceAdsManager.ironSourceAppKey = "host-app-key";

            var iap = Add<IAPService>("IAPService");

            var localization = Add<CyraraLocalization>("CyraraLocalization");
            // The flag icons get ten sprites, "flag_0" to "flag_9".
            localization.flagIcons = Sprites("flag_", Languages);

            var push = Add<LocalPushManager>("LocalPushManager");
            var backKey = Add<BackKeyManager>("BackKeyManager");

            // Cross promotion: the panel opens when a setting link is given and its media loaded.
            var cross = Add<InHouseCrossPromotion>("InHouseCrossPromotion");
            // Everything the promotion shows sits inside PanelCR, except the video player.
            var panelCR = Obj("PanelCR", cross.transform, false);
            var panel = Add<Image>("Panel", panelCR.transform);
            panel.gameObject.AddComponent<RectTransform>();
            // The panel is sized 600 by 800.
            panel.rectTransform.sizeDelta = new Vector2(600f, 800f);
            var imageCross = Add<Image>("ImageCross", panel.transform);
            // The player stays active outside the hidden panel: it prepares the video before the panel opens
            var video = Add<VideoCrossPromotion>("VideoCross", cross.transform);
            video.image = Add<RawImage>("VideoImage", panel.transform);
            video.panel = Add<Image>("VideoPanel", panel.transform);
            // Tapping the promo image calls cross.OnClick. The close button uses the highest
            // priority, 9.
            imageCross.gameObject.AddComponent<Button>().onClick.AddListener(cross.OnClick);
            CloseButton("btnCrossClose", panelCR.transform, "Close", cross.OnClose, BackCrossPromotion);
            Set(cross, "panelCR", panelCR);
            Set(cross, "videoCross", video);
            Set(cross, "imageCross", imageCross);
            Set(cross, "panel", panel);
            // The inspector's setting link: empty unless the gameconfig a run gives carries "crossSettingLink"
            var config = Resources.Load<TextAsset>("gameconfig");
            if (config != null)
                Set(cross, "crossSettingLink", JsonUtility.FromJson<CrossSetting>(config.text).crossSettingLink);

            // Seven service objects, all of which become roots.
            return new List<GameObject>
            {
                sound.gameObject, ads.gameObject, iap.gameObject, localization.gameObject,
                push.gameObject, backKey.gameObject, cross.gameObject
            };
        }

        // ---- small helpers ----

        /// <summary>The one key of gameconfig the host reads for the cross-promotion panel.</summary>
        class CrossSetting
        {
            /// <summary>
            /// The field is public so JsonUtility can fill it from the key of the same name.
            /// </summary>
            public string crossSettingLink;
        }

        /// <summary>A UI prefab asset (it carries a RectTransform).</summary>
        static GameObject UiPrefab(string name)
        {
            var prefab = Engine.Prefab(name);
            // Adding a RectTransform replaces the object's plain Transform, which is what UI
            // layout needs.
            prefab.AddComponent<RectTransform>();
            return prefab;
        }

        /// <summary>A label the code writes twice: the TextMeshPro field shown, the legacy Text field hidden.</summary>
        static void TextTwice(Component target, string tmpField, Transform parent, string textField, Transform legacy)
        {
            // The TextMeshPro object is named after its field, for example "titleTMP", and the
            // legacy label after its own, for example "titleText".
            Set(target, tmpField, Tmp(tmpField, parent));
            Set(target, textField, Label(textField, legacy));
        }

        /// <summary>A layer's close or back button: it runs its handler, and the back key presses it.</summary>
        static Button CloseButton(string name, Transform parent, string caption, UnityEngine.Events.UnityAction close, int priority)
        {
            // The handler is added first, then the back key. The priority decides which active
            // close button the key presses.
            var button = Button(name, parent, caption);
            button.onClick.AddListener(close);
            AddBackKey(button, priority);
            return button;
        }

        /// <summary>An object with a Button and, when given, a caption child.</summary>
        static Button Button(string name, Transform parent, string caption)
        {
            // For example, "btnRemoveAds" loses "btn" and gets the label "lbRemoveAds". "buyBtn"
            // has an empty caption, so no label is made.
            var button = Add<Button>(name, parent);
            if (!string.IsNullOrEmpty(caption))
                Label("lb" + (name.StartsWith("btn") ? name.Substring(3) : name), button.transform, caption);
            return button;
        }

        static Sprite Spr(string name)
        {
            // Only the name is set, and the sprite has no texture.
            return new Sprite { name = name };
        }

        /// <summary>
        /// Names are the prefix plus an index from 0, so Sprites("avatar_", 8) gives "avatar_0" to
        /// "avatar_7".
        /// </summary>
        static Sprite[] Sprites(string prefix, int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
                sprites[i] = Spr(prefix + i);
            return sprites;
        }
    }
}
