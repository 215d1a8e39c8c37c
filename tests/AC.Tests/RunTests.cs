/*
 * Tests of a whole run. NewRun resets through Host.Reset, keeps the data directory it returns and
 * loads the first level through SceneManager. The tests then move between levels, spawn
 * SceneInitial to save and restore scene objects, and continue from the autosave. Continuing
 * depends on EngineHost.Reset being given that same directory, so the saved files outlive the
 * reset. Other tests check the camera follow, the game timer and the console logger.
 */
using System;
using System.IO;
using System.Linq;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Manager;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class RunTests
    {
        private static string NewRun()
        {
            // The directory is returned so a test can reset later and continue from what was saved
            // into it.
            var data = Host.Reset();
            SceneManager.Instance.LoadFirstLevel();
            return data;
        }

        [Fact]
        public void ANewRunBuildsItsLevelsAndLoadsTheFirst()
        {
            NewRun();
            var loaded = 0;
            var firstLoaded = 0;
            SceneManager.Instance.OnSceneLevelLoaded += (o, e) => loaded++;
            SceneManager.Instance.OnSceneLevelFirstLoaded += (o, e) => firstLoaded++;
            EngineHost.Run(0.5f);

            Assert.Equal("0_First", Application.loadedLevelName);
            Assert.Equal(1, loaded);
            Assert.Equal(1, firstLoaded);
            var groups = SceneManager.Instance.GetAllGroupDic();
            // There are five groups, keyed 0 to 4. The next line also expects key 0 to come first
            // in the dictionary's own order.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, groups.Keys.OrderBy(g => g));
            Assert.Equal(0, groups.Keys.First());
            var names = groups[1].Select(s => s.SceneName).ToList();
            Assert.Equal("1_First", names[0]);
            Assert.Contains("Store", names);
            // Items 5 and 6 of group 1's list are the two boss-warning scenes, in that order.
            Assert.Equal(new[] { "BossWarning", "BossUIWarningLoading" }, names.Skip(5).Take(2));
        }

        [Fact]
        public void SceneInitialisationRestoresTheSavedObjectsAndAutosaves()
        {
            var data = NewRun();
            EngineHost.Run(0.1f);
            Spawn("Prefabs/SceneInitial");
            Spawn("Prefabs/Props/Key", 3);
            EngineHost.Run(0.5f);
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.5f);
            // The key spawned at x 3 belongs to the first level and is gone after moving on.
            Assert.Null(Find("Key(Clone)"));

            SceneManager.Instance.LoadPreviousLevel();
            EngineHost.Run(0.1f);
            Spawn("Prefabs/SceneInitial");
            EngineHost.Run(0.5f);

            // Coming back and running SceneInitial again puts the saved key back at x 3.
            Assert.Equal(new Vector3(3, 0, 0), Find("Key(Clone)").transform.position);
            Assert.True(File.Exists(Path.Combine(data, "AutoSerialize.json")));
            EngineHost.Run(1.5f);
            // SceneInitial removes itself within two seconds of being spawned.
            Assert.Null(Find("SceneInitial(Clone)"));
        }

        [Fact]
        public void ContinueResumesTheSavedRunAtItsGroupAndLevel()
        {
            var data = NewRun();
            EngineHost.Run(0.5f);
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.5f);
            var level = Application.loadedLevelName;
            Spawn("Prefabs/SceneInitial");
            EngineHost.Run(0.5f);

            // Resetting the engine with the same data directory keeps the autosave.
            // InitialFromAutoSerialize then restores group 0 and the level reached by
            // LoadNextLevel.
            EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), data);
            SceneManager.Instance.InitialFromAutoSerialize();
            EngineHost.Run(0.5f);

            Assert.Equal(0, SceneManager.Instance.CurrentGroup);
            Assert.Equal(level, Application.loadedLevelName);
            Assert.NotEqual("0_First", level);
        }

        [Fact]
        public void ContinueGivesThePlayerBackItsSavedState()
        {
            var data = NewRun();
            EngineHost.Run(0.1f);
            Spawn("Prefabs/MainCamera");
            Spawn("Prefabs/Player").GetComponent<PlayerEquipPropsBehaviour>().Money = 7;
            EngineHost.Run(0.1f);
            Spawn("Prefabs/SceneInitial");
            EngineHost.Run(0.5f);

            var player = ContinueWithPlayer(data);

            // The money set before the save comes back as 7 on the continued player.
            Assert.Equal(7, player.GetComponent<PlayerEquipPropsBehaviour>().Money);
        }

        [Fact]
        public void AContinuedRunLeavesTheSavedLevelsOfItsGroupBehindInTheNext()
        {
            var data = NewRun();
            EngineHost.Run(0.1f);
            Spawn("Prefabs/MainCamera");
            Spawn("Prefabs/Player");
            Spawn("Prefabs/SceneInitial");
            EngineHost.Run(0.5f);
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.1f);
            Spawn("Prefabs/SceneInitial");
            EngineHost.Run(0.5f);

            ContinueWithPlayer(data);
            // After continuing, the saved scene data still lists 0_First from the group being
            // played.
            Assert.Contains(SceneManager.Instance.GetAutoSerializeSceneData(), d => d.SceneName == "0_First");
            SceneManager.Instance.LoadLevel("Hall");
            EngineHost.Run(0.1f);
            Spawn("Prefabs/Hall");
            EngineHost.Run(0.1f);
            // Walking up out of the Hall for a second moves the run into the next group. That
            // leaves two played groups and clears the saved scenes of the old group.
            Walk("Vertical", 1, 1);

            Assert.Equal(2, SceneManager.Instance.PlayedGroup.Count);
            Assert.Empty(SceneManager.Instance.GetAutoSerializeSceneData());
        }

        [Fact]
        public void ThePlayerKeepsTheCameraAndCountsItsTime()
        {
            NewRun();
            EngineHost.Run(0.1f);
            var camera = Spawn("Prefabs/MainCamera");
            var player = Spawn("Prefabs/Player");
            var gameTime = GameInfo.Instance.fOneGameTime;
            EngineHost.Run(1);

            Assert.Same(player.transform, camera.GetComponent<CameraFollowBehaviour>().Target);
            // One second of run time adds about a second to fOneGameTime.
            Assert.InRange(GameInfo.Instance.fOneGameTime - gameTime, 0.9f, 1.1f);
            Assert.NotNull(Find("AsyLoad"));
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.5f);
            // Unity objects convert to false once destroyed, so these asserts show that the player
            // and the camera survive the level change.
            Assert.True(player);
            Assert.True(camera);
        }

        [Fact]
        public void TheGameLogsThroughTheConsoleAppender()
        {
            Host.Reset();
            var output = new StringWriter();
            var stdout = Console.Out;
            // The logger's console output goes to Console.Out, which is captured here and put back
            // in the finally block.
            Console.SetOut(output);
            try
            {
                LoggerManager.Instance.GetLog(typeof(RunTests)).Warn("the log works");
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains("the log works", output.ToString());
        }
    }
}
