// Stand-in player code: what the Unity scene "GamePlay" and its prefabs would hold, built in code.
using Spine.Unity;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The gameplay scene: road, player, camera, effects, decorations, the result screen, the
    /// loading bar and the GameManager that drives them. Objects to `call`: ResultCtrl (StartGame,
    /// PauseGame, ResumeGame, ResetGame, ContinueGame, SkipContinue, BackToMainMenu), LoadingCtrl
    /// (OnClickHome, while loading), GameManager.
    /// </summary>
    public static class GamePlayScene
    {
        /// <summary>Layer of the road's box colliders (PlayerController.groundMask).</summary>
        public const int GroundLayer = 8;

        /// <summary>
        /// Trigger radii: the auto-play tap comes 0.9 units after the player touches a point, so
        /// the two radii add up to that and the tap lands on the point.
        /// </summary>
        public const float PlayerRadius = 0.3f;
        public const float PointRadius = 0.6f;

        const int Worlds = 3;

        public static void Build()
        {
            // Awake and OnEnable wait until the builder is done, as in a loaded scene; the roots
            // wake in this order.
            var camera = Obj("Main Camera");
            var ui = Obj("Canvas");
            var road = Obj("RoadManager");
            var worlds = Obj("WorldItemHolder");
            var decorations = Obj("DecorationManager");
            var effects = Obj("EffectController");
            var player = Obj("Player");
            var game = Obj("GameManager");

            // The builders run in dependency order, not wake order. The result and loading UI come
            // first because the camera, the player and the GameManager take them. Effects come
            // before the player, and the player's PlayerInput must exist before BuildRoad stores
            // it.
            ResultCtrl result = BuildResult(ui.transform);
            LoadingCtrl loading = BuildLoading(ui.transform);
            EffectController effectController = BuildEffects(effects, ui.transform);
            // The player's transform already exists here because Obj created the player object
            // above, so the camera can take it as its target before the player has any components.
            FollowCamera follow = BuildCamera(camera, player.transform, result);
            PlayerInput input = BuildPlayer(player, effectController, result, follow);
            // The road keeps the PlayerInput returned above. Worlds need nothing else, and
            // decorations need only the player's transform.
            BuildRoad(road, input);
            BuildWorlds(worlds);
            BuildDecorations(decorations, player.transform);

            // The GameManager is added last, so the loading bar and result screen it is given
            // already exist when its two fields are set.
            var manager = game.AddComponent<GameManager>();
            manager.loadingBar = loading;
            manager.resultCtrl = result;
        }

        // ---------------------------------------------------------------- road

        static void BuildRoad(GameObject road, PlayerInput player)
        {
            // The RoadManager gets the point and line prefabs, plus the road's "Points" and
            // "Lines" children as their holders, so road objects stay grouped under the road root.
            var manager = road.AddComponent<RoadManager>();
            manager.player = player;
            manager.pointPrefab = PointPrefab();
            manager.pointHolder = Obj("Points", road.transform).transform;
            // LineBoxPrefab is built first and passed into LinePrefab, so the line prefab refers
            // to the one box prefab on GroundLayer.
            manager.lineObjPrefab = LinePrefab(LineBoxPrefab());
            manager.lineObjHolder = Obj("Lines", road.transform).transform;
            // The shadow is offset by 0.15 units to the right and 0.15 units down.
            manager.shadowOffset = new Vector2(0.15f, -0.15f);

            // The progress bar and the three milestone stars.
            manager.linePercent = Add<SpriteRenderer>("linePercent", road.transform);
            // The progress bar starts with zero width and a height of 0.2 units.
            manager.linePercent.size = new Vector2(0, 0.2f);
            // There are exactly three milestone renderers. Array index i holds the object named
            // milestone(i + 1), so index 0 is "milestone1".
            manager.milestones = new SpriteRenderer[3];
            for (int i = 0; i < 3; i++)
                manager.milestones[i] = Add<SpriteRenderer>("milestone" + (i + 1), road.transform);
            FillNulls(manager);
        }

        static GameObject PointPrefab()
        {
            var prefab = Engine.Prefab("Point");
            prefab.tag = "Point";
            // The point's collider is a trigger, so the player passes through it while overlap
            // events still fire. Its radius is PointRadius.
            var trigger = prefab.AddComponent<CircleCollider2D>();
            trigger.isTrigger = true;
            trigger.radius = PointRadius;

            var point = prefab.AddComponent<PointObj>();
            point.pointTransform = prefab.transform;
            point.pointSprite = Add<SpriteRenderer>("pointSprite", prefab.transform);
            point.mileStone = Obj("mileStone", prefab.transform, false);
            // The milestone sprite is a child of mileStone, so it follows that object whenever
            // mileStone is switched on or off.
            point.mileStoneSprite = Add<SpriteRenderer>("mileStoneSprite", point.mileStone.transform);
            // arrowObj, arrowTransform and arrowSprite all refer to the same "arrow" child: its
            // object, its transform and its renderer.
            point.arrowObj = Obj("arrow", prefab.transform);
            point.arrowTransform = point.arrowObj.transform;
            point.arrowSprite = point.arrowObj.AddComponent<SpriteRenderer>();
            point.endLandSprite = Add<SpriteRenderer>("endLand", prefab.transform);
            return prefab;
        }

        static GameObject LineBoxPrefab()
        {
            var prefab = Engine.Prefab("LineBox");
            // Boxes sit on GroundLayer, the one layer that PlayerController.groundMask selects
            // below.
            prefab.layer = GroundLayer;
            prefab.AddComponent<BoxCollider2D>();
            return prefab;
        }

        static GameObject LinePrefab(GameObject boxPrefab)
        {
            var prefab = Engine.Prefab("Line");
            var line = prefab.AddComponent<LineObj>();
            line.mainLine = Add<LineRenderer>("mainLine", prefab.transform);
            line.shadowLine = Add<LineRenderer>("shadowLine", prefab.transform);
            line.headSprite = Add<SpriteRenderer>("headSprite", prefab.transform);
            line.endSprite = Add<SpriteRenderer>("endSprite", prefab.transform);
            // The line keeps a reference to the box prefab asset itself, not to an instance of it.
            line.lineBoxPrefab = boxPrefab;
            return prefab;
        }

        // One WorldInfoItem per roadID the songs use (0, 1, 2).
        static void BuildWorlds(GameObject holder)
        {
            // WorldItemHolder receives the items in loop order, so worlds[i] is the item named
            // "World" + i.
            var worldHolder = holder.AddComponent<WorldItemHolder>();
            for (int i = 0; i < Worlds; i++)
            {
                var item = Add<WorldInfoItem>("World" + i, holder.transform);
                // Every asset name is a fixed prefix plus the world index. For example, world 2
                // loads "point2", "arrow2", "endLand2", "decoAnim2" and "deco2". decoSprites gets
                // a single-entry array.
                item.pointInfo = new WorldPointInfo
                {
                    pointSprite = Asset<Sprite>("point" + i),
                    arrowSprite = Asset<Sprite>("arrow" + i),
                    endLandSprite = Asset<Sprite>("endLand" + i),
                    decoAnim = Asset<SkeletonDataAsset>("decoAnim" + i),
                    decoSprites = new[] { Asset<Sprite>("deco" + i) },
                };
                // Line assets follow the same scheme, for example "fullHead1", "separateHead1",
                // "line1" and "smallLine1" for world 1.
                item.lineInfo = new WorldLineInfo
                {
                    fullHeadSprite = Asset<Sprite>("fullHead" + i),
                    separateHeadSprite = Asset<Sprite>("separateHead" + i),
                    lineMat = Asset<Material>("line" + i),
                    smallLineMat = Asset<Material>("smallLine" + i),
                };
                worldHolder.worlds.Add(item);
            }
        }

        // One DecorationObj prefab per world: world 0 shows sprites, the others a Spine animation.
        static void BuildDecorations(GameObject holder, Transform player)
        {
            var manager = holder.AddComponent<DecorationManager>();
            manager.player = player;
            for (int i = 0; i < Worlds; i++)
            {
                // Each world gets its own prefab, "Decoration0" to "Decoration2", and decoList
                // receives them in index order.
                var prefab = Engine.Prefab("Decoration" + i);
                var deco = prefab.AddComponent<DecorationObj>();
                deco.decoAnchor = Obj("decoAnchor", prefab.transform);
                // The box collider and the sprite renderer sit under decoAnchor, so moving or
                // scaling the anchor carries both.
                deco.decoBox = Add<BoxCollider2D>("decoBox", deco.decoAnchor.transform);
                deco.decorationSprite = Add<SpriteRenderer>("decorationSprite", deco.decoAnchor.transform);
                // Every world gets two sprites, "decoA" + i and "decoB" + i, including the worlds
                // that also get an animation.
                deco.decoSpriteHolder = new[] { Asset<Sprite>("decoA" + i), Asset<Sprite>("decoB" + i) };
                // Only worlds 1 and 2 get a SkeletonAnimation. For world 0, decorationAnim and
                // skeletonAnimation are never assigned here.
                if (i > 0)
                {
                    var anim = Add<SkeletonAnimation>("decorationAnim", deco.decoAnchor.transform);
                    deco.decorationAnim = anim.gameObject;
                    // The same animation is handed over twice: its GameObject goes to
                    // decorationAnim, and the component goes through Set to the
                    // "skeletonAnimation" field.
                    Set(deco, "skeletonAnimation", anim);
                }
                manager.decoList.Add(deco);
            }
        }

        // ---------------------------------------------------------------- player and camera

        static PlayerInput BuildPlayer(GameObject player, EffectController effects, ResultCtrl result, FollowCamera follow)
        {
            var body = player.AddComponent<Rigidbody2D>();
            // The player's own CircleCollider2D uses PlayerRadius and is also given to the
            // controller as primaryCollider.
            var collider = player.AddComponent<CircleCollider2D>();
            collider.radius = PlayerRadius;
            player.AddComponent<Animator>();
            var gesture = player.AddComponent<PressGesture>();

            var skeleton = Add<SkeletonAnimation>("Skeleton", player.transform);
            // The skeleton child gets a MeshRenderer next to its SkeletonAnimation, and the
            // skeleton is set to loop.
            skeleton.gameObject.AddComponent<MeshRenderer>();
            skeleton.loop = true;

            var controller = player.AddComponent<PlayerController>();
            controller.primaryCollider = collider;
            controller.skeletonAnimation = skeleton;
            // The same skeleton goes to skeletonAnimation and, through Set, to "playAnimation".
            Set(controller, "playAnimation", skeleton);
            // The mask selects only GroundLayer. 1 << 8 is 256, a mask with just bit 8 set, which
            // matches the line boxes built on that layer.
            controller.groundMask = 1 << GroundLayer;
            // Animation names are plain strings and must match the skeleton's animations: "run",
            // "jump" and "dead".
            controller.runAnim = "run";
            controller.jumpAnim = "jump";
            controller.deadAnim = "dead";
            // The shadow is an anchor object whose sprite is a child, so the controller moves the
            // anchor and not the renderer.
            controller.shadowAnchor = Obj("Shadow", player.transform);
            Add<SpriteRenderer>("shadowSprite", controller.shadowAnchor.transform);
            controller.smokeTailParticle = Add<ParticleSystem>("SmokeTail", player.transform);
            // Cam links the controller to the FollowCamera that Build created before the player.
            controller.Cam = follow;

            // PlayerInput sits on the same object as PlayerController and receives the
            // PressGesture added above.
            var input = player.AddComponent<PlayerInput>();
            input.gesture = gesture;
            input.eController = effects;
            Set(input, "resultCtrl", result);
            // The chat box above the runner: its Text's parent is the box itself.
            input.playerChatBox = Obj("ChatBox", player.transform, false);
            // Both labels are children of the chat box, so switching playerChatBox on or off shows
            // or hides them together.
            input.myTextBox = Label("ChatText", input.playerChatBox.transform);
            input.diePercent = Label("DiePercent", input.playerChatBox.transform);
            // ParticleEffect is an empty array rather than null. skins holds the single entry
            // "default".
            input.ParticleEffect = new GameObject[0];
            input.skins = new[] { "default" };
            // FillNulls runs on both components only after every explicit assignment above.
            FillNulls(input);
            FillNulls(controller);
            return input;
        }

        static FollowCamera BuildCamera(GameObject camera, Transform target, ResultCtrl result)
        {
            camera.tag = "MainCamera";
            // A z of -10 places the camera in front of sprites drawn at z = 0.
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            camera.AddComponent<Animator>();
            var follow = camera.AddComponent<FollowCamera>();
            follow.target = target;
            // The camera keeps the result controller as well as its follow target.
            follow.resultCtrl = result;
            // One colour per world, then the random ones; entry 0 of those is the death colour.
            follow.backgroundColor = new[]
            {
                new Color(0.16f, 0.50f, 0.73f), new Color(0.20f, 0.60f, 0.36f), new Color(0.56f, 0.27f, 0.68f),
            };
            follow.newbackgroundColor = new[]
            {
                new Color(0.2f, 0.2f, 0.2f), new Color(0.91f, 0.30f, 0.24f), new Color(0.95f, 0.61f, 0.07f),
                new Color(0.10f, 0.74f, 0.61f), new Color(0.20f, 0.29f, 0.37f),
            };
            return follow;
        }

        // ---------------------------------------------------------------- effects

        static EffectController BuildEffects(GameObject holder, Transform ui)
        {
            var effects = holder.AddComponent<EffectController>();
            // Three anchors live under the canvas (milestone, crown, score text) and two under the
            // effect root (perfect, tutorial). Their order matches the first five entries of
            // Effects below.
            effects.posEffects = new[]
            {
                Obj("PerfectEffects", holder.transform).transform,
                Obj("MilestoneEffects", ui).transform,
                Obj("CrownEffect", ui).transform,
                Obj("TutorialEffects", holder.transform).transform,
                Obj("ScoreTextEffect", ui).transform,
            };

            var perfect = Engine.Prefab("effect_Perfect");
            var perfectScript = perfect.AddComponent<effect_Perfect>();
            // The perfect effect carries two particle systems as children of its prefab.
            perfectScript.ColorEffect1 = Add<ParticleSystem>("ColorEffect1", perfect.transform);
            perfectScript.ColorEffect2 = Add<ParticleSystem>("ColorEffect2", perfect.transform);

            var milestone = Engine.Prefab("effect_milestone");
            Add<SpriteRenderer>("star", milestone.transform);

            var crown = Engine.Prefab("effect_crown");
            // The crown effect is only a label reading "CROWN".
            Label("CrownText", crown.transform, "CROWN");

            var tutorial = Engine.Prefab("effect_tutorial");
            tutorial.AddComponent<effect_tutorial>();
            Add<SpriteRenderer>("hand", tutorial.transform);

            var scoreText = Engine.Prefab("effect_scoreText");
            var scoreScript = scoreText.AddComponent<effect_scoreText>();
            // The score text's Text sits on the prefab root itself. BeginLocation is set to 250
            // and EndLocation to 350.
            scoreScript.textCompoment = scoreText.AddComponent<Text>();
            scoreScript.BeginLocation = 250;
            scoreScript.EndLocation = 350;

            var percent = Engine.Prefab("effect_percent");
            percent.AddComponent<TextMesh>();

            // Effects and NumberEffects line up index for index across six entries: perfect 8,
            // milestone 3, crown 1, tutorial 3, score text 1, percent 3.
            effects.Effects = new[] { perfect, milestone, crown, tutorial, scoreText, percent };
            effects.NumberEffects = new[] { 8, 3, 1, 3, 1, 3 };
            effects.StarMilestone = new SpriteRenderer[3];
            for (int i = 0; i < 3; i++)
                effects.StarMilestone[i] = Add<SpriteRenderer>("StarMilestone" + (i + 1), effects.posEffects[1]);
            return effects;
        }

        // ---------------------------------------------------------------- UI

        static ResultCtrl BuildResult(Transform ui)
        {
            // The whole result UI hangs under one "ResultCtrl" object on the canvas, reached
            // through t.
            var go = Obj("ResultCtrl", ui);
            var result = go.AddComponent<ResultCtrl>();
            var t = go.transform;

            // HUD during the run.
            result.ScoreText = Label("Score", t, "0");
            // Pause shows once play starts (CloseUI), not while loading; the back key presses it,
            // and Resume while paused.
            result.btnPause = Button("btnPause", t, "Pause", result.PauseGame);
            // Pause starts hidden. Its back-key priority of 0 is the lowest, so any other active
            // target with a higher number takes the key first.
            result.btnPause.SetActive(false);
            AddBackKey(result.btnPause.GetComponent<Button>(), 0);
            result.lbSong = Label("SongName", t);
            // The endless title is the GameObject of a Label. It is hidden at start and handed to
            // the controller by field name.
            var endless = Label("EndlessTitle", t, "ENDLESS").gameObject;
            endless.SetActive(false);
            Set(result, "endLessTitle", endless);

            // Tap-to-start window.
            result.startWindow = Window("StartWindow", t);
            result.lbTapToStart = Label("TapToStart", result.startWindow.transform, "Tap to start");

            // Pause window.
            result.pauseWindow = Window("PauseWindow", t);
            Label("PauseTitle", result.pauseWindow.transform, "Paused");
            var resume = Button("btnResume", result.pauseWindow.transform, "Resume", result.ResumeGame);
            // Priority 1 outranks Pause's 0.
            AddBackKey(resume.GetComponent<Button>(), 1);

            // Result window: title, continue countdown, stats, stars and buttons.
            result.window = Window("ResultWindow", t);
            // The result window's object also gets an Animation component next to its CanvasGroup.
            result.window.gameObject.AddComponent<Animation>();
            var w = result.window.transform;
            result.resultTitle = Label("ResultTitle", w);
            // The continue countdown groups a fill image and two labels under one object, so
            // showing or hiding ContinueCount covers all three.
            result.continueCountObj = Obj("ContinueCount", w);
            result.continueCountDownFill = Add<Image>("ContinueFill", result.continueCountObj.transform);
            result.continueCountDownText = Label("ContinueCountText", result.continueCountObj.transform);
            result.countdownContinue = Label("Countdown", result.continueCountObj.transform);
            result.completePercent = Label("CompletePercent", w);
            result.perfectPercent = Label("PerfectPercent", w);
            result.maxCombo = Label("MaxCombo", w);
            var bgStar = Obj("StarsBg", w);
            Set(result, "bgStar", bgStar);
            // Each of the three stars is a "*" label under its own StarPoint and starts hidden.
            // The StarPoint transforms reach starPointEffect in the same order.
            result.activeStars = new GameObject[3];
            var starPoints = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                starPoints[i] = Obj("StarPoint" + (i + 1), bgStar.transform).transform;
                result.activeStars[i] = Label("Star" + (i + 1), starPoints[i], "*").gameObject;
                result.activeStars[i].SetActive(false);
            }
            Set(result, "starPointEffect", starPoints);
            // The five result buttons are bound straight to ResultCtrl methods through the click
            // argument of the Button helper.
            result.btnContinue = Button("btnContinue", w, "Continue", result.ContinueGame);
            result.btnRestart = Button("btnRestart", w, "Restart", result.ResetGame);
            result.btnEndless = Button("btnEndless", w, "Endless", result.EnterEndlessMode);
            result.btnLeaderBoard = Button("btnLeaderBoard", w, "Leaderboard", result.OnClickLeaderBoard);
            result.btnHome = Button("btnHome", w, "Home", result.BackToMainMenu);

            // The new-song gift layer and the leaderboard open over the result.
            result.giftSongLayer = MenuScene.BuildGiftSong(w);    // the menu's layers
            // The gift song layer is built inside the result window w, while the leaderboard sits
            // beside the window under t.
            var board = MenuScene.BuildLeaderBoard(t);
            // The leaderboard's btnHome is overwritten with the result screen's Home button, so
            // both refer to the same object.
            Set(board, "btnHome", result.btnHome);
            Set(result, "leaderBoardUICtrl", board);

            // Beat animation points (ShowAnimBpm) and the star that flies to the milestones.
            var bpm = Add<ShowAnimBpm>("ShowAnimBpm", t);
            // Two points and two SkeletonGraphics, all children of ShowAnimBpm, are handed over in
            // matching order.
            Set(bpm, "pointTransform", new[] { Obj("bpmPoint1", bpm.transform).transform, Obj("bpmPoint2", bpm.transform).transform });
            Set(bpm, "skeletonGraphic", new[] { Add<SkeletonGraphic>("bpmSkeleton1", bpm.transform), Add<SkeletonGraphic>("bpmSkeleton2", bpm.transform) });
            Set(result, "showAnimBpm", bpm);
            Set(result, "starMileStone", Obj("StarMileStone", t, false).transform);
            // FillNulls runs last, after every named field above has been set.
            FillNulls(result);
            return result;
        }

        static LoadingCtrl BuildLoading(Transform ui)
        {
            // The loading controller's controls are children of its own object on the canvas.
            var loading = Add<LoadingCtrl>("LoadingCtrl", ui);
            var t = loading.transform;
            loading.progressBarValue = Add<Image>("ProgressValue", t);
            // The percent label starts as "Loading...0%".
            loading.progressBarValuePercent = Label("ProgressPercent", t, "Loading...0%");
            loading.progressBarMessage = Label("ProgressMessage", t);
            // The message, Retry and Home start hidden, so only the bar and its percent show at
            // first.
            loading.progressBarMessage.gameObject.SetActive(false);
            // Retry has no handler on the controller; it stays unwired.
            loading.btnRetry = Button("btnRetry", t, "Retry");
            loading.btnRetry.SetActive(false);
            loading.btnHome = Button("btnHome", t, "Home", loading.OnClickHome);
            loading.btnHome.SetActive(false);
            FillNulls(loading);
            return loading;
        }

        /// <summary>
        /// A window starts both fully transparent (alpha 0) and inactive. Making it visible means
        /// activating the object and raising the alpha.
        /// </summary>
        static CanvasGroup Window(string name, Transform parent)
        {
            var window = Add<CanvasGroup>(name, parent);
            window.alpha = 0;
            window.gameObject.SetActive(false);
            return window;
        }

        /// <summary>
        /// Creates the object, its Button and a caption child named "Text". The click handler is
        /// optional: with null no listener is added, as for Retry.
        /// </summary>
        static GameObject Button(string name, Transform parent, string caption, UnityAction click = null)
        {
            var button = Obj(name, parent);
            var component = button.AddComponent<Button>();
            if (click != null)
                component.onClick.AddListener(click);
            Label("Text", button.transform, caption);
            return button;
        }
    }
}
