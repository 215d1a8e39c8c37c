/*
 * Tests of picking up and using props. The player, made by NewRunWithPlayer, either walks right
 * over props spawned at chosen x positions or presses the action buttons. The tests then read
 * counts, bags, health, soul and key totals from the player's behaviours. Walk holds the stick
 * right for the given time, then leaves it at rest for a tenth of a second before the asserts read
 * state.
 */
using System.Linq;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Manager.Other;
using Brivenex.AC.Prop;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class PropTests
    {
        private static void Walk(float seconds)
        {
            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.Run(seconds);
            EngineHost.SetAxis("Horizontal", 0);
            EngineHost.Run(0.1f);
        }

        [Fact]
        public void ThePlayerTakesEachKindOfPropAndDropsTheOldActiveOne()
        {
            var player = NewRunWithPlayer();
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            var names = new[] { "Babel_Tour_Keychain", "Avalong", "TigerMachine", "Legacy", "Gold", "Bomb", "Servant" };
            for (var i = 0; i < names.Length; i++)
            {
                // Props sit at x 2, 4, and so on up to 14, two units apart, so the three-second
                // walk passes all seven.
                Spawn("Prefabs/Props/Any/" + names[i], 2 + 2 * i);
            }
            var picked = 0;
            equip.OnGamePropsPicked += (s, e) => picked++;
            Walk(3);

            Assert.Equal(7, picked);
            // Only two of the seven props end up in the passive bag.
            Assert.Equal(new[] { "1118", "1000" }, equip.PassiveItemsBag.propList.Select(p => p.Name));
            Assert.True(DoublePropsManager.Instance.IsDoubleKey);
            Assert.Equal(8f, player.GetComponent<PlayerDamageBehaviour>().MaxHealth);
            // The active slot holds the prop named 1116. The Avalong it displaced is still in the
            // scene and already initialised.
            Assert.Equal("1116", equip.CurrentActiveProps.Name);
            Assert.True(Find("Avalong(Clone)").GetComponent<GameProp>().IsInit);
            Assert.Equal(1, equip.Money);
            Assert.Equal(1, equip.Bomb);
            Assert.NotNull(Find("LeviathansEye(Clone)"));
        }

        [Fact]
        public void TheActivePropCostsMpAndDoesItsEffect()
        {
            var player = NewRunWithPlayer();
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            var soul = player.GetComponent<DrainSoulBehaviour>();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            Spawn("Prefabs/Props/Any/Avalong");
            var used = 0;
            equip.OnActiveGamePropsUsed += (s, e) => used++;
            EngineHost.Run(0.2f);
            // Health is lowered first so that a heal from the prop can be seen.
            damage.CurrentHealth = 2;

            // With no soul, the press does nothing and health stays at 2.
            Press("UseActive");
            Assert.Equal(2f, damage.CurrentHealth);
            soul.CurrentSoul = 7;
            Press("UseActive");
            // With 7 soul the use goes through. Health goes from 2 to 6 and soul from 7 to 2, a
            // cost of 5, and only this use raises the event.
            Assert.Equal(6f, damage.CurrentHealth);
            Assert.Equal(2f, soul.CurrentSoul);
            Assert.Equal(1, used);
        }

        [Fact]
        public void TheSlotMachineCannotBeUsedWithoutMoney()
        {
            var player = NewRunWithPlayer();
            var soul = player.GetComponent<DrainSoulBehaviour>();
            soul.CurrentSoul = 10;
            Spawn("Prefabs/Props/Any/TigerMachine");
            EngineHost.Run(0.2f);

            // With no money picked up, the press leaves the 10 soul untouched.
            Press("UseActive");
            Assert.Equal(10f, soul.CurrentSoul);
        }

        [Fact]
        public void AThrownBombCountsDownAndExplodes()
        {
            var player = NewRunWithPlayer();
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            Spawn("Prefabs/Props/Any/Bomb");
            var dummy = Spawn("Prefabs/Hazards/Dummy", 1);
            EngineHost.Run(0.2f);
            Assert.Equal(1, equip.Bomb);

            Press("Bomb");
            // The second press comes when no bombs are left, and the count does not go below 0.
            Press("Bomb");
            Assert.Equal(0, equip.Bomb);
            Assert.NotNull(Find("Bomb(Clone)"));
            // The bomb still exists after 5.4 seconds and is gone by 5.6. It explodes between
            // those times and hurts the dummy at x 1.
            EngineHost.Run(5.4f);
            Assert.NotNull(Find("Bomb(Clone)"));
            EngineHost.Run(0.2f);
            Assert.Null(Find("Bomb(Clone)"));
            Assert.True(dummy.GetComponent<DamageBehaviour>().CurrentHealth < 20);
        }

        [Fact]
        public void AMaskIsUsedOncePerCooldownAndSwappedForAnother()
        {
            var player = NewRunWithPlayer();
            var masks = player.GetComponent<PlayerMaskEquipBehaviour>();
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            Spawn("Prefabs/Props/Any/NengLeMask");
            Spawn("Prefabs/Props/Any/Mask_of_Lich_King", 3);
            EngineHost.Run(0.2f);
            // Health is set to 1 before each use so that the mask's heal to 6 shows.
            damage.CurrentHealth = 1;

            Press("UseMask");
            Assert.Equal(6f, damage.CurrentHealth);
            damage.CurrentHealth = 1;
            // A second use within the cooldown leaves health at 1.
            Press("UseMask");
            Assert.Equal(1f, damage.CurrentHealth);

            // Walking for 0.4 seconds reaches the Lich King mask at x 3, which takes the place of
            // the first mask.
            Walk(0.4f);
            Assert.Equal("1122", masks.CurrentMask.Name);
            Press("UseMask");
            Assert.True(equip.IsDoubleEffect);
            // The double effect from the 1122 mask ends within three seconds.
            EngineHost.Run(3);
            Assert.False(equip.IsDoubleEffect);
            Walk(0.3f);
            // The swapped-out mask is left in the scene as a clone.
            Assert.NotNull(Find("NengLeMask(Clone)"));
        }

        [Fact]
        public void SoulsAreDrainedOnceTheyHaveAppearedAndMpRunsShort()
        {
            var player = NewRunWithPlayer();
            var soul = player.GetComponent<DrainSoulBehaviour>();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            damage.CurrentHealth = 2;
            DoublePropsManager.Instance.IsBlueSoul = true;
            Spawn("Prefabs/Props/Soul");
            Spawn("Prefabs/Props/Heart");
            // The blue-soul flag makes a new soul drop as the DOUBLE_MP kind. After half a second
            // it has not been drained yet.
            EngineHost.Run(0.5f);
            Assert.Equal(SoulType.DOUBLE_MP, Find("Soul(Clone)").GetComponent<SoulController>().Type);
            Assert.Equal(0f, soul.CurrentSoul);

            EngineHost.Run(1);
            // A second later the soul has added 10, and health has gone from 2 to 6 with the heart
            // spawned beside it.
            Assert.Equal(10f, soul.CurrentSoul);
            Assert.Equal(6f, damage.CurrentHealth);
            // Spending 10 empties the soul, so asking for 5 right after fails.
            Assert.True(soul.UsedSoul(10));
            Assert.False(soul.UsedSoul(5));
        }

        [Fact]
        public void KeysCountAndComeDoubledAfterTheKeychain()
        {
            var player = NewRunWithPlayer();
            var keys = player.GetComponent<PlayerKeyEquipBehaviour>();
            Spawn("Prefabs/Props/Key", 2);
            Spawn("Prefabs/Props/SilverKey", 4);
            Spawn("Prefabs/Props/Any/Babel_Tour_Keychain", 6);
            // The gold key is at x 2, the silver key at 4 and the keychain at 6. Walking for 1.2
            // seconds takes all three, and each key so far counts once.
            Walk(1.2f);
            Assert.Equal(1, keys.GoldKey);
            Assert.Equal(1, keys.SilverKey);

            Spawn("Prefabs/Props/Key", 9);
            Walk(0.4f);
            // The gold key at x 9, taken after the keychain, adds 2 and takes the count from 1 to
            // 3.
            Assert.Equal(3, keys.GoldKey);
        }

        [Fact]
        public void APropNotMadeByTheFactoryCannotBePickedUp()
        {
            var player = NewRunWithPlayer();
            // The copy under Props/NewProp is not taken: the active slot stays empty and the
            // object stays in the scene.
            Spawn("Prefabs/Props/NewProp/Avalong");
            EngineHost.Run(0.2f);

            Assert.Null(player.GetComponent<PlayerEquipPropsBehaviour>().CurrentActiveProps);
            Assert.NotNull(Find("Avalong(Clone)"));
        }
    }
}
