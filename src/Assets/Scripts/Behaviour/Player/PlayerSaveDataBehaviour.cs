/*
 * Takes a string snapshot of the player's health, soul, money, gold and silver keys and bombs,
 * then writes it back to the same components after a delay. RefushCurentData must run before
 * SetCurentData, since the restore reads the keys that SaveCurentData puts into _data.
 */
using Brivenex.AC;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Manager;
using System.Collections.Generic;
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation;
using UnityEngine;
using Brivenex.AC.Helper;
using Brivenex.AC.Behaviour.Player;

namespace Assets.Scripts.Behaviour.Player
{
    public class PlayerSaveDataBehaviour : MonoBehaviour
    {
        private PlayerController _playerController;
        private DamageBehaviour _damageBehaviour;
        private DrainSoulBehaviour _soulBehaviour;
        private PlayerEquipPropsBehaviour _equipPropsBehaviour;
        private PlayerKeyEquipBehaviour _keyBehaviour;

        public Dictionary<string, string> _data;

        /// <summary>
        /// Caches the components from the first PlayerController found in the scene; every later
        /// call relies on them.
        /// </summary>
        public void Start()
        {
            _playerController = FindObjectOfType<PlayerController>();
            _damageBehaviour = _playerController.GetComponent<DamageBehaviour>();
            _soulBehaviour = _playerController.GetComponent<DrainSoulBehaviour>();
            _equipPropsBehaviour = _playerController.GetComponent<PlayerEquipPropsBehaviour>();
            _keyBehaviour = _playerController.GetComponent<PlayerKeyEquipBehaviour>();
        }

        public void RefushCurentData()
        {
            SaveCurentData(_damageBehaviour.CurrentHealth, _soulBehaviour.CurrentSoul, _equipPropsBehaviour.Money, _keyBehaviour.GoldKey, _keyBehaviour.SilverKey, _equipPropsBehaviour.Bomb);
        }

        public void SetCurentData(int time)
        {
            BrivenexCoroutine.StartIE(SetCurentData(time, _damageBehaviour, _soulBehaviour, _equipPropsBehaviour, _keyBehaviour));
        }

        /// <summary>
        /// 默认存储血量、魔法、金钱、钥匙、炸弹 其他需要自己添加
        /// </summary>
        /// <returns></returns>
        public void SaveCurentData(float hp, float mp, int money, int yellowKeyValue, int blueKeyValue, int bomboValue)
        {
            // Each save builds a fresh dictionary, so Add meets no duplicate keys and a new
            // snapshot replaces the old one.
            _data = new Dictionary<string, string>();
            _data.Add("HP", hp.ToString());
            _data.Add("MP", mp.ToString());
            _data.Add("Money", money.ToString());
            // The yellow entry holds the gold count and the blue entry the silver count, as
            // RefushCurentData passes them.
            _data.Add("YellowKeyValue", yellowKeyValue.ToString());
            _data.Add("BlueKeyValue", blueKeyValue.ToString());
            _data.Add("BomboValue", bomboValue.ToString());
        }

        /// <summary>
        /// Values are read from _data only when the wait ends, so a refresh during the wait changes
        /// what is restored. Key counts go through the setters and stay capped at 99.
        /// </summary>
        public System.Collections.IEnumerator SetCurentData(int time, DamageBehaviour hp, DrainSoulBehaviour soul, PlayerEquipPropsBehaviour equip, PlayerKeyEquipBehaviour key)
        {
            //等待时间
            yield return new WaitForSeconds(time);

            //载入血量
            hp.CurrentHealth = float.Parse(_data["HP"]);
            //载入魔法量
            soul.CurrentSoul = int.Parse(_data["MP"]);
            //载入金钱
            equip.Money = int.Parse(_data["Money"]);
            //载入炸弹
            equip.Bomb = int.Parse(_data["BomboValue"]);
            //载入金钥匙
            key.GoldKey = int.Parse(_data["YellowKeyValue"]);
            //载入银钥匙
            key.SilverKey = int.Parse(_data["BlueKeyValue"]);
        }
    }
}
