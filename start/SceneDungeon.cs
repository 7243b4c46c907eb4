// Scene 1, the dungeon: the challenge screens (lobby, connexion, creation, summary), the HUD's
// objective counters and the dungeon runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>A dungeon run prefab: one mission (its goals drawn at 100 %), its entities laid out from a little after the run's start (where play starts), so that a dash reaches the first.</summary>
        static DonjonRun DonjonRunPrefab(DonjonRun.MissionType mission, int goal, string poolType)
        {
            // Named after the enum member, e.g. "DonjonRunKILL_GUARDS", so each of the four runs
            // built below gets its own object name.
            DonjonRun run = Make<DonjonRun>("DonjonRun" + mission);
            run.missionType = mission;
            run.width = 100;
            run.speed = 500;
            // One difficulty holding one mission, each at probability 100, so whatever draw the
            // game makes lands on this goal with a gain of 500.
            run.missionDifficultyList = new List<DonjonRun.MissionDifficulty> { new DonjonRun.MissionDifficulty { probability = 100,
                missionList = new List<DonjonRun.Mission> { new DonjonRun.Mission { goal = goal, gain = 500, probability = 100 } } } };
            Vector2[] at = new Vector2[20];
            // Twenty points 250 apart at height 50, a running runner's centre: x goes 500, 750,
            // and so on up to 500 + 250 × 19 = 5250.
            for (int i = 0; i < at.Length; i++) at[i] = new Vector2(500 + 250 * i, 50);
            // EntGroup keeps the positions only as its serialized string. Its prefab is parented
            // under the run before the run itself is handed to MakePrefab, so the entities travel
            // with the run.
            EntGroup("Entities", 5000, poolType, at).transform.parent = run.transform;
            Make("Distance", run.transform);
            // The caller gets the DonjonRun of the prefab, not the scene object built above.
            return Host.MakePrefab(run.gameObject).GetComponent<DonjonRun>();
        }

        static void BuildDungeon()
        {
            // The four runs and their goals: 5 guards, 5 shield tokens, 15 coins and a distance of
            // 100, the last one laid out with coins.
            Host.Find("DonjonManager").GetComponent<DonjonManager>().runArray = new[] {
                DonjonRunPrefab(DonjonRun.MissionType.KILL_GUARDS, 5, "Guard"), DonjonRunPrefab(DonjonRun.MissionType.CATCH_SHIELDS, 5, "ShieldToken"),
                DonjonRunPrefab(DonjonRun.MissionType.COLLECT_COINS, 15, "Coin"), DonjonRunPrefab(DonjonRun.MissionType.RUN_DISTANCE, 100, "Coin") };

            // The HUD's objective counters (digits drawn with the font's glyphs), left of the in-run screen.
            MenuInterfaceManager menus = Host.Find("MenuInterfaceManager").GetComponent<MenuInterfaceManager>();
            // One font, with its atlas as a component on its own object, made a prefab and shared
            // by the digits of all three counters below.
            UIFont font = Make<UIFont>("HudFont");
            font.atlas = font.gameObject.AddComponent<UIAtlas>();
            Host.MakePrefab(font.gameObject);
            Transform left = Make("InfosLeft", menus.menuInterfaceGame.transform).transform;
            // The game menu reads its left group from m_infosLeft, and the counters are made under
            // it.
            Set(menus.menuInterfaceGame, "m_infosLeft", left);
            // Each kind gives the object name, field name and icon: "coin" makes m_coinCounter
            // with sprite hud_icon_coin and an MCoinCounter script.
            foreach (var (kind, type) in new[] { ("coin", typeof(MCoinCounter)), ("distance", typeof(MDistanceCounter)), ("guard", typeof(MGuardCounter)) })
            {
                Component counter = Make("m_" + kind + "Counter", left).AddComponent(type);
                Make<UISprite>("Icon", counter.transform).spriteName = "hud_icon_" + kind;
                UINumericText digits = Make<UINumericText>("Value", counter.transform);
                Set(digits, "_font", font);
                // The counter's numeric text and the menu's counter field are given by name, so
                // the names built from kind must match the scripts' fields.
                Set(counter, "_uiNumericText", digits);
                Set(menus.menuInterfaceGame, "m_" + kind + "Counter", counter);
            }

            // The dungeon screen and its panels, each label under the panel shown with it; what is only shown or hidden besides is left to the scene's defaults.
            MDonjon donjon = menus.menuInterfaceDonjon = Make<MDonjon>("MDonjon", menus.transform);
            Transform t = donjon.transform;
            Set(donjon, "m_donjonBackButton", UiButton("ButtonBack", t, donjon, "onBackButtonPressed").transform);

            // A row of the lobby or of the friend and player lists: its buttons, the waiting sign.
            MDonjonLobbyRow row = Make<MDonjonLobbyRow>("LobbyRow");
            // Only the resend button also gets a UIButton component, and the row keeps its
            // transform.
            Set(row, "m_buttonResend", UiButton("ButtonResend", row.transform, row, "onButtonResendClicked").AddComponent<UIButton>().transform);
            // Delete and ConfirmDelete call the same handler. The fields filled are m_buttonPlay,
            // m_buttonAnswer, m_buttonDelete and m_buttonConfirmDelete.
            foreach (var (button, handler) in new[] { ("Play", "onButtonPlayClicked"), ("Answer", "onButtonAnswerClicked"), ("Delete", "onButtonDeleteClicked"), ("ConfirmDelete", "onButtonDeleteClicked") })
                Set(row, "m_button" + button, UiButton("Button" + button, row.transform, row, handler).transform);
            Set(row, "m_buttonWaiting", Make<UISprite>("ButtonWaiting", row.transform).transform);
            Set(row, "m_labelDeleted", UiLabel("m_labelDeleted", row.transform, "Deleted"));
            // One row prefab, shared by the lobby and by both lists of the Facebook screen below.
            Transform rowPrefab = Host.MakePrefab(row.gameObject).transform;
            // The chained assignment stores the new lobby in the dungeon's field and in the local
            // at once.
            MDonjonLobby lobby = donjon.donjonLobby = Make<MDonjonLobby>("MDonjonLobby", t);
            Set(lobby, "m_lobbyRow", rowPrefab);
            Set(lobby, "m_buttonCreateGame", UiImageButton("ButtonCreateGame", lobby.transform, lobby, "onCreateGameButtonClicked"));
            Set(lobby, "m_refreshButton", UiImageButton("ButtonRefresh", lobby.transform, lobby, "onButtonRefreshClicked"));

            MDonjonConnexion connexion = donjon.donjonConnexion = Make<MDonjonConnexion>("MDonjonConnexion", t);
            Set(connexion, "m_connexionNormal", UiButton("ButtonFacebookLogin", connexion.transform, connexion, "onFacebookLoginClicked").transform);

            MDonjonCreateGame create = donjon.donjonCreateGame = Make<MDonjonCreateGame>("MDonjonCreateGame", t);
            // The random and Facebook buttons are kept in no field. They reach the create screen
            // only through their handler names.
            Transform choice = Make("CreateGameChoice", create.transform).transform;
            Set(create, "m_createGameChoice", choice);
            UiButton("ButtonRandom", choice, create, "onRandomButtonClicked");
            UiButton("ButtonFacebook", choice, create, "onFacebookButtonClicked");
            // The friends and players tabs (radio buttons, none on until tapped), each list's table shown with its list.
            MDonjonCreateGameFacebook facebook = create.createGameFacebook = Make<MDonjonCreateGameFacebook>("MDonjonCreateGameFacebook", create.transform);
            // Runs twice, building m_facebookFriends and m_facebookPlayers, both of the
            // friends-list type. Their tabs are m_checkBoxFriends and m_checkBoxPlayers, with the
            // handlers onFriendsButtonClicked and onPlayersButtonClicked.
            foreach (string list in new[] { "Friends", "Players" })
            {
                MDonjonCreateGameFacebookFriends friends = Make<MDonjonCreateGameFacebookFriends>("m_facebook" + list, facebook.transform);
                Set(facebook, "m_facebook" + list, friends);
                Set(friends, "m_lobbyRow", rowPrefab);
                Transform shown = Make("FriendGameList", friends.transform).transform;
                Set(friends, "m_friendGameList", shown);
                Set(friends, "m_tableFriendsList", Make<UITable>("m_tableFriendsList", shown));
                UICheckboxCustom tab = Make<UICheckboxCustom>("m_checkBox" + list, facebook.transform);
                // Both tabs get the same root, which ties them into one group. Their taps are sent
                // to the Facebook screen's object.
                tab.radioButtonRoot = facebook.transform;
                tab.eventReceiver = facebook.gameObject;
                tab.functionName = "on" + list + "ButtonClicked";
                Set(facebook, "m_checkBox" + list, tab);
            }
            MDonjonCreateGameRandom random = Make<MDonjonCreateGameRandom>("MDonjonCreateGameRandom", create.transform);
            Set(create, "m_createGameRandom", random);
            // The found-player part holds the name label, the picture, the spinner and the play
            // button. The error part below holds its own label.
            Transform found = Make("FoundPlayer", random.transform).transform;
            Set(random, "m_foundPlayer", found);
            Set(random, "m_labelPlayerFound", UiLabel("m_labelPlayerFound", found, ""));
            Set(random, "m_texturePlayerFound", Make<UITexture>("m_texturePlayerFound", found));
            Set(random, "m_spriteSpinnerAvatar", Make<UISprite>("m_spriteSpinnerAvatar", found));
            UiButton("ButtonPlay", found, random, "onPlayButtonClicked");
            Transform randomError = Make("ErrorLoading", random.transform).transform;
            Set(random, "m_errorLoading", randomError);
            Set(random, "m_labelErrorLoading", UiLabel("m_labelErrorLoading", randomError, ""));

            MDonjonSummary summary = donjon.donjonSummary = Make<MDonjonSummary>("MDonjonSummary", t);
            Transform info = Make("SummaryInfo", summary.transform).transform;
            Set(summary, "m_summaryInfo", info);
            MDonjonSummary.SummaryUI summaryUI = new MDonjonSummary.SummaryUI();
            // Fills the summary's parts by reflection over SummaryUI's public fields. Each field
            // whose type is a Component gets an object named after the field under the info part:
            // a label with empty text for a UILabel field, a plain component of the field's type
            // otherwise. Other fields keep their defaults.
            foreach (System.Reflection.FieldInfo part in typeof(MDonjonSummary.SummaryUI).GetFields())
                if (typeof(Component).IsAssignableFrom(part.FieldType))
                    part.SetValue(summaryUI, part.FieldType == typeof(UILabel) ? UiLabel(part.Name, info, "") : Make(part.Name, info).AddComponent(part.FieldType));
            // Set after the loop, once every part is filled.
            Set(summary, "m_summaryUI", summaryUI);
            Transform summaryError = Make("SummaryErrorLoading", summary.transform).transform;
            Set(summary, "m_summaryErrorLoading", summaryError);
            Set(summary, "m_labelErrorLoading", UiLabel("m_labelErrorLoading", summaryError, ""));
            // The play button sits under the info part, so it is shown and hidden with it. The
            // back button stays on the summary's root.
            UiButton("ButtonPlay", info, summary, "onPlayButtonClicked");
            Set(summary, "m_summaryBackButton", UiButton("ButtonBack", summary.transform, summary, "onBackButtonPressed").transform);

            // After a run or from a lobby row: the progress panel, then the reward panel, each sliding with its own tween,
            // with both players and a next button.
            MDonjonProgressionInterface progression = donjon.donjonProgression = Make<MDonjonProgressionInterface>("MDonjonProgression", t);
            Set(progression, "m_tweenPosition", UiTween("m_tweenPosition", progression.transform, Vector3.zero, null, null));
            foreach (Type type in new[] { typeof(MDonjonProgress), typeof(MDonjonReward) })
            {
                Component panel = Make(type.Name, progression.transform).AddComponent(type);
                // Each panel's tween starts disabled, so it does not run until something enables
                // it.
                panel.gameObject.AddComponent<TweenPosition>().enabled = false;
                // These two fields are named without the m_ prefix the other fields use.
                Set(progression, type == typeof(MDonjonProgress) ? "mDonjonProgress" : "mDonjonReward", panel);
                Set(panel, "mMe", Make<MDonjonChallenger>("Me", panel.transform));
                Set(panel, "mOpponent", Make<MDonjonChallenger>("Opponent", panel.transform));
                // Each panel has its own next button, whose taps are sent to that panel.
                UiButton("ButtonNext", panel.transform, panel, "onNextButtonClicked");
            }
        }
    }
}
