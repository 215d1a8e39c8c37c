using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.RangeCombat;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brivenex.AC.Tests
{
    public static class Host
    {
        public static string Reset()
        {
            // one folder for the whole run, emptied each time: the game keeps paths under Application.dataPath in statics
            var data = Path.Combine(Path.GetTempPath(), "AC_Tests", Environment.ProcessId.ToString());
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            // the player's statistics and the props' data are process-wide singletons in the game: each test starts anew
            typeof(GameInfo).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), data);
            typeof(GamePropsManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Activator.CreateInstance(typeof(GamePropsManager), true));
            return data;
        }

        // The helpers the tests share: a loaded first level, prefabs, the player's input, and what the game printed.

        public static GameObject Spawn(string path, float x = 0, float y = 0)
        {
            return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path), new Vector3(x, y, 0), Quaternion.identity);
        }

        // A bomb that goes off sooner and wider than the prefab's: 1 s, then 0.5 s, over 3 units.
        public static GameObject QuickBomb()
        {
            var bomb = Spawn("Prefabs/Hazards/Bomb").GetComponent<BombPropsBehaviour>();
            bomb.CountDown = 1;
            bomb.DelayGenerateTime = 0.5f;
            bomb.ExplosionRange = 3;
            return bomb.gameObject;
        }

        public static GameObject Find(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] All(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name + "(Clone)").ToArray();
        }

        // A new run on the first level: the camera and the player at (x, y); with pathfinding, the A* grid before them.
        public static GameObject NewRunWithPlayer(float x = 0, float y = 0, bool pathfinding = false)
        {
            Reset();
            SceneManager.Instance.LoadFirstLevel();
            EngineHost.Run(0.1f);
            if (pathfinding)
            {
                Spawn("Prefabs/AstarPath");
            }
            Spawn("Prefabs/MainCamera");
            return Spawn("Prefabs/Player", x, y);
        }

        // The run saved in data continued: its level, the camera, the player and the scene's start.
        public static GameObject ContinueWithPlayer(string data)
        {
            EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), data);
            SceneManager.Instance.InitialFromAutoSerialize();
            EngineHost.Run(0.1f);
            Spawn("Prefabs/MainCamera");
            var player = Spawn("Prefabs/Player");
            Spawn("Prefabs/SceneInitial");
            EngineHost.Run(0.5f);
            return player;
        }

        public static void Press(string button)
        {
            EngineHost.SetButton(button, true);
            EngineHost.Step();
            EngineHost.SetButton(button, false);
            EngineHost.Step();
        }

        public static void Walk(string axis, float value, float seconds)
        {
            EngineHost.SetAxis(axis, value);
            EngineHost.Run(seconds);
            EngineHost.SetAxis(axis, 0);
        }

        // The player, who stands by a boss, runs away; where the boss stands once its AI is back in Idle.
        public static Vector3 HomeOnceThePlayerRunsAway(GameObject boss, string aiName)
        {
            var ai = boss.GetComponents<MonoBehaviour>().Single(c => c.GetType().Name == aiName);
            EngineHost.Run(1);
            Walk("Vertical", -1, 4);
            for (var i = 0; i < 1800 && ai.GetType().GetField("State").GetValue(ai).ToString() != "Idle"; i++)
            {
                EngineHost.Step();
            }
            return boss.transform.position;
        }

        public static float Health(GameObject go)
        {
            return go.GetComponent<DamageBehaviour>().CurrentHealth;
        }

        public static void Hurt(GameObject go, float attack)
        {
            DamageData.ApplyDamage(go, null, attack, new DamageTypeIgnoreDefense());
        }

        public static string Anim(GameObject go)
        {
            return go.GetComponentInChildren<SkeletonAnimation>().AnimationName;
        }

        public static void Near(float x, float y, GameObject go, float within = 1)
        {
            Assert.True(Vector3.Distance(new Vector3(x, y, 0), go.transform.position) < within, go.name + " at " + go.transform.position);
        }

        public static PlayerRangeCombatService Combat(PlayerController player)
        {
            return (PlayerRangeCombatService)player.ServiceLocator.GetInstance<IRangeCombatService>();
        }

        public static int KillCount(string name)
        {
            return (int?)JObject.Parse(JsonHelper.Serialize(GameInfo.Instance))["d"]["_counts"][name] ?? 0;
        }

        public static string Printed(Action action)
        {
            var stdout = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(stdout);
            }
            return output.ToString();
        }
    }
}
