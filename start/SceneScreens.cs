// Scene 1, the screens: application states, home, settings, popups, pause, quests, game over.
// The game's types are named as text, so a screen whose code is not in the build yet is left out.
using System;
using System.Reflection;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static readonly Assembly s_Game = typeof(AppInit).Assembly;

        /// <summary>The game's component by type name; null (nothing added) when it is not in the build.</summary>
        static Component UiAdd(GameObject go, string type)
        {
            Type t = s_Game.GetType(type);
            return t == null ? null : go.AddComponent(t);
        }

        static Component UiObject(string name, Transform parent, string type)
        {
            return UiAdd(Make(name, parent), type);
        }

        /// <summary>Sets a serialized field, as the inspector does.</summary>
        static void UiSet(object target, string field, object value)
        {
            if (target == null) return;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>A button: sprite and collider; a click sends functionName to the receiver's object.</summary>
        static GameObject UiButton(string name, Transform parent, Component receiver, string functionName)
        {
            GameObject go = Make(name, parent);
            go.AddComponent<BoxCollider>();
            go.AddComponent<UISprite>().spriteName = "common_btn_blue_border";
            UIButtonMessage message = go.AddComponent<UIButtonMessage>();
            message.target = receiver != null ? receiver.gameObject : null;
            message.functionName = functionName;
            return go;
        }

        static Component UiImageButton(string name, Transform parent, Component receiver, string functionName)
        {
            GameObject go = UiButton(name, parent, receiver, functionName);
            Component button = UiAdd(go, "UIImageButtonCustom");
            UiSet(button, "target", go.GetComponent<UISprite>());
            UiSet(button, "normalSprite", "common_btn_blue_border");
            UiSet(button, "pressedSprite", "common_btn_blue_border");
            return button;
        }

        /// <summary>A tween that waits to be played (scene tweens start disabled).</summary>
        static TweenPosition UiTween(string name, Transform parent, Vector3 to, Component receiver, string callWhenFinished)
        {
            TweenPosition tween = Make(name, parent).AddComponent<TweenPosition>();
            tween.to = to;
            tween.duration = 0.3f;
            tween.enabled = false;
            if (receiver != null) { tween.eventReceiver = receiver.gameObject; tween.callWhenFinished = callWhenFinished; }
            return tween;
        }

        static UILabel UiLabel(string name, Transform parent, string text)
        {
            UILabel label = Make(name, parent).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        /// <summary>A quest row; its three star sprites and skip button are scene content.</summary>
        static Component UiQuestLine(string name, Transform parent)
        {
            Component line = UiObject(name, parent, "MQuestLine");
            if (line == null) return null;
            UISprite[] stars = new UISprite[3];
            GameObject group = Make("m_stars1and3", line.transform);
            for (int i = 0; i < 3; i++) (stars[i] = Make("Star" + (i + 1), group.transform).AddComponent<UISprite>()).spriteName = "common_picto_star";
            UiSet(line, "m_stars1and3", group);
            UiSet(line, "m_starSprites1and3", stars);
            UiSet(line, "m_skipButton", UiImageButton("m_skipButton", line.transform, line, "onSkipMissionPressed"));
            return line;
        }

        /// <summary>A game-over step: slides in with the tween on its own object, Next goes on.</summary>
        static Component UiGameOverStep(string type, Transform parent)
        {
            Component step = UiObject(type, parent, type);
            if (step == null) return null;
            TweenPosition tween = step.gameObject.AddComponent<TweenPosition>();
            tween.duration = 0.3f;
            tween.enabled = false;
            UiButton("ButtonNext", step.transform, step, "onNextButtonClicked");
            return step;
        }

        static void BuildScreens()
        {
            GameObject managers = Make("MenuInterfaceManager");
            managers.AddComponent<BoxCollider>();
            Component menus = UiAdd(managers, "MenuInterfaceManager");
            Transform root = managers.transform;

            // Doors: open (off screen, placed by TransitionDoors.Start), hidden until they close.
            GameObject doorsGo = Make("TransitionDoors", root);
            doorsGo.AddComponent<UIPanel>().enabled = false;
            Component doors = UiAdd(doorsGo, "TransitionDoors");
            foreach (string side in new[] { "left", "right" })
            {
                TweenPosition door = UiTween(side == "left" ? "LeftDoor" : "RightDoor", doorsGo.transform, Vector3.zero, null, null);
                door.duration = 0.4f;
                door.gameObject.AddComponent<UISprite>().spriteName = "loading_door_" + side;
                door.gameObject.SetActive(false);
                UiSet(doors, side + "DoorTweenPosition", door);
            }
            UiSet(menus, "m_transitionDoors", doors);

            // Black background and the wooden board popup, hidden until shown.
            GameObject black = Make("BlackBackground", root);
            UiSet(menus, "m_panelBlackBackground", black.AddComponent<UIPanel>());
            Make("Sprite", black.transform).AddComponent<UISprite>().spriteName = "common_black_background";
            black.SetActive(false);
            GameObject board = Make("WoodenBoard", root);
            UiSet(menus, "m_woodenBoardPanel", board.AddComponent<UIPanel>());
            UiSet(menus, "labelWoodBoardPopup", UiLabel("Label", board.transform, ""));
            Component boardButton = UiImageButton("Button", board.transform, menus, "onPopupButtonClicked");
            UiSet(menus, "m_buttonPopup", boardButton);
            if (boardButton != null) UiSet(menus, "m_labelButtonPopup", UiLabel("Label", boardButton.transform, ""));
            board.SetActive(false);

            // Popups, instantiated on demand.
            Component reward = UiAdd(Make("PopupReward"), "PopupReward");
            if (reward != null)
            {
                UiButton("ButtonValidate", reward.transform, reward, "onButtonValidateClicked");
                UiButton("ButtonClose", reward.transform, reward, "onButtonCloseClicked");
                UiSet(menus, "m_popupReward", Host.MakePrefab(reward.gameObject).transform);
            }
            Component yesNo = UiAdd(Make("PopupYesNo"), "PopupYesNo");
            if (yesNo != null)
            {
                UiButton("ButtonYes", yesNo.transform, yesNo, "onButtonYesClicked");
                UiButton("ButtonNo", yesNo.transform, yesNo, "onButtonNoClicked");
                UiSet(menus, "m_popupYesNo", Host.MakePrefab(yesNo.gameObject).transform);
            }

            UiSet(menus, "menuInterfaceIntro", UiObject("MIntro", root, "MIntro"));
            BuildHome(menus, root);
            UiSet(menus, "menuInterfaceShop", UiObject("MShop", root, "MShop"));
            BuildQuests(menus, root);
            // The leaderboard, where the game over ends; its message center slides with its own tween.
            Component leaderboard = UiObject("MLeaderboard", root, "MLeaderboard");
            if (leaderboard != null)
            {
                GameObject messages = Make("interfaceMessageCenter", leaderboard.transform);
                messages.AddComponent<TweenPosition>().enabled = false;
                UiSet(leaderboard, "interfaceMessageCenter", UiAdd(messages, "MLeaderboardMessageCenter"));
            }
            UiSet(menus, "menuInterfaceLeaderboard", leaderboard);

            // In-run HUD: slides with the tween on its own object.
            Component game = UiObject("MGame", root, "MGame");
            if (game != null)
            {
                TweenPosition slide = game.gameObject.AddComponent<TweenPosition>();
                slide.duration = 0.3f;
                slide.enabled = false;
                // The pause button: its controller turns its collider and back key on and off.
                GameObject pauseButton = UiButton("ButtonPause", game.transform, game, "onButtonPauseClicked");
                UiAdd(pauseButton, "BackButtonListener");
                UiSet(game, "pauseController", UiAdd(pauseButton, "MPauseButtonController"));
            }
            UiSet(menus, "menuInterfaceGame", game);

            BuildGameOver(menus, root);
            BuildPause(menus, root);
            // Shown by the run only (MenuInterfaceManager.Start hides the others): they start inactive.
            Component countDown = UiObject("MCountDown", root, "MCountDown");
            Component miniGame = UiObject("MGameOverMiniGame", root, "MGameOverMiniGame");
            Component notifications = UiObject("MInGameNotifications", root, "MInGameNotifications");
            UiSet(notifications, "m_quest", UiQuestLine("m_quest", notifications != null ? notifications.transform : root));
            UiSet(menus, "menuCountDown", countDown);
            UiSet(menus, "menuInterfaceGameOverMiniGame", miniGame);
            UiSet(menus, "menuIngameNotifications", notifications);
            foreach (Component screen in new[] { countDown, miniGame, notifications })
                if (screen != null) screen.gameObject.SetActive(false);

            // The scene's managers (the run's and the missions' are built beside these).
            foreach (string type in new[] { "InGameManager", "GameManager", "ZaltevikTextureManager", "LeaderboardManager",
                "brasatia.managers.inApp.InAppManager", "ErrorMessageManager", "InGameNotificationManager", "InGameNotificationListener",
                "brasatia.analytics.ApplicationAnalyticsEventDispatcher", "GCManager", "DonjonManager", "DonjonGameServerProxy", "PluginsManager" })
                UiObject(type.Substring(type.LastIndexOf('.') + 1), null, type);
            Component debug = UiObject("DebugParameters", null, "DebugParameters");
            if (debug != null)
            {
                // A normal game: entities, boss, consumables, game center and achievements on, no cheats.
                ScriptableObject parameters = ScriptableObject.CreateInstance(s_Game.GetType("GameDebugParameters"));
                foreach (string flag in new[] { "isEntityManagerEnabled", "areBossEnabled", "isUsingConsumable", "isGameCenterEnabled", "areAchievementsEnabled" })
                    UiSet(parameters, flag, true);
                UiSet(debug, "gameDebugParameters", parameters);
            }
            // Last: its first state shows home once MenuInterfaceManager.Start has hidden every screen.
            UiObject("ApplicationManager", null, "ApplicationManager");
        }

        static void BuildHome(Component menus, Transform root)
        {
            Component home = UiObject("MHome", root, "MHome");
            UiSet(menus, "menuInterfaceHome", home);
            if (home == null) return;
            Transform t = home.transform;
            // The top panel is down (y 0) on the home screen; its tween's end tells MHome where it stands.
            UiSet(home, "m_tweenPositionInterfaceTopPanel1", UiTween("TopPanel", t, new Vector3(0, 300, 0), home, "onTopPanelAnimationOver"));
            UiSet(home, "m_imageButtonArrow", UiImageButton("ButtonArrow", t, home, "onArrowButtonClicked"));
            GameObject play = Make("PressToPlay", t);
            play.AddComponent<BoxCollider>();
            UIButtonMessage press = play.AddComponent<UIButtonMessage>();
            press.target = home.gameObject;
            press.functionName = "onPressToPlayClicked";
            UiSet(home, "m_pressToPlayCollider", play.transform);
            UiButton("ButtonShop", t, home, "onShopButtonClicked");
            UiButton("ButtonQuests", t, home, "onMissionsButtonClicked");
            UiButton("ButtonLeaderboard", t, home, "onLeaderboardButtonClicked");
            UiButton("ButtonDonjon", t, home, "onDonjonButtonClicked");
            UiButton("ButtonSettings", t, home, "onSettingsButtonClicked");
            UiButton("ButtonAchievements", t, home, "onAchievementsButtonClicked");
            UiSet(home, "m_gameCenterButtonGo", UiImageButton("ButtonRanking", t, home, "onRankingButtonClicked").gameObject);

            // Settings: volumes, notifications switch, credits (MSettings counts the secret taps).
            GameObject settingsGo = Make("MSettings", t);
            Component settings = UiAdd(settingsGo, "MSettings");
            Transform s = settingsGo.transform;
            foreach (string kind in new[] { "Music", "Sound" })
            {
                UISlider slider = Make("Slider" + kind, s).AddComponent<UISlider>();
                slider.eventReceiver = home.gameObject;
                slider.functionName = "onSlider" + kind + "Changed";
                UiSet(home, "m_slider" + kind, slider);
            }
            GameObject notificationSwitch = UiButton("NotificationSwitch", s, home, "onNotificationSwitchClicked");
            TweenPosition switchTween = notificationSwitch.AddComponent<TweenPosition>();
            switchTween.to = new Vector3(40, 0, 0);
            switchTween.duration = 0.2f;
            switchTween.enabled = false;
            UiSet(home, "m_tweenPositionNotificationSwitch", switchTween);
            UiButton("ButtonCredits", s, settings, "onCreditsClicked");
            UiButton("ButtonSettingsTitle", s, settings, "onSettingsClicked");
        }

        static void BuildQuests(Component menus, Transform root)
        {
            Component quests = UiObject("MQuest", root, "MQuest");
            UiSet(menus, "menuInterfaceQuest", quests);
            if (quests == null) return;
            foreach (string line in new[] { "m_quest1", "m_quest2", "m_quest3", "m_newQuest" })
                UiSet(quests, line, UiQuestLine(line, quests.transform));
            UiButton("ButtonBack", quests.transform, quests, "onBackButtonPressed");
            UiButton("ButtonResetAll", quests.transform, quests, "onResetAllButtonClicked");
        }

        static void BuildPause(Component menus, Transform root)
        {
            Component pause = UiObject("MPause", root, "MPause");
            UiSet(menus, "menuInterfacePause", pause);
            if (pause == null) return;
            Transform t = pause.transform;
            foreach (string line in new[] { "m_quest1", "m_quest2", "m_quest3" })
                UiSet(pause, line, UiQuestLine(line, t));
            UiSet(pause, "m_btnMusic", UiImageButton("ButtonMusic", t, pause, "onButtonMusicClicked"));
            UiSet(pause, "m_btnSound", UiImageButton("ButtonSound", t, pause, "onButtonSoundClicked"));
            UiButton("ButtonResume", t, pause, "onButtonResumeClicked");
            UiButton("ButtonRetry", t, pause, "onButtonRetryClicked");
            UiButton("ButtonHome", t, pause, "onButtonHomeClicked");
            UiButton("ButtonQuests", t, pause, "onGoToQuestsButtonClicked");
        }

        static void BuildGameOver(Component menus, Transform root)
        {
            Component gameOver = UiObject("MGameOver", root, "MGameOver");
            UiSet(menus, "menuInterfaceGameOver", gameOver);
            if (gameOver == null) return;
            Transform t = gameOver.transform;
            Component deathTutorial = UiGameOverStep("MGameOverDeathTutorial", t);
            UiSet(gameOver, "menuInterfaceGameOverDeathTutorial", deathTutorial);
            // The finger tutorial, instantiated by its step: its camera slides in, an animation plays.
            Component tutorial = UiAdd(Make("DeathTutorial"), "DeathTutorial");
            if (tutorial != null)
            {
                tutorial.gameObject.AddComponent<Animation>();
                GameObject camera = Make("Camera", tutorial.transform);
                UiSet(tutorial, "m_camera", camera.AddComponent<Camera>());
                camera.AddComponent<TweenPosition>().duration = 0.5f;
                UiSet(tutorial, "m_fingerMaterial", new Material(Shader.Find("Unlit/Transparent Colored")));
                UiSet(tutorial, "m_fingerBurstMaterial", new Material(Shader.Find("Unlit/Transparent Colored")));
                UiSet(deathTutorial, "m_runnerDeathTutorial", Host.MakePrefab(tutorial.gameObject).GetComponent(tutorial.GetType()));
            }
            Component questOver = UiGameOverStep("MGameOverQuestOver", t);
            foreach (string line in new[] { "m_questLine", "m_quest1", "m_quest2", "m_quest3" })
                UiSet(questOver, line, UiQuestLine(line, questOver != null ? questOver.transform : t));
            UiSet(gameOver, "menuInterfaceGameOverQuestOver", questOver);
            Component score = UiGameOverStep("MGameOverScore", t);
            if (score != null) score.gameObject.AddComponent<BoxCollider>();   // a tap skips the count-up
            UiSet(gameOver, "menuInterfaceGameOverScore", score);
            UiSet(gameOver, "menuInterfaceGameOverLevelUp", UiGameOverStep("MGameOverNewLevel", t));
            Component unlocked = UiGameOverStep("MGameOverItemUnlocked", t);
            if (unlocked != null)
            {
                UiSet(unlocked, "m_buttonHintNext", UiImageButton("ButtonHintNext", unlocked.transform, unlocked, "onNextButtonClicked"));
                UiSet(unlocked, "m_buttonHintSpecial", UiImageButton("ButtonHintSpecial", unlocked.transform, unlocked, "onShopButtonClicked"));
            }
            UiSet(gameOver, "menuInterfaceGameOverItemUnlocked", unlocked);
            UiSet(gameOver, "menuInterfaceGameOverOutstripFriend", UiGameOverStep("MGameOverOutstripFriend", t));
            UiSet(gameOver, "menuInterfaceGameOverTournamentEnd", UiGameOverStep("MGameOverTournamentEnd", t));
        }
    }
}
