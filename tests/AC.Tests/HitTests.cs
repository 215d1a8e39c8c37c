/*
 * Collects every foe prefab shipped with the tests and checks that the player's shots can injure
 * each one. Each prefab file is parsed as JSON, and the component type names of the prefab and all
 * its children are gathered recursively. A prefab becomes a theory case when one of those names
 * resolves to a DamageBehaviour subtype other than PlayerDamageBehaviour, and it is neither tagged
 * Player nor listed in NotByShots. Each case starts a fresh run with pathfinding and spawns the
 * foe 4 units to the player's right. The player is then steered into line with a hittable part and
 * fires along that line every frame until a player-made injury is seen or 12 simulated seconds
 * pass.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brivenex.AC.Controller;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class HitTests
    {
        /// <summary>
        /// This is the same Resources folder that Host passes to EngineHost.Reset, so the paths
        /// built here load through Resources.Load.
        /// </summary>
        private static readonly string Prefabs = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Prefabs");

        // Black is hurt by its own swords only.
        private static readonly string[] NotByShots = { "Prefabs/Boss/Black" };

        /// <summary>
        /// Walks the tree depth-first, yielding the node's own component types before those of its
        /// children, and treats missing arrays as empty.
        /// </summary>
        private static IEnumerable<string> Types(JToken node)
        {
            foreach (var component in node["components"] ?? new JArray())
            {
                yield return (string)component["type"];
            }
            foreach (var child in (node["children"] ?? new JArray()).SelectMany(Types))
            {
                yield return child;
            }
        }

        // Every prefab with a DamageBehaviour that is the player's foe.
        public static IEnumerable<object[]> Foes()
        {
            // Sorting keeps the order of theory cases stable from run to run.
            foreach (var file in Directory.EnumerateFiles(Prefabs, "*.prefab", SearchOption.AllDirectories).OrderBy(f => f))
            {
                // Builds the Resources.Load path, so a file at Prefabs/Boss/Black.prefab becomes
                // "Prefabs/Boss/Black", which matches the NotByShots entry; backslashes from
                // Windows paths are turned into slashes.
                var path = "Prefabs/" + Path.ChangeExtension(Path.GetRelativePath(Prefabs, file), null).Replace('\\', '/');
                var prefab = JObject.Parse(File.ReadAllText(file));
                // A missing type name is passed as an empty string; any name not found in the
                // game's assembly yields null, which the check below skips.
                var types = Types(prefab).Select(t => typeof(DamageBehaviour).Assembly.GetType(t ?? ""));
                if ((string)prefab["tag"] != "Player" && !NotByShots.Contains(path)
                    && types.Any(t => t != null && typeof(DamageBehaviour).IsAssignableFrom(t) && t != typeof(PlayerDamageBehaviour)))
                {
                    yield return new object[] { path };
                }
            }
        }

        // The player walks into line with the foe's first part that can be hit, and fires along that line.
        [Theory]
        [MemberData(nameof(Foes))]
        public void ThePlayersShotsHurtIt(string path)
        {
            var player = NewRunWithPlayer(0, 0, true);
            // Only for the Leviathan, its five points (Point0 to Point4) are spawned before the
            // boss itself.
            for (var i = 0; path == "Prefabs/Boss/Leviathan" && i < 5; i++)
            {
                Spawn("Prefabs/Boss/Leviathan/Point" + i);
            }
            var foe = Spawn(path, 4);
            EngineHost.Step();
            var all = foe.GetComponentsInChildren<DamageBehaviour>();
            var hurt = false;
            foreach (var damage in all)
            {
                // The flag only ever goes from false to true, so a later injury from something
                // other than the player cannot clear it.
                damage.OnInjuried += (o, e) => hurt |= e.Data.DamageMaker is PlayerController;
            }
            // Only parts with a Collider are aimed at.
            var parts = all.Where(p => p.GetComponent<Collider>()).ToArray();
            for (var t = 0f; t < 12 && !hurt; t += EngineHost.FrameTime)
            {
                // Destroyed parts drop out through Unity's bool conversion, and parts with enabled
                // colliders sort first because false orders before true.
                var part = parts.Where(p => p).OrderBy(p => !p.GetComponent<Collider>().enabled).First();
                var line = part.transform.position - player.transform.position - new Vector3(0, 0.7f, 0);
                // When the horizontal gap is larger, the player lines up vertically and shoots
                // sideways; otherwise the roles of the two axes swap.
                var across = Mathf.Abs(line.x) >= Mathf.Abs(line.y);
                // Within 3 units on an axis the player backs off along it; for example, line.x = 2
                // gives away.x = -1.
                var away = new Vector3(Mathf.Abs(line.x) < 3 ? -Mathf.Sign(line.x) : 0, Mathf.Abs(line.y) < 3 ? -Mathf.Sign(line.y) : 0, 0);
                // Alignment input is the gap times 4, clamped to ±1, so it eases off inside 0.25
                // units. For line (5, 0.1): across is true, Horizontal is 0, Vertical is 0.4 and
                // Right-Horizontal is 1.
                EngineHost.SetAxis("Horizontal", across ? away.x : Mathf.Clamp(line.x * 4, -1, 1));
                EngineHost.SetAxis("Vertical", across ? Mathf.Clamp(line.y * 4, -1, 1) : away.y);
                EngineHost.SetAxis("Right-Horizontal", across ? Mathf.Sign(line.x) : 0);
                EngineHost.SetAxis("Right-Vertical", across ? 0 : Mathf.Sign(line.y));
                EngineHost.Step();
            }
            Assert.True(hurt, path);
        }
    }
}
