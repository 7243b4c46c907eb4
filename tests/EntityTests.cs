/*
 * Runs the game through the Launch host and checks the pooled entities. Gameplay tests start a run
 * with Play, put a named entity in with AtRunner, step frames, then check the run context's
 * counters, the runner state, whether the entity went inactive, and the statistics strings
 * recorded in m_events. The last two tests skip the scene: they build a PoolManager by hand with
 * Pools and Prefab. One checks that the pool never hands out an object already in use, and the
 * other that an entity group's serialized spawn data comes back intact.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using brasatia.model;
using brasatia.statistics.core;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The pooled entities: spawned ahead, collected, killing and killed; the pool's hand-outs and the spawn data.</summary>
    public class EntityTests : Launch
    {
        /// <summary>
        /// Filled only by the hook that Play adds, as "type:parameter:amount" strings such as
        /// "COIN:COIN_ENTITY:1".
        /// </summary>
        readonly List<string> m_events = new List<string>();

        /// <summary>Launches with the saved hero, plays from home and runs until the runner passes the start gate.</summary>
        void Play(HeroType hero = HeroType.WIZARD)
        {
            // Written before Start so that the launched game finds this hero in the saved
            // preference.
            PlayerPrefsStore.SetInt("PREF_CHARACTER_SELECTED", (int)hero);
            Start();
            Host.RunSeconds(5);
            global::Start.Program.Send("MHome", "onPressToPlayClicked", null);
            UntilRunning();
            // Subscribed only once the run is going, so events from the launch and the home menu
            // are not recorded.
            StatisticsEventHookBehaviour.Instance.onStatisticsEvent += (type, parameter, amount) => m_events.Add(type + ":" + parameter + ":" + amount);
        }

        [Fact]
        public void EntityGroupsSpawnAScreensWidthAheadOfTheRunner()
        {
            Play();
            // The debug switch keeps the runner alive through whatever comes first.
            SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isRunnerInvincible = true;
            var seen = new HashSet<PoolObjectScript>();
            var ahead = new List<float>();
            // Capped at 360 frames, and stops early if the runner leaves Play; the invincibility
            // switch keeps it in Play.
            for (int i = 0; i < 360 && RunnerStateManager.CurrentState == RunnerStates.Play; i++)
            {
                Host.Frame();
                // The HashSet keeps only each object's first sighting, so the offset is taken
                // where it appeared rather than where it drifted to later.
                foreach (PoolObjectScript p in Object.FindObjectsOfType(typeof(PoolObjectScript)))
                    if (seen.Add(p)) ahead.Add(p.transform.position.x - GameManager.Runner.position.x);
            }
            Assert.NotEmpty(ahead);
            // The nearest first sighting must be at least 95% of the virtual screen width ahead; a
            // 1024-wide screen gives 972.8 px.
            Assert.InRange(ahead.Min(), UIManager.VirtualScreenSize.x * 0.95f, float.MaxValue);
        }

        [Fact]
        public void CoinIsCollectedAndCounted()
        {
            Play();
            int before = MGame.runContext.CoinsCollected;
            Transform coin = AtRunner("Coin");
            // A single frame is enough for the collision to be handled.
            Host.Frame();
            Assert.Contains("COIN:COIN_ENTITY:1", m_events);
            // The counter rises by exactly one coin.
            Assert.Equal(before + 1, MGame.runContext.CoinsCollected);
            Assert.False(coin.gameObject.activeSelf);
        }

        [Fact]
        public void TheMagnetPullsACoinIn()
        {
            Play();
            SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.activateBoostEffect(new CoinMagnetEffect(200, 100));
            // One frame lets the magnet effect take hold before the baseline count is read.
            Host.Frame();
            int before = MGame.runContext.CoinsCollected;
            // Out of the runner's way: only the magnet brings it in (with any other coin in reach).
            Transform coin = AtRunner("Coin", 180, 100);
            Host.RunSeconds(0.5f);
            Assert.False(coin.gameObject.activeSelf);
            // The check is greater-than rather than plus one, because any other coin in reach is
            // pulled in as well.
            Assert.True(MGame.runContext.CoinsCollected > before);
        }

        [Fact]
        public void ShieldTokenIsCounted()
        {
            Play();
            AtRunner("ShieldToken");
            Host.Frame();
            // Expects exactly one token, so the run must start with none collected.
            Assert.Equal(1, MGame.runContext.ShieldsCollected);
        }

        [Fact]
        public void ObstacleKillsTheRunner()
        {
            Play();
            AtRunner("SpikeBall");
            Host.Frame();
            Assert.Same(RunnerStates.Dead, RunnerStateManager.CurrentState);
        }

        [Fact]
        public void DashKillsAGuardForCoins()
        {
            Play(HeroType.KNIGHT);
            // Jump, let go in the air, press again near the top: the dash.
            Host.Tap(new Vector2(240, 400));
            Host.RunSeconds(0.5f);
            Host.Press(new Vector2(240, 400));
            // The press is held down for this frame, which gives the dash its window before the
            // guard is placed.
            Host.Frame();
            int before = MGame.runContext.CoinsCollected;
            Transform guard = AtRunner("Guard");
            Host.Frame();
            Assert.Equal(1, MGame.runContext.KillCount);
            // The guard kill pays 10 coins, and the runner stays in Play.
            Assert.Equal(before + 10, MGame.runContext.CoinsCollected);
            Assert.False(guard.gameObject.activeSelf);
            Assert.Same(RunnerStates.Play, RunnerStateManager.CurrentState);
        }

        [Fact]
        public void GuardKillsARunnerThatIsNotDashing()
        {
            Play();
            AtRunner("Guard");
            Host.Frame();
            Assert.Same(RunnerStates.Dead, RunnerStateManager.CurrentState);
            // A guard that kills the runner does not count toward KillCount.
            Assert.Equal(0, MGame.runContext.KillCount);
        }

        /// <summary>
        /// Gives a bare object a PoolObjectScript and turns it into a prefab; its name is the key
        /// that getInstance and PoolType use in these tests.
        /// </summary>
        static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<PoolObjectScript>();
            return Host.MakePrefab(go);
        }

        /// <summary>A PoolManager with one pool per prefab, as the scene holds it after its first frame.</summary>
        static PoolManager Pools(int size, params GameObject[] prefabs)
        {
            // The object stays inactive while the PoolManager is added and configured, so the
            // component only wakes once its pool array is filled in.
            GameObject go = new GameObject("PoolManager");
            go.SetActive(false);
            PoolManager pools = go.AddComponent<PoolManager>();
            pools.m_poolableArray = new ObjectPool[prefabs.Length];
            for (int i = 0; i < prefabs.Length; i++)
            {
                pools.m_poolableArray[i] = new ObjectPool();
                pools.m_poolableArray[i].Prefab = prefabs[i].transform;
                // The private initialSize field is set by reflection; each pool starts with this
                // many instances.
                Set(pools.m_poolableArray[i], "initialSize", size);
            }
            go.SetActive(true);
            // Makes every instance free, so the tests begin with nothing handed out.
            pools.desactivateEveryPoolObjects();
            return pools;
        }

        [Fact]
        public void PoolNeverHandsOutAnObjectInUse()
        {
            PoolManager pools = Pools(3, Prefab("Coin"));
            GameManager.Runner = new GameObject("Runner").transform;
            // With the runner at x=3000, the coins placed at 4000 to 4200 are all ahead of it.
            GameManager.Runner.position = new Vector3(3000, 0, 0);
            UIManager.VirtualScreenSize = new Vector2(1024, 768);
            var inUse = new HashSet<Transform>();
            for (int i = 0; i < 3; i++) { Transform t = pools.getInstance("Coin"); t.position = new Vector3(4000 + i * 100, 0, 0); inUse.Add(t); }
            // The first one is collected (released by its own script), then the pool drops what fell behind the
            // runner, and later a fever start returns everything but the hints.
            Transform collected = pools.transform.Find("Coin001");
            // Frees the first instance the way its own script would on collection.
            pools.desactivate("Coin", collected.GetComponent<PoolObjectScript>());
            inUse.Remove(collected);
            pools.Update();
            for (int round = 0; round < 2; round++)
            {
                Transform t = pools.getInstance("Coin");
                // Each hand-out must be an object that is not still in use.
                Assert.DoesNotContain(t, inUse);
                inUse.Add(t);
                t.position = new Vector3(4500 + round * 100, 0, 0);
                pools.Update();
            }
            // Returns everything except the pool named FlyingScore.
            pools.clearObjectsExcept("FlyingScore");
            inUse.Clear();
            // Moving the runner to 9000 puts every earlier position behind it before Update runs.
            GameManager.Runner.position = new Vector3(9000, 0, 0);
            pools.Update();
            // Five distinct instances from a pool of initial size 3; a repeated instance would
            // make Add return false.
            for (int i = 0; i < 5; i++) Assert.True(inUse.Add(pools.getInstance("Coin")));
        }

        [Fact]
        public void SpawnDataComesBackAsTheGameWroteIt()
        {
            GameObject witchPrefab = new GameObject("Witch");
            witchPrefab.AddComponent<PoolObjectScript>();
            witchPrefab.AddComponent<WitchScript>();
            witchPrefab.AddComponent<DonjonWitch>();
            witchPrefab.AddComponent<ObstacleMovingVerticalScript>();
            // Size 1 per pool. The witch prefab carries all three parameter components.
            PoolManager pools = Pools(1, Prefab("Coin"), Host.MakePrefab(witchPrefab));

            // The group as the editor lays it out: two coins and a witch under its root at the origin.
            GameObject group = new GameObject("Group");
            EntityGroupParameters parameters = group.AddComponent<EntityGroupParameters>();
            for (int i = 0; i < 2; i++)
            {
                Transform coin = pools.getInstance("Coin");
                coin.parent = group.transform;
                // The coins sit at (0,50) and (100,50) under the group root at the origin.
                coin.position = new Vector3(100 * i, 50, 0);
            }
            Transform witch = pools.getInstance("Witch");
            witch.parent = group.transform;
            witch.position = new Vector3(300, 200, 0);
            WitchScript witchScript = witch.GetComponent<WitchScript>();
            // Each field gets a distinct number, so a value that lands in the wrong field after
            // the round trip shows up.
            witchScript.m_Up = 1; witchScript.m_Left = 2; witchScript.m_WarningDuration = 3; witchScript.m_DownDuration = 4;
            witchScript.m_RelativeUpPosition = 5; witchScript.m_DistanceForBroom = 6; witchScript.m_maxMoveSpeed = 7;
            DonjonWitch donjonWitch = witch.GetComponent<DonjonWitch>();
            donjonWitch.followingSpeed = 11; donjonWitch.speed = 12; donjonWitch.alertApparitionFactor = 13; donjonWitch.warningApparitionFactor = 14;
            ObstacleMovingVerticalScript moving = witch.GetComponent<ObstacleMovingVerticalScript>();
            moving.delay = 21; moving.duration = 22; moving.deltaMoveY = 23;
            // Records the group's children as spawn data.
            parameters.serializeDirect();
            // Everything goes back to the pools, so Spawn has to take fresh instances rather than
            // reuse the editor ones.
            pools.desactivateEveryPoolObjects();

            // Spawned from the pools 1000 px further on, as the interval system places a group.
            SpawnDataReader reader = parameters.getSerializedPoolObjectIterator();
            var spawned = new List<Transform>();
            while (reader.HasMoreEntries()) spawned.Add(reader.Spawn(new Vector3(1000, 0, 0)));

            // Spawn order follows the order the children were laid out in.
            Assert.Equal(new[] { "Coin", "Coin", "Witch" }, spawned.ConvertAll(t => t.GetComponent<PoolObjectScript>().PoolType));
            Assert.Equal(new Vector3(1300, 200, 0), spawned[2].position);
            WitchScript w = spawned[2].GetComponent<WitchScript>();
            Assert.Equal(new float[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { w.m_Up, w.m_Left, w.m_WarningDuration, w.m_DownDuration, w.m_RelativeUpPosition, w.m_DistanceForBroom, w.m_maxMoveSpeed });
            DonjonWitch d = spawned[2].GetComponent<DonjonWitch>();
            Assert.Equal(new float[] { 11, 12, 13, 14 }, new[] { d.followingSpeed, d.speed, d.alertApparitionFactor, d.warningApparitionFactor });
            ObstacleMovingVerticalScript m = spawned[2].GetComponent<ObstacleMovingVerticalScript>();
            Assert.Equal(new float[] { 21, 22, 23 }, new[] { m.delay, m.duration, m.deltaMoveY });
        }
    }
}
