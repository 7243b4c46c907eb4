// Scene 1, the screens: application states, home, settings, popups, pause, quests, game over.
using System;
using brasatia.managers.inApp;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>A button: sprite and collider; a click sends functionName to the receiver's object.</summary>
        static GameObject UiButton(string name, Transform parent, Component receiver, string functionName)
        {
            // Every button shares one sprite name; the collider is what lets a touch hit the
            // object, and UIButtonMessage turns the click into a message named functionName sent
            // to the target object.
            GameObject go = Make(name, parent);
            go.AddComponent<BoxCollider>();
            go.AddComponent<UISprite>().spriteName = "common_btn_blue_border";
            UIButtonMessage message = go.AddComponent<UIButtonMessage>();
            // With no receiver the target stays null, so the doors' and other callers' null
            // receivers never throw here.
            message.target = receiver != null ? receiver.gameObject : null;
            message.functionName = functionName;
            return go;
        }

        static UIImageButtonCustom UiImageButton(string name, Transform parent, Component receiver, string functionName)
        {
            // Built on UiButton, so the image button also carries the collider, the sprite and the
            // click message; it only adds sprite swapping on the same UISprite.
            GameObject go = UiButton(name, parent, receiver, functionName);
            UIImageButtonCustom button = go.AddComponent<UIImageButtonCustom>();
            button.target = go.GetComponent<UISprite>();
            // Normal and pressed both use the sprite UiButton already set, so pressing does not
            // change the look.
            button.normalSprite = "common_btn_blue_border";
            button.pressedSprite = "common_btn_blue_border";
            return button;
        }

        /// <summary>A tween that waits to be played (scene tweens start disabled).</summary>
        static TweenPosition UiTween(string name, Transform parent, Vector3 to, Component receiver, string callWhenFinished)
        {
            // The tween lives on a new child object named name, so playing it moves that child and
            // everything built under it.
            TweenPosition tween = Make<TweenPosition>(name, parent);
            tween.to = to;
            tween.duration = 0.3f;
            // Disabled so it does not run on its own; the menu code that owns it starts it, and
            // until then the object stays where it was built.
            tween.enabled = false;
            // The finish callback is wired only with a receiver; with a null receiver, as for the
            // doors and the top menu, nothing is told when the tween ends.
            if (receiver != null) { tween.eventReceiver = receiver.gameObject; tween.callWhenFinished = callWhenFinished; }
            return tween;
        }

        static UILabel UiLabel(string name, Transform parent, string text)
        {
            UILabel label = Make<UILabel>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A quest row; its three star sprites and skip button are scene content.</summary>
        static MQuestLine UiQuestLine(string name, Transform parent)
        {
            // The stars live under one group object, so hiding the group hides all three at once.
            MQuestLine line = Make<MQuestLine>(name, parent);
            UISprite[] stars = new UISprite[3];
            GameObject group = Make("m_stars1and3", line.transform);
            // The loop makes Star1, Star2 and Star3 and fills stars[0..2] in the same step, so the
            // array order matches the names.
            for (int i = 0; i < 3; i++) (stars[i] = Make<UISprite>("Star" + (i + 1), group.transform)).spriteName = "common_picto_star";
            Set(line, "m_stars1and3", group);
            Set(line, "m_starSprites1and3", stars);
            // The skip button's receiver is the line itself, so each row handles its own skip
            // press.
            Set(line, "m_skipButton", UiImageButton("m_skipButton", line.transform, line, "onSkipMissionPressed"));
            return line;
        }

        /// <summary>A game-over step, named after its class: slides in with the tween on its own object, Next goes on.</summary>
        static T UiGameOverStep<T>(Transform parent) where T : Component
        {
            // The object gets the class name, for example "MGameOverScore" when T is
            // MGameOverScore.
            T step = Make<T>(typeof(T).Name, parent);
            // The tween is on the step's own object, not a child, so the whole step slides; no
            // from or to is set here.
            TweenPosition tween = step.gameObject.AddComponent<TweenPosition>();
            tween.duration = 0.3f;
            tween.enabled = false;
            // BuildGameOver later finds this child by the exact name "ButtonNext" on the score
            // step; renaming it here makes that Find return null and the call after it throw.
            UiButton("ButtonNext", step.transform, step, "onNextButtonClicked");
            return step;
        }

        static void BuildScreens()
        {
            // Every screen below is a child of this object.
            GameObject managers = Make("MenuInterfaceManager");
            managers.AddComponent<BoxCollider>();
            MenuInterfaceManager menus = managers.AddComponent<MenuInterfaceManager>();
            Transform root = managers.transform;

            // Doors: open (off screen, placed by TransitionDoors.Start), hidden until they close.
            GameObject doorsGo = Make("TransitionDoors", root);
            // The doors' panel starts disabled, so the doors are not drawn until it is turned on.
            doorsGo.AddComponent<UIPanel>().enabled = false;
            TransitionDoors doors = doorsGo.AddComponent<TransitionDoors>();
            foreach (string side in new[] { "left", "right" })
            {
                // Both doors tween to the origin, the point where they meet, and carry no finish
                // callback.
                TweenPosition door = UiTween(side == "left" ? "LeftDoor" : "RightDoor", doorsGo.transform, Vector3.zero, null, null);
                // Overrides UiTween's 0.3 s, so the doors close a little slower than the other
                // slides.
                door.duration = 0.4f;
                // The sprite name is built from the side, giving loading_door_left and
                // loading_door_right.
                door.gameObject.AddComponent<UISprite>().spriteName = "loading_door_" + side;
                door.gameObject.SetActive(false);
                if (side == "left") doors.leftDoorTweenPosition = door;
                else doors.rightDoorTweenPosition = door;
            }
            Set(menus, "m_transitionDoors", doors);

            // Black background and the wooden board popup, hidden until shown.
            GameObject black = Make("BlackBackground", root);
            // The black background's panel is handed to the manager; the sprite is a child, so
            // deactivating the object hides both.
            Set(menus, "m_panelBlackBackground", black.AddComponent<UIPanel>());
            Make<UISprite>("Sprite", black.transform).spriteName = "common_black_background";
            // Deactivated only after its sprite child is added, so the whole background starts
            // hidden.
            black.SetActive(false);
            GameObject board = Make("WoodenBoard", root);
            Set(menus, "m_woodenBoardPanel", board.AddComponent<UIPanel>());
            Set(menus, "labelWoodBoardPopup", UiLabel("Label", board.transform, ""));
            // The popup button messages the manager itself, not the board.
            UIImageButtonCustom boardButton = UiImageButton("Button", board.transform, menus, "onPopupButtonClicked");
            Set(menus, "m_buttonPopup", boardButton);
            // The button's label is a child of the button, so it moves and hides with it.
            Set(menus, "m_labelButtonPopup", UiLabel("Label", boardButton.transform, ""));
            // Deactivated last, after its label and button, so all of the board starts hidden.
            board.SetActive(false);

            // Popups, instantiated on demand.
            PopupReward reward = Make<PopupReward>("PopupReward");
            UiButton("ButtonValidate", reward.transform, reward, "onButtonValidateClicked");
            UiButton("ButtonClose", reward.transform, reward, "onButtonCloseClicked");
            Set(menus, "m_popupReward", Host.MakePrefab(reward.gameObject).transform);
            PopupYesNo yesNo = Make<PopupYesNo>("PopupYesNo");
            UiButton("ButtonYes", yesNo.transform, yesNo, "onButtonYesClicked");
            UiButton("ButtonNo", yesNo.transform, yesNo, "onButtonNoClicked");
            Set(menus, "m_popupYesNo", Host.MakePrefab(yesNo.gameObject).transform);

            // The intro, home, shop, quests and leaderboard screens are built in this order, each
            // under root.
            menus.menuInterfaceIntro = Make<MIntro>("MIntro", root);
            BuildHome(menus, root);
            // The MShop is stored in the manager and then passed on, so BuildShop fills the same
            // object the manager holds.
            BuildShop(menus.menuInterfaceShop = Make<MShop>("MShop", root));
            BuildQuests(menus, root);
            BuildLeaderboard(menus, root);

            // In-run HUD: slides with the tween on its own object.
            MGame game = Make<MGame>("MGame", root);
            // Disabled like the other slides; the tween sits on the HUD's own object, so the whole
            // HUD moves.
            TweenPosition slide = game.gameObject.AddComponent<TweenPosition>();
            slide.duration = 0.3f;
            slide.enabled = false;
            // The pause button: its controller turns its collider and back key on and off.
            GameObject pauseButton = UiButton("ButtonPause", game.transform, game, "onButtonPauseClicked");
            // The back key listener sits on the pause button, beside the controller that the
            // comment above says switches it.
            pauseButton.AddComponent<BackButtonListener>();
            game.pauseController = pauseButton.AddComponent<MPauseButtonController>();
            menus.menuInterfaceGame = game;

            // Game over is built before pause; both need only menus and root.
            BuildGameOver(menus, root);
            BuildPause(menus, root);
            // Shown by the run only (MenuInterfaceManager.Start hides the others): they start inactive.
            MCountDown countDown = Make<MCountDown>("MCountDown", root);
            MGameOverMiniGame miniGame = Make<MGameOverMiniGame>("MGameOverMiniGame", root);
            MInGameNotifications notifications = Make<MInGameNotifications>("MInGameNotifications", root);
            notifications.m_quest = UiQuestLine("m_quest", notifications.transform);
            // The banner slides down from above the screen with the tween on its own object; its ends call back.
            notifications.m_tween = notifications.gameObject.AddComponent<TweenPosition>();
            // The banner travels from y 460 down to y 280, 180 units, in 0.3 s.
            notifications.m_tween.from = new Vector3(0, 460, 0);
            notifications.m_tween.to = new Vector3(0, 280, 0);
            notifications.m_tween.duration = 0.3f;
            notifications.m_tween.eventReceiver = notifications.gameObject;
            notifications.m_tween.enabled = false;
            menus.menuCountDown = countDown;
            menus.menuInterfaceGameOverMiniGame = miniGame;
            menus.menuIngameNotifications = notifications;
            // Deactivated after the manager holds them, so the references stay valid while the
            // screens are hidden.
            foreach (Component screen in new Component[] { countDown, miniGame, notifications })
                screen.gameObject.SetActive(false);

            // The scene's managers (the run's and the missions' are built beside these).
            AddInternal(Make("InGameManager"), "InGameManager");
            Make<GameManager>("GameManager");
            Make<ZaltevikTextureManager>("ZaltevikTextureManager");
            Make<LeaderboardManager>("LeaderboardManager");
            Make<InAppManager>("InAppManager");
            Make<ErrorMessageManager>("ErrorMessageManager");
            Make<InGameNotificationManager>("InGameNotificationManager");
            Make<InGameNotificationListener>("InGameNotificationListener");
            AddInternal(Make("ApplicationAnalyticsEventDispatcher"), "brasatia.analytics.ApplicationAnalyticsEventDispatcher");
            Make<brasatia.analytics.ExternalAnalyticsEventHandler>("ExternalAnalyticsEventHandler");
            Make<GCManager>("GCManager");
            Make<DonjonManager>("DonjonManager");
            Make<DonjonGameServerProxy>("DonjonGameServerProxy");
            Make<PluginsManager>("PluginsManager");
            // A normal game: entities, boss, consumables, game center and achievements on, no cheats; then the
            // values RUNNER_DEBUG_PARAMETERS gives ("field=value ...", e.g. "isRunnerInvincible=true").
            DebugParameters debug = Make<DebugParameters>("DebugParameters");
            // A fresh instance has every flag false; only the five set below are turned on before
            // the environment overrides.
            GameDebugParameters parameters = ScriptableObject.CreateInstance<GameDebugParameters>();
            // A chained assignment: all three flags receive the same true.
            parameters.isEntityManagerEnabled = parameters.areBossEnabled = parameters.isUsingConsumable = true;
            parameters.isGameCenterEnabled = parameters.areAchievementsEnabled = true;
            // An unset variable becomes "", and splitting with RemoveEmptyEntries gives no
            // entries, so nothing is overridden; "a=1  b=2" gives two entries despite the double
            // space.
            Program.SetFields(parameters, (Environment.GetEnvironmentVariable("RUNNER_DEBUG_PARAMETERS") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries));
            debug.gameDebugParameters = parameters;
            // Last: its first state shows home once MenuInterfaceManager.Start has hidden every screen.
            Make<ApplicationManager>("ApplicationManager");
        }

        static void BuildHome(MenuInterfaceManager menus, Transform root)
        {
            // Everything on the home screen, settings included, is built under MHome, so hiding
            // home hides settings too.
            MHome home = Make<MHome>("MHome", root);
            menus.menuInterfaceHome = home;
            Transform t = home.transform;
            // The top panel is down (y 0) on the home screen; its tween's end tells MHome where it stands.
            Set(home, "m_tweenPositionInterfaceTopPanel1", UiTween("TopPanel", t, new Vector3(0, 300, 0), home, "onTopPanelAnimationOver"));
            Set(home, "m_imageButtonArrow", UiImageButton("ButtonArrow", t, home, "onArrowButtonClicked"));
            // Built by hand rather than with UiButton so it gets a collider and click message but
            // no sprite: an invisible tap area.
            GameObject play = Make("PressToPlay", t);
            play.AddComponent<BoxCollider>();
            UIButtonMessage press = play.AddComponent<UIButtonMessage>();
            press.target = home.gameObject;
            press.functionName = "onPressToPlayClicked";
            Set(home, "m_pressToPlayCollider", play.transform);
            // These plain buttons all message MHome; only the ranking button below is kept as a
            // field.
            UiButton("ButtonShop", t, home, "onShopButtonClicked");
            UiButton("ButtonQuests", t, home, "onMissionsButtonClicked");
            UiButton("ButtonLeaderboard", t, home, "onLeaderboardButtonClicked");
            UiButton("ButtonDonjon", t, home, "onDonjonButtonClicked");
            UiButton("ButtonSettings", t, home, "onSettingsButtonClicked");
            UiButton("ButtonAchievements", t, home, "onAchievementsButtonClicked");
            Set(home, "m_gameCenterButtonGo", UiImageButton("ButtonRanking", t, home, "onRankingButtonClicked").gameObject);

            // Settings: volumes, notifications switch, credits (MSettings counts the secret taps). The panel
            // slides down from above with the top menu; the arrow's menu buttons slide back on closing.
            MSettings settings = Make<MSettings>("MSettings", t);
            // Settings is a child of home, so it shows and hides with it.
            Transform s = settings.transform;
            // Placed at y 720 first, so the tween's from below copies this start position.
            s.localPosition = new Vector3(0, 720, 0);
            TweenPosition panel = settings.gameObject.AddComponent<TweenPosition>();
            panel.from = s.localPosition;
            panel.duration = 0.3f;
            panel.enabled = false;
            Set(home, "m_tweenPositionInterfaceTopPanel2", panel);
            // Neither of these two tweens has a receiver, so their ends call nothing.
            Set(home, "m_tweenPositionInterfaceTopMenu", UiTween("TopMenu", t, new Vector3(0, -100, 0), null, null));
            Set(home, "m_tweenPositionInterfaceTopMenuButtons", UiTween("TopMenuButtons", t, new Vector3(0, 100, 0), null, null));
            // For "Music" this makes SliderMusic, sends onSliderMusicChanged to home and gives Set
            // the name m_sliderMusic; "Sound" follows the same pattern.
            foreach (string kind in new[] { "Music", "Sound" })
            {
                UISlider slider = Make<UISlider>("Slider" + kind, s);
                slider.eventReceiver = home.gameObject;
                slider.functionName = "onSlider" + kind + "Changed";
                Set(home, "m_slider" + kind, slider);
            }
            // The switch messages home and carries its own tween, so the knob object moves 40
            // units on x in 0.2 s.
            GameObject notificationSwitch = UiButton("NotificationSwitch", s, home, "onNotificationSwitchClicked");
            TweenPosition switchTween = notificationSwitch.AddComponent<TweenPosition>();
            switchTween.to = new Vector3(40, 0, 0);
            switchTween.duration = 0.2f;
            switchTween.enabled = false;
            Set(home, "m_tweenPositionNotificationSwitch", switchTween);
            // The credits scroll up through the panel while it is shown (MHome sets the ends); a tap on them counts.
            TweenPosition credits = UiButton("ButtonCredits", s, settings, "onCreditsClicked").AddComponent<TweenPosition>();
            // Twenty seconds, far slower than the 0.3 s slides, so the credits can be read as they
            // pass.
            credits.duration = 20f;
            credits.enabled = false;
            UiLabel("Label", credits.transform, "");
            Set(home, "m_tweenPositionCredits", credits);
            UiButton("ButtonSettingsTitle", s, settings, "onSettingsClicked");
        }

        static void BuildQuests(MenuInterfaceManager menus, Transform root)
        {
            // Three quest rows plus m_newQuest, each a full UiQuestLine with stars and skip
            // button.
            MQuest quests = Make<MQuest>("MQuest", root);
            menus.menuInterfaceQuest = quests;
            foreach (string line in new[] { "m_quest1", "m_quest2", "m_quest3", "m_newQuest" })
                Set(quests, line, UiQuestLine(line, quests.transform));
            UiButton("ButtonBack", quests.transform, quests, "onBackButtonPressed");
            // Offered once every quest is done (MQuest shows the panel then).
            GameObject resetPanel = Make("ResetAllPanel", quests.transform);
            // The label is a child of the reset button, which is a child of the panel; Set
            // receives the label, not the button.
            Set(quests, "m_resetAllButtonLabel", UiLabel("Label", UiButton("ButtonResetAll", resetPanel.transform, quests, "onResetAllButtonClicked").transform, ""));
            Set(quests, "m_resetAllPanel", resetPanel);
        }

        static void BuildPause(MenuInterfaceManager menus, Transform root)
        {
            // The pause screen repeats three quest rows and adds music and sound image buttons
            // plus four plain buttons, all messaging MPause.
            MPause pause = Make<MPause>("MPause", root);
            menus.menuInterfacePause = pause;
            Transform t = pause.transform;
            foreach (string line in new[] { "m_quest1", "m_quest2", "m_quest3" })
                Set(pause, line, UiQuestLine(line, t));
            Set(pause, "m_btnMusic", UiImageButton("ButtonMusic", t, pause, "onButtonMusicClicked"));
            Set(pause, "m_btnSound", UiImageButton("ButtonSound", t, pause, "onButtonSoundClicked"));
            UiButton("ButtonResume", t, pause, "onButtonResumeClicked");
            UiButton("ButtonRetry", t, pause, "onButtonRetryClicked");
            UiButton("ButtonHome", t, pause, "onButtonHomeClicked");
            UiButton("ButtonQuests", t, pause, "onGoToQuestsButtonClicked");
        }

        static void BuildGameOver(MenuInterfaceManager menus, Transform root)
        {
            // Each step is a child of MGameOver and is handed to it; every step gets its own tween
            // and Next button from UiGameOverStep.
            MGameOver gameOver = Make<MGameOver>("MGameOver", root);
            menus.menuInterfaceGameOver = gameOver;
            Transform t = gameOver.transform;
            MGameOverDeathTutorial deathTutorial = UiGameOverStep<MGameOverDeathTutorial>(t);
            Set(gameOver, "menuInterfaceGameOverDeathTutorial", deathTutorial);
            // The finger tutorial, instantiated by its step: its camera slides in, an animation plays.
            DeathTutorial tutorial = Make<DeathTutorial>("DeathTutorial");
            tutorial.gameObject.AddComponent<Animation>();
            GameObject camera = Make("Camera", tutorial.transform);
            Set(tutorial, "m_camera", camera.AddComponent<Camera>());
            // The camera's tween is 0.5 s, slower than the 0.3 s step slides.
            camera.AddComponent<TweenPosition>().duration = 0.5f;
            // The finger and the burst each get their own Material instance, though both use the
            // same shader.
            Set(tutorial, "m_fingerMaterial", new Material(Shader.Find("Unlit/Transparent Colored")));
            Set(tutorial, "m_fingerBurstMaterial", new Material(Shader.Find("Unlit/Transparent Colored")));
            Set(deathTutorial, "m_runnerDeathTutorial", Host.MakePrefab(tutorial.gameObject).GetComponent<DeathTutorial>());
            MGameOverQuestOver questOver = UiGameOverStep<MGameOverQuestOver>(t);
            // Four rows here: m_questLine and three quest rows.
            foreach (string line in new[] { "m_questLine", "m_quest1", "m_quest2", "m_quest3" })
                Set(questOver, line, UiQuestLine(line, questOver.transform));
            Set(gameOver, "menuInterfaceGameOverQuestOver", questOver);
            MGameOverScore score = UiGameOverStep<MGameOverScore>(t);
            // The collider is on the step object itself, so a tap anywhere on the score step
            // reaches it.
            score.gameObject.AddComponent<BoxCollider>();   // a tap skips the count-up
            // Next, hidden until the run is committed (after the count-up or its skip), then slides in with its tween.
            TweenPosition next = score.transform.Find("ButtonNext").gameObject.AddComponent<TweenPosition>();
            next.enabled = false;
            Set(score, "m_tweenPositionNextButton", next);
            // Publish (a wall post), shown to a player signed in to the social network; it slides in with its tween.
            TweenPosition publish = UiButton("ButtonPublish", score.transform, score, "onPublishButtonClicked").AddComponent<TweenPosition>();
            publish.enabled = false;
            Set(score, "m_tweenPositionPublishButton", publish);
            Set(gameOver, "menuInterfaceGameOverScore", score);
            // The level-up step has only what UiGameOverStep gives it: the sliding tween and Next.
            Set(gameOver, "menuInterfaceGameOverLevelUp", UiGameOverStep<MGameOverNewLevel>(t));
            MGameOverItemUnlocked unlocked = UiGameOverStep<MGameOverItemUnlocked>(t);
            // Hint next sends the same onNextButtonClicked as the step's own Next button.
            Set(unlocked, "m_buttonHintNext", UiImageButton("ButtonHintNext", unlocked.transform, unlocked, "onNextButtonClicked"));
            Set(unlocked, "m_buttonHintSpecial", UiImageButton("ButtonHintSpecial", unlocked.transform, unlocked, "onShopButtonClicked"));
            Set(gameOver, "menuInterfaceGameOverItemUnlocked", unlocked);
            MGameOverOutstripFriend outstrip = UiGameOverStep<MGameOverOutstripFriend>(t);
            UiButton("ButtonPublish", outstrip.transform, outstrip, "onPublishButtonClicked");
            Set(gameOver, "menuInterfaceGameOverOutstripFriend", outstrip);
            // Assigned directly instead of through Set, then read back from the manager to add its
            // publish button.
            gameOver.menuInterfaceGameOverTournamentEnd = UiGameOverStep<MGameOverTournamentEnd>(t);
            UiButton("ButtonPublish", gameOver.menuInterfaceGameOverTournamentEnd.transform, gameOver.menuInterfaceGameOverTournamentEnd, "onPublishButtonClicked");
        }
    }
}
