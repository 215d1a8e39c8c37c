/*
 * Drives whole game scenarios headlessly through the shared Host helpers and checks what they
 * leave in the scene. Each test starts from NewRunWithPlayer or Host.Reset, then spawns prefabs at
 * world positions. It moves the clock with Walk, EngineHost.Run or Step, and asserts on
 * components, on props found by position, or on captured printed output. Destroyed objects are
 * checked with Unity's bool conversion of UnityEngine.Object, which is false once the object is
 * gone. The Props and PropAt helpers read whatever GameProps are active in the scene when they are
 * called.
 */
using Assets.Scripts.Other.Scene;
using System.Linq;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Manager;
using Brivenex.AC.Prop;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class WorldTests
    {
        private static GameProp[] Props()
        {
            // Searches the scene at call time, so the result reflects only props that exist after
            // the preceding Run or Step.
            return UnityEngine.Object.FindObjectsOfType<GameProp>();
        }

        private static GameProp PropAt(float x, float y)
        {
            // Single throws if no prop or more than one prop sits at the point, so a test that
            // uses this also asserts exactly one prop there. Vector3 == in Unity is an approximate
            // comparison, and z must be 0.
            return Props().Single(p => p.transform.position == new Vector3(x, y, 0));
        }

        [Fact]
        public void AKeyDoorOpensForAPlayerFacingItWithTheKeyAndGoes()
        {
            var keys = NewRunWithPlayer(pathfinding: true).GetComponent<PlayerKeyEquipBehaviour>();
            var door = Spawn("Prefabs/Props/GoldDoor", 3).GetComponent<DoorController>();
            Spawn("Prefabs/Props/Key", 6);
            var opened = "";
            // Records the animation name with the collider state appended. For example,
            // "Left_Open" with a disabled collider gives "Left_OpenFalse", so one string shows
            // both the opening side and that the door no longer blocks.
            door.OnDoorOpened += (s, e) => opened = door.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).Animation.Name
                + door.GetComponent<BoxCollider>().enabled;
            // This first walk stops before the key at x = 6, so the player reaches the door
            // without a key and it must stay shut.
            Walk("Horizontal", 1, 0.5f);
            Assert.False(door.IsOpen);

            Walk("Horizontal", 1, 0.6f);
            Assert.Equal(1, keys.GoldKey);
            // Walking back toward the door with the key spends it. The count drops from 1 to 0 and
            // the door opens.
            Walk("Horizontal", -1, 0.6f);
            Assert.Equal(0, keys.GoldKey);
            Assert.Equal("Left_OpenFalse", opened);
            // The opened door is removed after a short delay rather than at once.
            EngineHost.Run(0.3f);
            Assert.False(door);
        }

        [Fact]
        public void AKeyDoorStaysShutForAPlayerWalkingAlongIt()
        {
            var keys = NewRunWithPlayer(pathfinding: true).GetComponent<PlayerKeyEquipBehaviour>();
            var door = Spawn("Prefabs/Props/GoldDoor", 0, -4).GetComponent<DoorController>();
            Spawn("Prefabs/Props/Key", 0, -1.5f);
            // The key lies between the player and a door at y = -4. The walk picks up the key, yet
            // the door must not open.
            Walk("Vertical", -1, 0.8f);

            Assert.Equal(1, keys.GoldKey);
            Assert.False(door.IsOpen);
        }

        [Fact]
        public void AnEventDoorOpensWhenItsEnemyDies()
        {
            NewRunWithPlayer(pathfinding: true);
            var room = Spawn("Prefabs/Props/EventDoorRoom");
            var door = room.transform.Find("EventDoor").GetComponent<DoorController>();
            var enemy = room.transform.Find("Enemy").GetComponent<DamageBehaviour>();
            EngineHost.Run(0.1f);
            Assert.False(door.IsOpen);

            // Holds the right stick to the right for 1.2 seconds, which is expected to bring the
            // room's enemy to zero health.
            EngineHost.SetAxis("Right-Horizontal", 1);
            EngineHost.Run(1.2f);
            EngineHost.SetAxis("Right-Horizontal", 0);
            Assert.Equal(0f, enemy.CurrentHealth);
            Assert.True(door.IsOpen);
            EngineHost.Run(0.3f);
            Assert.False(door);
        }

        [Fact]
        public void AGoldChestTakesAKeyAndGivesARankedPropASilverOneGoldOrBombs()
        {
            var player = NewRunWithPlayer(pathfinding: true);
            var gold = Spawn("Prefabs/Props/GoldChest", 3).GetComponent<TreasureBehaviour>();
            Spawn("Prefabs/Props/Key", 6);
            var opened = "";
            gold.OnOpened += (s, e) => opened = gold.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).Animation.Name;
            // The chest at x = 3 stays closed on the way out, and the key at x = 6 is only
            // collected at the end of this walk.
            Walk("Horizontal", 1, 1.2f);
            Assert.False(gold.IsOpened);

            Walk("Horizontal", -1, 1);
            EngineHost.Run(0.6f);
            Assert.Equal("Open", opened);
            Assert.False(gold);
            // The chest's reward appears at the chest's own spot, (3, 0), with a Worth from 1 to
            // 5.
            Assert.InRange(PropAt(3, 0).GetData().Worth, 1, 5);

            // Saves the position before the silver chest is placed 1.6 units below it, so that the
            // drops from this chest can be picked out as the props lying below that height.
            var at = player.transform.position;
            var silver = Spawn("Prefabs/Props/SilverChest", at.x, at.y - 1.6f);
            Walk("Vertical", -1, 0.2f);
            Walk("Vertical", 1, 0.5f);
            EngineHost.Run(0.5f);
            Assert.False(silver);
            // Every prop under the saved height must carry one of these two data names.
            Assert.All(Props().Where(p => p.transform.position.y < at.y), p => Assert.Contains(p.GetData().Name, new[] { "金币", "炸弹" }));
        }

        [Fact]
        public void TheStoreSellsItsStockAtItsWorthTimesFive()
        {
            var equip = NewRunWithPlayer(pathfinding: true).GetComponent<PlayerEquipPropsBehaviour>();
            var store = Spawn("Prefabs/Props/Store", 2).GetComponent<StoreController>();
            EngineHost.Run(0.1f);
            var worth = store.PropsData.Worth;
            // Price is five times Worth, with a floor of 5 when Worth is 0. For example, Worth 3
            // gives a price of 15, which leaves 5 of the 20 coins after the purchase.
            Assert.Equal(worth == 0 ? 5 : worth * 5, store.Price);
            // The stocked prop is kept inactive while it is for sale.
            Assert.False(store.PropsInstance.activeSelf);

            equip.Money = 20;
            Walk("Horizontal", 1, 0.3f);
            Assert.False(store);
            Assert.Equal(20 - store.Price, equip.Money);
        }

        [Fact]
        public void TheStoreKeepsItsPropFromAPlayerWhoCannotPay()
        {
            NewRunWithPlayer(pathfinding: true);
            var store = Spawn("Prefabs/Props/Store", 2).GetComponent<StoreController>();
            // This player has no money set, so touching the store must not buy the prop. The store
            // and its hidden prop both remain.
            Walk("Horizontal", 1, 0.3f);

            Assert.True(store);
            Assert.False(store.PropsInstance.activeSelf);
        }

        [Fact]
        public void SpawnersMakePropsOfTheirPlaceTypeOrRank()
        {
            Host.Reset();
            var room = Spawn("Prefabs/Props/Spawn/TreasureRoom", 20, 20);
            var mask = Spawn("Prefabs/Props/Spawn/AnyMask", 22, 20);
            Spawn("Prefabs/Props/Spawn/AllProps");
            // One step is enough for each spawner to replace itself with its props.
            EngineHost.Step();

            Assert.InRange(PropAt(20, 20).GetData().Worth, 1, 3);
            Assert.Equal((int)GamePropsType.Mask, PropAt(22, 20).GetData().Type);
            // Counts every prop in the scene, including the two checked above.
            Assert.Equal(6, Props().Length);
            // Both spawners must be destroyed. With Unity's bool conversion, this expression is
            // false only if both are gone.
            Assert.False(room || mask);
        }

        [Fact]
        public void ABombBreaksABarrelAndKillsEnemiesThatDropTheirProps()
        {
            Host.Reset();
            Spawn("Prefabs/Props/Drops/BossPropsTarget", 1.5f);
            Spawn("Prefabs/Props/Drops/FinalKeyTarget", -1.5f);
            Spawn("Prefabs/Props/Drops/CoinsTarget", 0, 1.5f);
            var barrel = Spawn("Prefabs/Props/Drops/KeyBarrel", 0, -1.5f);
            // Sets the drop chance to 100, so the barrel's basic drop is certain and the key
            // assertion is repeatable.
            barrel.GetComponent<RandomBasicDropBehaviour>().BasicPropProbability = 100;
            QuickBomb();
            EngineHost.Step();
            var sprite = barrel.GetComponentInChildren<SpriteRenderer>();
            // One step after the bomb is placed, the barrel's sprite already shows a changed look
            // with sorting order 5.
            Assert.Equal(5, sprite.sortingOrder);
            Assert.NotNull(sprite.sprite);
            EngineHost.Run(1.9f);
            Assert.False(barrel);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<KeyPropsBehaviour>());

            EngineHost.Run(2.4f);
            // Once the extra 2.4 seconds have passed, no leftover object whose name starts with
            // this prefix may remain.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name.StartsWith("StaticDestroy_Residue"));
            Assert.Equal("1266", PropAt(0, -3).GetData().Name);
            Assert.NotNull(PropAt(0, 3));
            Assert.InRange(Props().Count(p => p.GetData().Name == "金币"), 3, 4);
        }

        [Fact]
        public void ABossUnlocksItsPropAndTheLockFileKeepsIt()
        {
            Host.Reset();
            Spawn("Prefabs/Enemy/Asmodeus", 1);
            QuickBomb();
            // Captures everything printed while the bomb goes off and the boss dies.
            var printed = Printed(() => EngineHost.Run(1.7f));

            Assert.Contains("MessageBox: 1092 unlocked", printed);
            Assert.Contains("unlock achievement BC_ACH_D_0", printed);
            // Checks through a newly built PropsLockManager rather than through one that took part
            // in the unlock.
            Assert.False(new PropsLockManager().IsProplocked("1092"));
        }

        [Fact]
        public void ARankedPropLeavesThePoolUnlessItRepeats()
        {
            Host.Reset();
            var manager = GamePropsManager.Instance;
            // Loads the first level before ranking a prop.
            SceneManager.Instance.LoadFirstLevel();
            var prop = manager.GamePropsRank(PropsMakePlaceType.PropsRoom);

            Assert.InRange(prop.Worth, 1, 3);
            Assert.True(prop.Generated);
            // A generated prop is still in the unlocked list exactly when its Repeat flag is set.
            Assert.Equal(prop.Repeat, manager.GetAllUnlockedGamePropsDatas().Contains(prop));
        }

        [Fact]
        public void AchievementsAreUnlockedForTheNextBossAndTheStageClear()
        {
            Host.Reset();
            GameInfo.Instance.DefeatBishop();
            Spawn("Prefabs/Ach");
            Spawn("Prefabs/AchStageClear");
            var printed = Printed(EngineHost.Step);

            // Which achievement is expected depends on bDefeatProphet once DefeatBishop has run.
            Assert.Contains(GameInfo.Instance.bDefeatProphet ? "BC_ACH_B_129" : "BC_ACH_X_128", printed);
            Assert.Contains("unlock achievement BC_ACH_TLOB_102", printed);
        }
    }
}
