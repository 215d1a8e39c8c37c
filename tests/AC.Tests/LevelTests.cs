/*
 * Tests level flow: gates, the hall's portals, boss warnings and boss portals, the endings, music,
 * and camera behaviour. Almost every test starts a fresh run on the first level through Host,
 * spawns the prefabs a scene would hold, then drives the player or SceneManager and advances
 * simulated time with EngineHost.Run. Results are read from Application.loadedLevelName, from
 * SceneManager's group record and boss level, and from the state of objects. KillBossBeside is the
 * shared setup for the tests whose portal or credits depend on a boss dying.
 */
using System;
using System.IO;
using System.Linq;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Audio;
using Brivenex.AC.Behaviour.Gate;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class LevelTests
    {
        // The boss stand-in dies beside what waits for its death (a portal opens once it is gone and the enemies are cleared).
        private static GameObject KillBossBeside(string path)
        {
            // The boss sits to the right, while the waiting object sits 3 units above the player
            // at the origin, so a walk of Vertical +1 reaches it.
            var boss = Spawn("Prefabs/BossStandIn", 4, 0.5f);
            var waiting = Spawn(path, 0, 3);
            EngineHost.Run(0.1f);
            // The 100-point hit ignores defense; the 2.5 s that follow give the death and whatever
            // waits on it time to play out.
            DamageData.ApplyDamage(boss, null, 100, new DamageTypeIgnoreDefense());
            EngineHost.Run(2.5f);
            return waiting;
        }

        [Fact]
        public void PortalGatesLeadToTheNextLevelAndBack()
        {
            var player = NewRunWithPlayer();
            // The gate stands 2 units to the right, so a 1 s walk right reaches it.
            Spawn("Prefabs/NextGate", 2);
            Walk("Horizontal", 1, 1);
            Assert.NotEqual("0_First", Application.loadedLevelName);
            Assert.True(Timer.Instance.IsPausing);

            var gate = Spawn("Prefabs/PreviewGate", -5);
            EngineHost.Run(0.1f);
            // On arrival the player is placed 1.6 to 2 units right of the gate at x = -5, with the
            // gate's collider off.
            Assert.InRange(player.transform.position.x, -3.4f, -3);
            Assert.False(Timer.Instance.IsPausing);
            Assert.False(gate.GetComponent<BoxCollider>().enabled);
            // The player steps away first and only then walks back into the gate, which takes them
            // to 0_First.
            Walk("Horizontal", 1, 0.6f);
            Walk("Horizontal", -1, 1.5f);

            Assert.Equal("0_First", Application.loadedLevelName);
        }

        [Fact]
        public void TheHallsPortalsChooseTheNextGroup()
        {
            var player = NewRunWithPlayer();
            SceneManager.Instance.LoadLevel("Hall");
            EngineHost.Run(0.1f);
            // The player is moved off the origin so the assert below shows that spawning the Hall
            // puts them back at zero.
            player.transform.position = new Vector3(3, -2, 0);
            Spawn("Prefabs/Hall");
            EngineHost.Run(0.1f);
            Assert.Equal(Vector3.zero, player.transform.position);
            Assert.False(Find("BishopPortal").GetComponent<BishopHallPortalBehaviour>().IsEnabled);

            Walk("Vertical", 1, 1);

            Assert.Equal("2_First", Application.loadedLevelName);
            // Group 0 is the first level; the portal walked into added group 2 and loaded 2_First.
            Assert.Equal(new[] { 0, 2 }, SceneManager.Instance.PlayedGroup);
        }

        [Fact]
        public void OnlyTheBishopsHallPortalStaysOpenOnceFourGroupsArePlayed()
        {
            NewRunWithPlayer();
            // Together with group 0 this records four played groups before the hall is entered.
            foreach (var group in new[] { 1, 2, 3 })
            {
                SceneManager.Instance.LoadNextGroup(group);
                EngineHost.Run(0.1f);
            }
            SceneManager.Instance.LoadLevel("Hall");
            EngineHost.Run(0.1f);
            Spawn("Prefabs/Hall");
            EngineHost.Run(0.1f);

            Assert.True(Find("BishopPortal").GetComponent<BishopHallPortalBehaviour>().IsEnabled);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<HallPortalTransferBehaviour>());
        }

        [Fact]
        public void ABossLevelIsWarnedOfAndItsPortalLeadsToTheHall()
        {
            NewRunWithPlayer();
            // Choosing group 2 makes CurrentGroupBossLevel name that group's boss, which later
            // checks compare against.
            SceneManager.Instance.LoadNextGroup(2);
            EngineHost.Run(0.1f);
            SceneManager.Instance.LoadLevel("BossWarning");
            EngineHost.Run(0.1f);
            Spawn("Prefabs/BossWarningGate");
            EngineHost.Run(0.1f);
            Assert.Equal("BossUIWarningLoading", Application.loadedLevelName);
            var warning = Spawn("Prefabs/BossWarningUI");
            EngineHost.Run(0.1f);
            // The warning's skin name must equal the boss level's name.
            Assert.Equal(SceneManager.Instance.CurrentGroupBossLevel, warning.GetComponent<SkeletonAnimation>().skeleton.Skin.Name);
            EngineHost.Run(1);
            Assert.False(warning.activeSelf);

            // Leaving the warning screen loads the boss level itself.
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.1f);
            Assert.Equal(SceneManager.Instance.CurrentGroupBossLevel, Application.loadedLevelName);
            Spawn("Prefabs/ArrivalGate", -1.6f);
            var portal = KillBossBeside("Prefabs/BossPortal");
            Assert.True(portal.activeSelf);
            Walk("Vertical", 1, 1);

            Assert.Equal("Hall", Application.loadedLevelName);
            // Killing the boss unlocks its entry, "Age", in group 2's boss list.
            Assert.True(BossLockManager.Instance.GroupBossList[2].Single(b => b.Name == "Age").IsUnLock);
        }

        [Fact]
        public void TheBishopsPortalEndsTheRunWithoutTheProphet()
        {
            var player = NewRunWithPlayer();
            Assert.False(GameInfo.Instance.IsProphetUnlocked());
            KillBossBeside("Prefabs/BishopPortal");
            Walk("Vertical", 1, 1);

            Assert.Equal("EndingCG", Application.loadedLevelName);
            // The player object is destroyed by the ending, which Unity's bool conversion reports
            // as false.
            Assert.False(player);
            Assert.Equal(new[] { 0 }, SceneManager.Instance.PlayedGroup);
        }

        [Fact]
        public void TheCreditsFollowTheLastBossDeath()
        {
            NewRunWithPlayer();
            KillBossBeside("Prefabs/PlayCredit");
            // The level is still unchanged after KillBossBeside's 2.5 s; the credits come only
            // after 3 s more.
            Assert.Equal("0_First", Application.loadedLevelName);
            EngineHost.Run(3);

            Assert.Equal("Credit", Application.loadedLevelName);
        }

        [Fact]
        public void TheStoresMusicGivesWayToTheAreasAndTheGamePlaysItsSounds()
        {
            var player = NewRunWithPlayer();
            var music = Spawn("Prefabs/StoreMusic").GetComponent<SwitchPlaylistBehaviour>();
            Spawn("Prefabs/SoundPlayer");
            EngineHost.Run(0.1f);
            // The store music records the area's playlist to return to.
            Assert.Equal("Garden", music.RollbackPlaylist);
            Assert.Equal("Halfairy_Resurrection", Find("AudioSound:Halfairy_Resurrection").GetComponent<AudioSource>().clip.name);

            // Console output is captured around the level change; the finally block restores
            // stdout even if a step throws.
            var output = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(output);
            try
            {
                SceneManager.Instance.LoadNextLevel();
                EngineHost.Run(0.1f);
                // Spending 5 soul should play MpLow on the player's own AudioSource.
                player.GetComponent<DrainSoulBehaviour>().UsedSoul(5);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains("MasterAudio: playlist Garden", output.ToString());
            Assert.Equal("MpLow", player.GetComponent<AudioSource>().clip.name);
        }

        [Fact]
        public void TheCameraFollowsThePlayerWithinTheLevelsEdges()
        {
            var player = NewRunWithPlayer();
            var camera = Find("MainCamera(Clone)");
            Spawn("Prefabs/Edge");
            Spawn("Prefabs/ResetPlayerPosition");
            EngineHost.Run(0.1f);
            // Edge and ResetPlayerPosition together put the player at (2, -3), with the camera on
            // the same x and y at z = -10.
            Assert.Equal(new Vector3(2, -3, 0), player.transform.position);
            Assert.Equal(new Vector3(2, -3, -10), camera.transform.position);

            // Vertical is held through the whole rightward walk, so the player moves up and right
            // together.
            EngineHost.SetAxis("Vertical", 1);
            Walk("Horizontal", 1, 2);
            EngineHost.SetAxis("Vertical", 0);
            // After 2 s the camera has followed right but stays at or below x = 9.25.
            Assert.InRange(camera.transform.position.x, 5, 9.25f);
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.1f);

            Assert.Equal(new Vector3(9.25f, 6.75f, -10), camera.transform.position);
        }

        [Fact]
        public void TheCameraShakesEveryFiveSeconds()
        {
            // Only a reset is done: no level or player is loaded, just the camera.
            Host.Reset();
            var camera = Spawn("Prefabs/ShakeCamera").GetComponent<Camera>();
            // The camera shakes at about 5 s (visible as a nonzero rect.x), settles by 6.2 s and
            // shakes again by 10.2 s.
            EngineHost.Run(5.2f);
            Assert.NotEqual(0, camera.rect.x);
            EngineHost.Run(1);
            Assert.Equal(0, camera.rect.x);
            EngineHost.Run(4);

            Assert.NotEqual(0, camera.rect.x);
        }
    }
}
