/*
 * Both tests steer the player by setting input axes on EngineHost and running simulated seconds,
 * then read what the engine shows. The first test checks several things in turn: the skeleton's
 * animation name for each pairing of move and aim, the ripple clones that steps leave, the scarf
 * trail's texture, the look when hidden, and a tint. The second redirects Console output and looks
 * for a line for each sound event.
 */
using System;
using System.IO;
using System.Linq;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class PlayerLookTests
    {
        [Fact]
        public void ThePlayerAnimatesByDirectionStepsRipplesAndWindsItsScarf()
        {
            var player = NewRunWithPlayer();
            Spawn("Prefabs/PlayerStepEffect");
            var spine = player.GetComponentInChildren<SkeletonAnimation>();
            // Axes set here stay set after the call returns, so each call starts from the
            // direction and aim left by the call before it.
            Func<float, float, float, string> play = (axis, aim, seconds) =>
            {
                EngineHost.SetAxis("Horizontal", axis);
                EngineHost.SetAxis("Right-Horizontal", aim);
                EngineHost.Run(seconds);
                return spine.AnimationName;
            };

            Assert.Equal("Idle", play(0, 0, 0.3f));
            Assert.Equal("Right_Walk", play(1, 0, 1));
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Water_Ripple(Clone)"));
            // Walking left while aiming right names the animation after the aim side, and Back or
            // Front tells whether the walk runs against the aim or with it.
            Assert.Equal("Right_Walk_Back_Attack", play(-1, 1, 0.3f));
            Assert.Equal("Left_Walk_Front_Attack", play(-1, -1, 0.3f));
            Assert.Equal("Left_Idle_Attack", play(0, -1, 0.3f));
            var scarf = player.GetComponentInChildren<TrailRenderer>();
            Assert.Equal("Wind_1", scarf.material.mainTexture.name);
            player.GetComponent<PlayerController>().IsVisible = false;
            // One Step is enough for the hidden state to swap the skin to Box and switch the trail
            // off.
            EngineHost.Step();
            Assert.Equal("Box", spine.skeleton.Skin.Name);
            Assert.False(scarf.enabled);

            player.AddComponent<PlayerColorChangeBehaviour>();
            EngineHost.Run(0.1f);
            Assert.True(spine.skeleton.r < 1 && spine.skeleton.g < 1 && spine.skeleton.b < 1);
        }

        [Fact]
        public void ThePlayerSendsItsSoundEventsToMasterAudio()
        {
            var output = new StringWriter();
            var stdout = Console.Out;
            // Sound events are written to standard output, so they are captured here. The finally
            // block puts the old writer back even when a step throws.
            Console.SetOut(output);
            try
            {
                var player = NewRunWithPlayer();
                // The key is spawned at x 3, so the one-second walk to the right passes over it.
                Spawn("Prefabs/Props/Key", 3);
                EngineHost.SetAxis("Horizontal", 1);
                EngineHost.Run(1);
                EngineHost.SetAxis("Horizontal", 0);
                EngineHost.SetAxis("Right-Vertical", -1);
                EngineHost.Run(0.1f);
                EngineHost.SetAxis("Right-Vertical", 0);
                // A call with a null source and 3 damage is enough to raise the player's hit
                // sound.
                DamageData.ApplyDamage(player, null, 3, new DamageTypeBase());
                EngineHost.Run(0.1f);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            foreach (var sound in new[] { "GardenWalkStep", "PickupKey", "NormalAttack", "Hit" })
            {
                Assert.Contains("custom event Player" + sound + " on Player(Clone)", output.ToString());
            }
        }
    }
}
