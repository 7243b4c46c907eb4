// Scene 1, the run's entities: pools and their prefabs (coins, obstacles, guards, boost boxes, shield tokens), entity groups.
// The game's types are named as text: the entities join the scene once their code is in the build.
using System;
using System.Reflection;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static readonly Assembly s_EntGame = typeof(AppInit).Assembly;

        static Component EntAdd(GameObject go, string type)
        {
            return go.AddComponent(s_EntGame.GetType(type));
        }

        /// <summary>Sets a serialized field, as the inspector does.</summary>
        static void EntSet(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        static Array EntArray(string type, params object[] items)
        {
            Array array = Array.CreateInstance(s_EntGame.GetType(type), items.Length);
            for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
            return array;
        }

        /// <summary>A pooled prefab named after its pool: its script, a sprite and a hit zone of the given shape.</summary>
        static GameObject EntPrefab(string name, string script, string shape, float size)
        {
            GameObject go = Make(name);
            EntAdd(go, script);
            exSprite sprite = go.AddComponent<exSprite>();
            sprite.width = sprite.height = size;
            go.AddComponent<Renderer>();
            if (shape == "CircleShape") EntSet(EntAdd(go, shape), "radius", size / 2);
            else { Component box = EntAdd(go, shape); EntSet(box, "halfWidth", size / 2); EntSet(box, "halfHeight", size / 2); }
            EntAdd(go, "HitZone");
            return go;
        }

        static object EntPool(GameObject prefab, int size)
        {
            object pool = Activator.CreateInstance(s_EntGame.GetType("ObjectPool"));
            EntSet(pool, "Prefab", Host.MakePrefab(prefab).transform);
            EntSet(pool, "initialSize", size);
            return pool;
        }

        /// <summary>
        /// An entity group: its pool objects laid out from the origin (x ahead, y above the floor), written into
        /// serializedString by the game's own writer; the group itself keeps only that string.
        /// </summary>
        static Component EntGroup(string name, float width, string poolType, params Vector2[] positions)
        {
            GameObject go = Make(name);
            Component group = EntAdd(go, "EntityGroupParameters");
            foreach (Vector2 p in positions)
            {
                GameObject item = Make(poolType, go.transform);
                item.AddComponent<PoolObjectScript>();
                item.transform.position = new Vector3(p.x, p.y, 0);
            }
            group.GetType().GetMethod("serializeDirect").Invoke(group, null);
            while (go.transform.childCount > 0) UnityEngine.Object.DestroyImmediate(go.transform.GetChild(0).gameObject);
            EntSet(group, "groupWidth", width);
            EntSet(group, "isRepeatable", true);
            return Host.MakePrefab(go).GetComponent(group.GetType());
        }

        /// <summary>An entity manager with one band (every distance) drawing from the given groups.</summary>
        static Component EntManager(string name, Transform parent, params Component[] groups)
        {
            GameObject go = Make(name, parent);
            Component manager = EntAdd(go, "EntityManager");
            Component gap = EntAdd(go, "EntityGap");
            EntSet(gap, "gapDistance", 1000000f);
            EntSet(gap, "appearanceProbabilityArray", new float[] { 100 });
            object choice = Activator.CreateInstance(s_EntGame.GetType("EntityGap+EntityGroupParametersArray"));
            EntSet(choice, "entityGroupParametersArray", EntArray("EntityGroupParameters", groups));
            EntSet(gap, "entityGroupArray", EntArray("EntityGap+EntityGroupParametersArray", choice));
            return manager;
        }

        static void BuildEntities()
        {
            foreach (string type in new[] { "PoolManager", "EntityManager", "CoinScript", "ObstacleScript", "GuardEntity", "ShieldTokenScript", "BoostScript", "QuestHintBrushPast" })
                if (s_EntGame.GetType(type) == null) return;
            GameObject intervals = Host.Find("EntityIntervalSystems");
            if (intervals == null) return;

            // The pools and their prefabs.
            GameObject coin = EntPrefab("Coin", "CoinScript", "CircleShape", 40);
            exSpriteAnimation spin = coin.AddComponent<exSpriteAnimation>();
            spin.animations.Add(new exSpriteAnimClip { name = "coin_rotation_animation", loop = true });
            spin.defaultAnimation = "coin_rotation_animation";
            GameObject obstacle = EntPrefab("SpikeBall", "ObstacleScript", "CircleShape", 60);
            GameObject guard = EntPrefab("Guard", "GuardEntity", "RectangleShape", 80);
            guard.AddComponent<PoolObjectScript>();
            GameObject guardBonus = Make("GuardBonusAnim", guard.transform);
            guardBonus.transform.localPosition = new Vector3(0, 60, -1);
            guardBonus.AddComponent<exSprite>();
            guardBonus.AddComponent<Renderer>();
            EntAdd(guardBonus, "GuardBonusAnim");
            GameObject boostBox = EntPrefab("BoostBox", "BoostScript", "CircleShape", 60);
            Component box = boostBox.GetComponent(s_EntGame.GetType("BoostScript"));
            EntSet(box, "_minHeight", 60f);
            EntSet(box, "_maxHeight", 60f);
            EntSet(box, "_motionPeriod", 2f);
            EntSet(box, "_motionAmplitude", 10f);
            GameObject shield = EntPrefab("ShieldToken", "ShieldTokenScript", "CircleShape", 50);
            GameObject hint = Make("QuestHintBrushPast");
            hint.AddComponent<PoolObjectScript>();
            EntAdd(hint, "QuestHintBrushPast");

            var poolList = new System.Collections.Generic.List<object> { EntPool(coin, 40), EntPool(obstacle, 6), EntPool(guard, 4),
                EntPool(boostBox, 2), EntPool(shield, 3), EntPool(hint, 2) };
            if (s_EntGame.GetType("DragonFireballScript") != null)
            {
                GameObject fireball = EntPrefab("DragonFireball", "DragonFireballScript", "CircleShape", 60);
                fireball.AddComponent<PoolObjectScript>();
                EntSet(fireball.GetComponent(s_EntGame.GetType("DragonFireballScript")), "_particleEmitter", fireball.AddComponent<ParticleEmitter>());
                poolList.Add(EntPool(fireball, 3));
            }
            Component pools = EntAdd(Make("PoolManager"), "PoolManager");
            EntSet(pools, "m_poolableArray", EntArray("ObjectPool", poolList.ToArray()));

            // The shield token's pop-up waits on the runner.
            GameObject runner = Host.Find("Runner");
            if (runner != null) EntAdd(Make("PizzaShieldBonusAnim", runner.transform), "PizzaShieldBonusAnim");

            // The entity groups (their root at the origin; the floor is at y 0, a running runner's centre at 50).
            Component coins = EntGroup("Coins", 300, "Coin", new Vector2(0, 50), new Vector2(50, 50), new Vector2(100, 50),
                new Vector2(150, 50), new Vector2(200, 50), new Vector2(250, 50));
            Component spikes = EntGroup("SpikeBall", 100, "SpikeBall", new Vector2(0, 40));
            Component guards = EntGroup("Guard", 100, "Guard", new Vector2(0, 50));
            Component boosts = EntGroup("BoostBox", 100, "BoostBox", new Vector2(0, 0));
            Component shields = EntGroup("ShieldToken", 100, "ShieldToken", new Vector2(0, 50));

            // The managers the heroes' interval systems pick from, shared by the three heroes.
            GameObject managers = Make("EntityManagers");
            Component coinManager = EntManager("Coins", managers.transform, coins);
            Array picked = EntArray("EntityManager", coinManager, EntManager("Obstacles", managers.transform, spikes),
                EntManager("Guards", managers.transform, guards), EntManager("Shields", managers.transform, shields));
            Component boostManager = EntManager("Boosts", managers.transform, boosts);
            foreach (Transform hero in intervals.transform)
            {
                Component system = hero.GetComponent(s_EntGame.GetType("EntityIntervalSystem"));
                EntSet(system, "entityManagerArray", picked);
                EntSet(system, "_bonusCoinsManager", coinManager);
                EntSet(system, "_normalCoinsManager", coinManager);
                EntSet(system, "_boostManager", boostManager);
                Component odds = EntAdd(hero.gameObject, "EntityManagerGap");
                EntSet(odds, "gapDistance", 1000000f);
                EntSet(odds, "appearanceProbabilityArray", new float[] { 40, 30, 20, 10 });
            }
        }
    }
}
