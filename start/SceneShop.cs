// Scene 1, the shop's content: header, tabs (heroes, inventory, coins), hero carousel, costume, boost, item and coin pack rows, coin doubler, free coins.
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>A radio tab: a click checks it (unchecking the others under root), then sends functionName to the receiver.</summary>
        static UICheckboxCustom UiRadioTab(string name, Transform root, Component receiver, string functionName)
        {
            // receiver is dereferenced with no null check, so every caller must pass one.
            GameObject go = Make(name, root);
            go.AddComponent<BoxCollider>();
            go.AddComponent<UISprite>().spriteName = "shop_tab";
            UICheckboxCustom checkBox = go.AddComponent<UICheckboxCustom>();
            // Tabs sharing a root form one radio group, so the three shop tabs and the two hero
            // sub tabs are separate groups.
            checkBox.radioButtonRoot = root;
            UIButtonMessage message = go.AddComponent<UIButtonMessage>();
            message.target = receiver.gameObject;
            message.functionName = functionName;
            return checkBox;
        }

        /// <summary>A panel sliding with the tween on its own object (hidden below, shown at 0).</summary>
        static TweenPosition UiSlide(Component panel)
        {
            // The tween is on the panel's own object, so the whole panel slides.
            TweenPosition slide = panel.gameObject.AddComponent<TweenPosition>();
            // Position and from are set together to y -800, so the panel starts where its tween
            // starts: below the screen.
            panel.transform.localPosition = slide.from = new Vector3(0, -800, 0);
            slide.duration = 0.4f;
            slide.enabled = false;
            return slide;
        }

        static T UiShopTab<T>(string name, MShop shop, Transform tabs, string functionName) where T : MShopInterface
        {
            // Each tab is a child of the shop, while its button goes under tabs.
            T tab = Make<T>(name, shop.transform);
            Set(tab, "tweenPosition", UiSlide(tab));
            // Stripping "interface" turns "interfaceHeroes" into "Heroes" and the tab into
            // "TabHeroes"; a name shorter than nine characters makes Substring throw.
            tab.checkBox = UiRadioTab("Tab" + name.Substring("interface".Length), tabs, shop, functionName);
            // Inactive in the scene: showing the shop activates its children, so a tab wakes (and fills
            // its table from the run's offers and boosts) once the scene's managers are awake.
            tab.gameObject.SetActive(false);
            return tab;
        }

        /// <summary>A row prefab (radio in its table, a click folds/unfolds its description) with a buy button.</summary>
        static T UiShopRow<T>(string name) where T : Component
        {
            // A row is built at the top level, not under a table, since callers turn it into a
            // prefab.
            GameObject row = Make(name);
            row.AddComponent<BoxCollider>();
            row.AddComponent<UICheckboxCustom>();
            T script = row.AddComponent<T>();
            TweenScale description = Make<TweenScale>("Description", row.transform);
            // Played backward, then disabled at once, so the description does not animate until a
            // click plays it again.
            description.Play(false);   // folded
            description.enabled = false;
            Set(script, "m_tweenScaleDescription", description);
            // The buy button messages the row's own script, so each row handles its own purchase.
            Set(script, "m_imageButtonBuy", UiImageButton("ButtonBuy", row.transform, script, "onButtonBuyClicked"));
            return script;
        }

        static void BuildShop(MShop shop)
        {
            Transform t = shop.transform;
            // Back messages the shop; the level coins header is built beside the tabs, not among
            // them.
            UiButton("ButtonBack", t, shop, "onBackButtonPressed");
            shop.interfaceLevelCoins = Make<MShopLevelCoins>("interfaceLevelCoins", t);
            Transform tabs = Make("Tabs", t).transform;
            // All three tabs share the Tabs root, so checking one unchecks the others, and each
            // click messages the shop.
            shop.interfaceHeroes = UiShopTab<MShopHeroes>("interfaceHeroes", shop, tabs, "onHeroesClicked");
            shop.interfaceInventory = UiShopTab<MShopInventory>("interfaceInventory", shop, tabs, "onInventoryClicked");
            shop.interfaceCoins = UiShopTab<MShopCoins>("interfaceCoins", shop, tabs, "onCoinsClicked");

            // Heroes: the carousel (previous/next, choose or buy), the description of a hero not owned,
            // and the sub tabs of an owned one (armory: costume rows; skill).
            MShopHeroes heroes = shop.interfaceHeroes;
            MShopHeroesCharacter character = Make<MShopHeroesCharacter>("menuShopHeroesCharacter", heroes.transform);
            heroes.menuShopHeroesCharacter = character;
            Transform c = character.transform;
            Set(character, "m_shopInterfaceHeroes", heroes);
            UiButton("ButtonPrevious", c, character, "onShopPreviousRunnerClicked");
            UiButton("ButtonNext", c, character, "onShopNextRunnerClicked");
            // The doors tween to y -300 with no callback.
            Set(character, "m_tweenPositionRunnerVerticalDoors", UiTween("RunnerVerticalDoors", c, new Vector3(0, -300, 0), null, null));
            // The atlas object is made into a prefab, but the result is not kept; the name
            // background uses the atlas object built here.
            UIAtlas atlas = Make<UIAtlas>("ShopAtlas");
            Host.MakePrefab(atlas.gameObject);
            UISprite nameBackground = Make<UISprite>("NameBackground", c);
            nameBackground.atlas = atlas;
            nameBackground.spriteName = "shop_name_background";
            Set(character, "m_sliceSpriteBackgroundCharacterName", nameBackground);
            // The choose button's label stays (Selected, Locked) when the button itself is hidden.
            GameObject choose = Make("ChooseButton", c);
            // InstantPosition sits on the choose object, which also carries the sprite and the
            // label; the button is its child.
            choose.AddComponent<InstantPosition>();
            Set(character, "m_spriteButtonChooseCharacter", choose.AddComponent<UISprite>());
            Set(character, "m_labelChooseButton", UiLabel("Label", choose.transform, ""));
            Set(character, "m_imageButtonChooseCharacter", UiImageButton("Button", choose.transform, character, "onShopChooseRunnerClicked"));

            MShopHeroesDescription description = Make<MShopHeroesDescription>("m_menuShopHeroesDescription", heroes.transform);
            // The description and the sub tabs both start hidden below at y -800 through UiSlide.
            description.tweenPosition = UiSlide(description);
            Set(heroes, "m_menuShopHeroesDescription", description);
            MShopHeroesSubTabs subTabs = Make<MShopHeroesSubTabs>("m_menuShopHeroesSubTabs", heroes.transform);
            subTabs.tweenPosition = UiSlide(subTabs);
            Set(heroes, "m_menuShopHeroesSubTabs", subTabs);
            // Sub tab buttons get their own root, separate from the shop tabs, so armory and skill
            // form their own radio group.
            Transform subTabButtons = Make("Tabs", subTabs.transform).transform;
            MShopHeroesArmory armory = subTabs.heroesArmory = Make<MShopHeroesArmory>("heroesArmory", subTabs.transform);
            armory.checkBox = UiRadioTab("TabArmory", subTabButtons, subTabs, "onArmoryClicked");
            // Armory starts checked, so it is the selected sub tab before any click.
            armory.checkBox.isChecked = true;
            subTabs.heroesSkill = Make<MShopHeroesSkill>("heroesSkill", subTabs.transform);
            subTabs.heroesSkill.checkBox = UiRadioTab("TabSkill", subTabButtons, subTabs, "onSkillsClicked");
            Set(armory, "m_armoryTable", Make<UITable>("Table", armory.transform));
            // The armory row adds an equip button to the usual buy button and description; the row
            // goes into a prefab for the armory's table.
            MShopArmoryRow armoryRow = UiShopRow<MShopArmoryRow>("ArmoryRow");
            Set(armoryRow, "m_imageButtonEquip", UiImageButton("ButtonEquip", armoryRow.transform, armoryRow, "onButtonEquipClicked"));
            Set(armory, "m_armoryRowPrefab", Host.MakePrefab(armoryRow.gameObject).transform);

            // Inventory: a table of boost rows (four hexagons, one per upgrade level) then item rows.
            MShopInventory inventory = shop.interfaceInventory;
            Set(inventory, "m_inventoryTable", Make<UITable>("Table", inventory.transform));
            MShopBonusRow bonusRow = UiShopRow<MShopBonusRow>("BonusRow");
            UISprite[] hexagons = new UISprite[4];
            // Makes Hexagon1 to Hexagon4 in array order, all with the full hexagon sprite.
            for (int i = 0; i < hexagons.Length; i++) (hexagons[i] = Make<UISprite>("Hexagon" + (i + 1), bonusRow.transform)).spriteName = "shop_hexagon_full";
            Set(bonusRow, "m_spriteHexagonFullArray", hexagons);
            Set(inventory, "m_inventoryBonusPrefab", Host.MakePrefab(bonusRow.gameObject).transform);
            // The plain item row gets no extra parts beyond what UiShopRow builds.
            Set(inventory, "m_inventoryRowPrefab", Host.MakePrefab(UiShopRow<MShopInventoryRow>("InventoryRow").gameObject).transform);

            // Coins: a table of the six coin pack rows, the coin doubler and the free coins panel (fan page,
            // follow; its video row and the tab's restore title and row are destroyed by their Awake); retry.
            UISprite Sprite(string name, Transform parent, string spriteName)
            {
                UISprite sprite = Make<UISprite>(name, parent);
                sprite.spriteName = spriteName;
                return sprite;
            }
            MShopCoins coins = shop.interfaceCoins;
            // The table's transform is kept so rows can be parented under it, and its UITable is
            // taken back for the coins screen.
            Transform coinTable = Make<UITable>("Table", coins.transform).transform;
            Set(coins, "m_coinTable", coinTable.GetComponent<UITable>());
            MShopCoinRow[] coinRows = new MShopCoinRow[6];
            // Six rows named CoinRow1 to CoinRow6 under the table, each with its own buy button
            // messaging that row.
            for (int i = 0; i < coinRows.Length; i++)
            {
                MShopCoinRow row = coinRows[i] = Make<MShopCoinRow>("CoinRow" + (i + 1), coinTable);
                Transform r = row.transform;
                Set(row, "m_labelName", UiLabel("Name", r, ""));
                Set(row, "m_labelPrice", UiLabel("Price", r, ""));
                Set(row, "m_labelDescription", UiLabel("Description", r, ""));
                // Both the pair and impair cartouches are built on every row.
                Set(row, "m_spriteCartouchePair", Sprite("CartouchePair", r, "shop_cartouche_pair"));
                Set(row, "m_spriteCartoucheImpair", Sprite("CartoucheImpair", r, "shop_cartouche_impair"));
                Set(row, "m_spriteIcon", Make<UISprite>("Icon", r));
                Set(row, "m_spriteSpinner", Sprite("Spinner", r, "common_spinner"));
                Set(row, "m_buttonBuy", UiImageButton("ButtonBuy", r, row, "onBuyButtonClicked"));
            }
            Set(coins, "m_coinRowArray", coinRows);
            // The doubler and the free coins panel also sit under the coin table, after the six
            // rows.
            Transform doubler = Make("DoubleCoins", coinTable).transform;
            Set(coins, "m_spriteDoubleCoinsCheck", Sprite("Check", doubler, "shop_check"));
            Set(coins, "m_spriteDoubleCoinsSpinner", Sprite("Spinner", doubler, "common_spinner"));
            Set(coins, "m_labelDoubleCoinsPrice", UiLabel("Price", doubler, ""));
            Set(coins, "m_labelDoubleCoinsDescription", UiLabel("Description", doubler, ""));
            Set(coins, "m_doubleCoinsBuyButton", UiImageButton("ButtonBuy", doubler, coins, "onDoubleCoinsButtonClicked"));
            MShopCoinsFreeCoins freeCoins = Make<MShopCoinsFreeCoins>("FreeCoins", coinTable);
            Set(coins, "m_freeCoins", freeCoins);
            // For "Facebook" the names become m_labelFacebookDescription, m_spriteFacebookCheck
            // and m_labelFacebookFree, with the button sending onVisitFacebookButtonClicked;
            // "Twitter" sends onFollowTwitterButtonClicked.
            foreach (string site in new[] { "Facebook", "Twitter" })
            {
                Transform f = Make(site, freeCoins.transform).transform;
                Set(freeCoins, "m_label" + site + "Description", UiLabel("Description", f, ""));
                Set(freeCoins, "m_sprite" + site + "Check", Sprite("Check", f, "shop_check"));
                // Only the Free label gets a text; the description labels start empty.
                Set(freeCoins, "m_label" + site + "Free", UiLabel("Free", f, "FREE"));
                UiButton("Button", f, freeCoins, site == "Facebook" ? "onVisitFacebookButtonClicked" : "onFollowTwitterButtonClicked");
            }
            Set(freeCoins, "m_flurryVideoRow", Make("FlurryVideoRow", freeCoins.transform).transform);
            // Restore title and row are empty objects under the coins tab, not under the table.
            Set(coins, "m_restoreTitle", Make("RestoreTitle", coins.transform).transform);
            Set(coins, "m_restoreRow", Make("RestoreRow", coins.transform).transform);
            // Retry messages the coins tab itself.
            UiButton("ButtonRetry", coins.transform, coins, "onButtonRetryClicked");
        }
    }
}
