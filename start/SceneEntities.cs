// Scene 1, the run's entities: pools and their prefabs (coins, obstacles, guards, boost boxes, shield tokens), entity groups.
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>A pooled prefab named after its pool: its script T, a sprite and a hit zone, round or square.</summary>
        static T EntPrefab<T>(string name, float size, bool round = true) where T : Component
        {
            GameObject go = Make(name);
            T script = go.AddComponent<T>();
            exSprite sprite = go.AddComponent<exSprite>();
            sprite.width = sprite.height = size;
            go.AddComponent<Renderer>();
            if (round) go.AddComponent<CircleShape>().radius = size / 2;
            else { RectangleShape box = go.AddComponent<RectangleShape>(); box.halfWidth = size / 2; box.halfHeight = size / 2; }
            go.AddComponent<HitZone>();
            return script;
        }

        static ObjectPool EntPool(Component prefab, int size)
        {
            ObjectPool pool = new ObjectPool { Prefab = Host.MakePrefab(prefab.gameObject).transform };
            Set(pool, "initialSize", size);
            return pool;
        }

        /// <summary>
        /// An entity group: its pool objects laid out from the origin (x ahead, y above the floor), written into
        /// serializedString by the game's own writer; the group itself keeps only that string.
        /// </summary>
        static EntityGroupParameters EntGroup(string name, float width, string poolType, params Vector2[] positions)
        {
            GameObject go = Make(name);
            EntityGroupParameters group = go.AddComponent<EntityGroupParameters>();
            foreach (Vector2 p in positions)
            {
                PoolObjectScript item = Make<PoolObjectScript>(poolType, go.transform);
                item.transform.position = new Vector3(p.x, p.y, 0);
            }
            group.serializeDirect();
            while (go.transform.childCount > 0) Object.DestroyImmediate(go.transform.GetChild(0).gameObject);
            group.groupWidth = width;
            group.isRepeatable = true;
            return Host.MakePrefab(go).GetComponent<EntityGroupParameters>();
        }

        /// <summary>An entity manager with one band (every distance) drawing from the given groups.</summary>
        static EntityManager EntManager(string name, Transform parent, params EntityGroupParameters[] groups)
        {
            EntityManager manager = Make<EntityManager>(name, parent);
            EntityGap gap = manager.gameObject.AddComponent<EntityGap>();
            gap.gapDistance = 1000000f;
            gap.appearanceProbabilityArray = new float[] { 100 };
            gap.entityGroupArray = new[] { new EntityGap.EntityGroupParametersArray { entityGroupParametersArray = groups } };
            return manager;
        }

        static void BuildEntities()
        {
            // The pools and their prefabs.
            CoinScript coin = EntPrefab<CoinScript>("Coin", 40);
            exSpriteAnimation spin = coin.gameObject.AddComponent<exSpriteAnimation>();
            spin.animations.Add(new exSpriteAnimClip { name = "coin_rotation_animation", loop = true });
            spin.defaultAnimation = "coin_rotation_animation";
            ObstacleScript obstacle = EntPrefab<ObstacleScript>("SpikeBall", 60);
            // Its near-miss zone, wider and taller than the ball: the runner passing through it unhurt dodged closely.
            GameObject nearMiss = Make("NearMiss", obstacle.transform);
            RectangleShape zone = nearMiss.AddComponent<RectangleShape>();
            zone.halfWidth = 60;
            zone.halfHeight = 90;
            nearMiss.AddComponent<HitZone>();
            nearMiss.AddComponent<NearMissCollisionDetector>().enemyType = obstacle.enemyType;
            GuardEntity guard = EntPrefab<GuardEntity>("Guard", 80, false);
            guard.gameObject.AddComponent<PoolObjectScript>();
            GameObject guardBonus = Make("GuardBonusAnim", guard.transform);
            guardBonus.transform.localPosition = new Vector3(0, 60, -1);
            guardBonus.AddComponent<exSprite>();
            guardBonus.AddComponent<Renderer>();
            guardBonus.AddComponent<GuardBonusAnim>();
            BoostScript boostBox = EntPrefab<BoostScript>("BoostBox", 60);
            Set(boostBox, "_minHeight", 60f);
            Set(boostBox, "_maxHeight", 60f);
            Set(boostBox, "_motionPeriod", 2f);
            Set(boostBox, "_motionAmplitude", 10f);
            ShieldTokenScript shield = EntPrefab<ShieldTokenScript>("ShieldToken", 50);
            PoolObjectScript hint = Make<PoolObjectScript>("QuestHintBrushPast");
            hint.gameObject.AddComponent<QuestHintBrushPast>();

            var poolList = new List<ObjectPool> { EntPool(coin, 40), EntPool(obstacle, 6), EntPool(guard, 4),
                EntPool(boostBox, 2), EntPool(shield, 3), EntPool(hint, 2) };
            DragonFireballScript fireball = EntPrefab<DragonFireballScript>("DragonFireball", 60);
            fireball.gameObject.AddComponent<PoolObjectScript>();
            Set(fireball, "_particleEmitter", fireball.gameObject.AddComponent<ParticleEmitter>());
            // It flies by its own body, with no gravity; its circle moves with it.
            fireball.gameObject.AddComponent<Rigidbody>().useGravity = false;
            fireball.GetComponent<CircleShape>().isDynamic = true;
            poolList.Add(EntPool(fireball, 3));
            Make<PoolManager>("PoolManager").m_poolableArray = poolList.ToArray();

            // The shield token's pop-up waits on the runner.
            Make<PizzaShieldBonusAnim>("PizzaShieldBonusAnim", Host.Find("Runner").transform);

            // The entity groups (their root at the origin; the floor is at y 0, a running runner's centre at 50).
            EntityGroupParameters coins = EntGroup("Coins", 300, "Coin", new Vector2(0, 50), new Vector2(50, 50), new Vector2(100, 50),
                new Vector2(150, 50), new Vector2(200, 50), new Vector2(250, 50));
            EntityGroupParameters spikes = EntGroup("SpikeBall", 100, "SpikeBall", new Vector2(0, 40));
            EntityGroupParameters guards = EntGroup("Guard", 100, "Guard", new Vector2(0, 50));
            EntityGroupParameters boosts = EntGroup("BoostBox", 100, "BoostBox", new Vector2(0, 0));
            EntityGroupParameters shields = EntGroup("ShieldToken", 100, "ShieldToken", new Vector2(0, 50));

            // The managers the heroes' interval systems pick from, shared by the three heroes.
            Transform managers = Make("EntityManagers").transform;
            EntityManager coinManager = EntManager("Coins", managers, coins);
            EntityManager[] picked = { coinManager, EntManager("Obstacles", managers, spikes),
                EntManager("Guards", managers, guards), EntManager("Shields", managers, shields) };
            EntityManager boostManager = EntManager("Boosts", managers, boosts);
            foreach (Transform hero in Host.Find("EntityIntervalSystems").transform)
            {
                EntityIntervalSystem system = hero.GetComponent<EntityIntervalSystem>();
                system.entityManagerArray = picked;
                Set(system, "_bonusCoinsManager", coinManager);
                Set(system, "_normalCoinsManager", coinManager);
                Set(system, "_boostManager", boostManager);
                EntityManagerGap odds = hero.gameObject.AddComponent<EntityManagerGap>();
                odds.gapDistance = 1000000f;
                odds.appearanceProbabilityArray = new float[] { 40, 30, 20, 10 };
            }
        }
    }
}
