// Scene 1, the run's extras: the start and end consumable panels, the runner's consumable and boost effects,
// the boss dragon of each floor and the prize wheel.
using brasatia.boss.dragon;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>A consumable button, hidden until set up: its icon, and a use (count) and a buy (price) face, each a background and a label.</summary>
        static ConsumableButton UiConsumableButton(string name, Transform parent, Component receiver, string functionName, string icon)
        {
            // UiButton builds the clickable object that sends functionName to receiver. The
            // consumable parts below all hang under that object, so showing or hiding it shows or
            // hides the whole button.
            GameObject go = UiButton(name, parent, receiver, functionName);
            ConsumableButton button = go.AddComponent<ConsumableButton>();
            // This is the collider already on the object UiButton built, not a new one, so the
            // click target and the collider the button holds are the same box.
            button.buttonCollider = go.GetComponent<BoxCollider>();
            (button.icon = Make<UISprite>("Icon", go.transform)).spriteName = icon;
            // Both faces are built the same way. The face name alone decides the background sprite
            // and which field of the button gets the component.
            foreach (string face in new[] { "Use", "Buy" })
            {
                // The face component is added by type name through AddInternal. Its background and
                // label are children of the face object, so each face can be hidden as one piece.
                Component component = AddInternal(Make(face, go.transform), "ConsumableButtonComponent");
                UISprite background = Make<UISprite>("Background", component.transform);
                // Only the exact string "Use" gets the blue border; every other face, here just
                // "Buy", gets the green one.
                background.spriteName = face == "Use" ? "common_btn_blue_border" : "common_btn_green_border";
                Set(component, "background", background);
                // The label starts with empty text, so a face shows no count or price until
                // something writes it.
                Set(component, "label", UiLabel("Label", component.transform, ""));
                // Each of the two faces fills a different field once: "Use" goes to _useComponent
                // and "Buy" to _buyComponent.
                Set(button, face == "Use" ? "_useComponent" : "_buyComponent", component);
            }
            // The button is fully built before it is deactivated, so it holds all its parts while
            // staying off screen.
            go.SetActive(false);
            return button;
        }

        /// <summary>A consumable panel: it slides in with the tween on its own object; its two buttons are laid out by the anchors.</summary>
        static T UiConsumablePanel<T>(string name, Transform parent, string left, string leftFunction, string leftIcon, string right, string rightFunction, string rightIcon) where T : Component
        {
            // T is the panel's own component type (the start or end panel), so the same builder
            // serves both.
            T panel = Make<T>(name, parent);
            TweenPosition tween = panel.gameObject.AddComponent<TweenPosition>();
            // The chained assignment puts the panel at the tween's start point. With from at y =
            // -500 and to at y = -250, the slide moves it 250 units up in 0.3 s.
            tween.from = panel.transform.localPosition = new Vector3(0, -500, 0);
            tween.to = new Vector3(0, -250, 0);
            tween.duration = 0.3f;
            // A disabled tween doesn't advance, so the panel stays at y = -500 until something
            // enables the tween.
            tween.enabled = false;
            Set(panel, "m_tweenPositionConsumable", tween);
            // The left and right strings are both the object's name and the panel field that
            // receives the button. The panel itself is the receiver, so leftFunction and
            // rightFunction are called on the panel.
            Set(panel, left, UiConsumableButton(left, panel.transform, panel, leftFunction, leftIcon));
            Set(panel, right, UiConsumableButton(right, panel.transform, panel, rightFunction, rightIcon));
            // The helper is added by type name through AddInternal, on a child object named
            // Anchors.
            Component anchors = AddInternal(Make("Anchors", panel.transform), "ButtonAnchoringHelper");
            // This makes three anchors, left at x = -100, centre at 0 and right at +100. Each
            // anchor is a child transform stored in the helper field whose name it carries.
            foreach (var (anchor, x) in new[] { ("_leftAnchor", -100f), ("_centerAnchor", 0f), ("_rightAnchor", 100f) })
            {
                Transform t = Make(anchor, anchors.transform).transform;
                t.localPosition = new Vector3(x, 0, 0);
                Set(anchors, anchor, t);
            }
            Set(panel, "m_buttonAnchoringHelper", anchors);
            return panel;
        }

        static void BuildExtras()
        {
            // "Runner" and "StandardRunDecorSectionFactory", looked up below, are names BuildRun
            // gives its objects. BuildRun must therefore have run before this method, and the menu
            // manager must already exist too.
            MenuInterfaceManager menus = Host.Find("MenuInterfaceManager").GetComponent<MenuInterfaceManager>();
            // The white flash of the canon blast and the fever mode, hidden until they fade it in.
            GameObject white = Make("WhiteBackground", menus.transform);
            // The UIPanel goes on the parent object, and the white sprite is its child.
            menus.panelWhiteBackground = white.AddComponent<UIPanel>();
            Make<UISprite>("Sprite", white.transform).spriteName = "common_white_background";
            white.SetActive(false);

            // The in-run screen's consumable panels: head start and XP potion at the start, canon blast and
            // resurrection at death (the purchase's spinner hidden until a coin pack is bought).
            MGame game = menus.menuInterfaceGame;
            // The start panel's buttons send onHeadStartButtonPressed and onPotionXPButtonPressed
            // to the start panel itself.
            game.m_gameStartConsumablePanel = UiConsumablePanel<MGameStartConsumablePanel>("StartConsumables", game.transform,
                "m_buttonHeadStart", "onHeadStartButtonPressed", "icon_inventory_headstart_small", "m_buttonPotionXP", "onPotionXPButtonPressed", "icon_inventory_potionxp_small");
            // The end panel is kept in a local because its purchase spinner is added to it next.
            MGameEndConsumablePanel end = game.m_gameEndConsumablePanel = UiConsumablePanel<MGameEndConsumablePanel>("EndConsumables", game.transform,
                "m_buttonCanonBlast", "onCannonButtonPressed", "icon_inventory_canonblast_small", "m_buttonResurrect", "onLifeButtonPressed", "icon_inventory_resurrect_small");
            // The spinner is a child of the end panel, so it slides in and out with it.
            end.m_processTransaction = UiSprite("ProcessTransaction", end.transform, "common_spinner").gameObject;
            end.m_processTransaction.AddComponent<SpinnerRotation>().m_rotationSpeed = -360;
            end.m_processTransaction.SetActive(false);

            // The effects go on the RunnerCommon component of the runner object that BuildRun
            // makes.
            BuildRunnerEffects(Host.Find("Runner").GetComponent<RunnerCommon>());
            // The wheel is built on the game-over mini-game that the menu manager already holds.
            BuildWheel(menus.menuInterfaceGameOverMiniGame);

            // A dragon for each floor: it flies in after the floor's margin, for 8 to 10 s; in range of the runner's
            // height it fires on one frame in fifty.
            foreach (FloorManager floor in Host.Find("StandardRunDecorSectionFactory").GetComponents<FloorManager>())
            {
                // No parent is given. The name ends with the floor's FloorLevel value, so each
                // dragon's name differs from the others.
                BossDragon dragon = Make<BossDragon>("BossDragon" + floor.floorNumber);
                dragon.gameObject.AddComponent<exSprite>().width = 200;
                // A single clip, set to loop, is the dragon's only animation entry.
                dragon.gameObject.AddComponent<exSpriteAnimation>().animations.Add(new exSpriteAnimClip { name = "dragon_fly_animation", loop = true });
                Set(dragon, "firingProbability", 2f);
                Set(dragon, "attackThresholdDistance", 40f);
                // Each floor holds its own dragon, so floors never share one.
                Set(floor, "_boss", dragon);
                floor.bossDurationMin = 8;
                floor.bossDurationMax = 10;
            }
        }

        /// <summary>The runner's invincibility blink, coin magnet (its own circle and rings) and the consumables' effect prefabs.</summary>
        static void BuildRunnerEffects(RunnerCommon common)
        {
            Transform runner = common.transform;
            // Each effect is a child of the runner, so it follows the runner's position.
            common.runnerInvicibility = RunPart<RunnerInvicibility>("RunnerInvicibility", runner);
            // The magnet's circle and rings are centred on the runner.
            common.coinMagnetCollider = RunPart<CircleShape>("CoinMagnet", runner);
            common.coinMagnetCollider.transform.localPosition = Vector3.zero;
            CoinMagnetAnim magnet = RunPart<CoinMagnetAnim>("CoinMagnetAnim", runner);
            magnet.transform.localPosition = Vector3.zero;
            // Both ring sprites sit under AnimRoot, the transform the magnet holds as _animRoot.
            // Moving or scaling that root moves both rings together.
            Transform rings = Make("AnimRoot", magnet.transform).transform;
            Set(magnet, "_animRoot", rings);
            foreach (string ring in new[] { "_outerRing", "_innerRing" })
            {
                exSprite sprite = Make<exSprite>(ring, rings);
                sprite.height = 100;
                Set(magnet, ring, sprite);
            }
            // The magnet animation starts switched off, but the RunnerCommon still holds a
            // reference to it.
            magnet.gameObject.SetActive(false);
            common.coinMagnetAnim = magnet;

            // This object has no parent. It serves only as the template handed to Host.MakePrefab,
            // and RunnerCommon keeps what that call returns.
            ConsumableResurrection resurrection = Make<ConsumableResurrection>("ConsumableResurrection");
            Transform r = resurrection.transform;
            // Each sprite object is named after the resurrection field it fills.
            foreach (string sprite in new[] { "m_lightColumnSprite", "m_glowSprite", "m_blueElevationSprite", "m_bigSparkSprite1" })
                Set(resurrection, sprite, Make<exSprite>(sprite, r));
            Set(resurrection, "m_haloExpandable", Make<HaloExpendableAnim>("Halo", r));
            Set(resurrection, "m_sparklesParticleEmitter", Make<ParticleEmitter>("Sparkles", r));
            common.resurrectionPrefab = Host.MakePrefab(resurrection.gameObject);

            // The canon's three parts are assigned straight to its public fields rather than
            // through Set.
            ConsumableCanon canon = Make<ConsumableCanon>("ConsumableCanon");
            canon.m_canonSpriteAnimation = Make<exSpriteAnimation>("Canon", canon.transform);
            canon.m_canonSmokeSpriteAnimation = Make<exSpriteAnimation>("Smoke", canon.transform);
            canon.m_canonSmokeParticle = Make<ParticleEmitter>("SmokeParticle", canon.transform);
            common.canonPrefab = Host.MakePrefab(canon.gameObject);

            ConsumableHeadstart headStart = Make<ConsumableHeadstart>("ConsumableHeadstart");
            // There are five sprites and then three ray emitters, each named after the head-start
            // field it fills.
            foreach (string sprite in new[] { "m_spriteBackground", "m_spriteBackground2", "m_spriteCone", "m_spriteTrail1", "m_spriteTrail2" })
                Set(headStart, sprite, Make<exSprite>(sprite, headStart.transform));
            foreach (string rays in new[] { "m_yellowRays", "m_orangeRays", "m_whiteRays" })
                Set(headStart, rays, Make<ParticleEmitter>(rays, headStart.transform));
            common.headStartPrefab = Host.MakePrefab(headStart.gameObject);
            // The XP potion's prefab is nothing more than a sprite object made without a parent.
            common.potionXPPrefab = Host.MakePrefab(Make<exSprite>("PotionXP", null).gameObject);
        }

        /// <summary>The prize wheel: wheel and supports, Stop, Cash and Help (which slides the price list in and out), the token count, the result panel.</summary>
        static void BuildWheel(MGameOverMiniGame wheel)
        {
            Transform t = wheel.transform;
            // Only from, at y = -800, is set on this tween. Its to end keeps the component's own
            // value, and it stays disabled until something enables it.
            TweenPosition slide = wheel.gameObject.AddComponent<TweenPosition>();
            slide.from = new Vector3(0, -800, 0);
            slide.duration = 0.3f;
            slide.enabled = false;
            Set(wheel, "m_tweenPosition", slide);
            Set(wheel, "m_transformWheel", UiSprite("Wheel", t, "minigame_wheel").transform);
            Set(wheel, "m_spriteWheelSupportSmall", UiSprite("WheelSupportSmall", t, "minigame_wheel_support_small"));
            Set(wheel, "m_spriteWheelSupportBig", UiSprite("WheelSupportBig", t, "minigame_wheel_support_big"));
            // UiButton's object must already carry a UISprite and a BoxCollider. The sprite is
            // renamed here, then both are handed to the wheel.
            GameObject stop = UiButton("ButtonStop", t, wheel, "onStopButtonClicked");
            stop.GetComponent<UISprite>().spriteName = "pizza_btn_stop";
            Set(wheel, "m_spriteButtonStop", stop.GetComponent<UISprite>());
            Set(wheel, "m_buttonStopCollider", stop.GetComponent<BoxCollider>());
            Set(wheel, "m_stopLabelContainer", Make("StopLabel", stop.transform).transform);
            // For Cash, only the collider is kept, which is enough to switch the button on or off.
            Set(wheel, "m_buttonCashCollider", UiButton("ButtonCash", t, wheel, "onCashButtonClicked").GetComponent<BoxCollider>());
            TweenPosition priceList = UiTween("PriceList", t, new Vector3(0, 0, 0), null, null);
            // The price list starts at x = 600, its from point, and its to point is x = 0. It
            // therefore slides in from the right.
            priceList.from = priceList.transform.localPosition = new Vector3(600, 0, 0);
            UiSprite("Sprite", priceList.transform, "minigame_price_list");
            Set(wheel, "m_tweenPositionPriceList", priceList);
            // The Help button's receiver is the price-list tween and its function is "Toggle", so
            // each click plays the slide the other way.
            Set(wheel, "m_buttonHelpCollider", UiButton("ButtonHelp", t, priceList, "Toggle").GetComponent<BoxCollider>());
            Set(wheel, "m_labelJetonCount", UiLabel("TokenCount", t, ""));
            GameObject dummy = Make("DummyCollider", t);
            // The dummy collider keeps BoxCollider's default size.
            Set(wheel, "m_dummyCollider", dummy.AddComponent<BoxCollider>());

            GameObject black = Make("BlackBackground", t);
            UiSprite("Sprite", black.transform, "common_black_background");
            // The result starts at scale zero. Its halo, title and icon are children of it, so
            // they grow together once the tween is enabled.
            TweenScale elements = Make<TweenScale>("Result", t);
            elements.from = Vector3.zero;
            elements.duration = 0.3f;
            elements.enabled = false;
            // Title and icon start empty, to be filled when a prize is shown.
            Set(wheel, "m_winPanel", new MGameOverMiniGame.WinPanel { blackBackground = black.transform, elementsTweenScale = elements,
                spriteHalo = UiSprite("Halo", elements.transform, "minigame_halo"), labelTitle = UiLabel("Title", elements.transform, ""),
                spriteIcon = UiSprite("Icon", elements.transform, "") });
        }

        /// <summary>
        /// This creates a UISprite child and sets its sprite name in one call.
        /// </summary>
        static UISprite UiSprite(string name, Transform parent, string spriteName)
        {
            UISprite sprite = Make<UISprite>(name, parent);
            sprite.spriteName = spriteName;
            return sprite;
        }
    }
}
