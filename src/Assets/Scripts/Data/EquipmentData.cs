/*
 * Defines the full data of one game prop: an id, a main effect code, optional effect blocks for
 * bonus, attack, special, mask, servant and active-prop behaviour, and two StatusData targets. The
 * properties only store and return these references, so any block left unset stays null, and
 * BonusEffectDatas starts as null rather than empty. Using the prop runs serDo, which first runs
 * the base behaviour. It then hands the prop to the scene's PlayerEquipPropsBehaviour through
 * UsedProps, unless no such behaviour exists or the prop's Name is one of seven listed values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Data.Effect;
using Brivenex.AC.Prop;
using UnityEngine;

namespace Brivenex.AC.Data
{
    [Serializable]
    public class GamePropsData : GamePropBase
    {
        private string _id;

        private int _mainEffect;

        private List<BonusEffectData> _bonusEffectDatas;

        private AttackEffectData _attackEffectData;

        private SpecialEffectData _specialEffectData;

        private MaskEffectData _maskEffectData;

        private StatusData _statusTargetParent;

        private StatusData _statusTargetCombat;

        private ServantData _servantData;

        private ActivePropsEffectData _activePropsEffectData;

        /// <summary>
        /// Defaults to true; it is the only field here given an initial value other than its type
        /// default.
        /// </summary>
        private bool isCanReDo = true;
        public GamePropsData()
        {

        }

        public List<BonusEffectData> BonusEffectDatas
        {
            get{ return _bonusEffectDatas;}
            set{_bonusEffectDatas = value;}
        }

        public AttackEffectData AttackEffectData
        {
            get{ return _attackEffectData;}
            set{_attackEffectData = value;}
        }

        public SpecialEffectData SpecialEffectData
        {
            get{ return _specialEffectData;}
            set{ _specialEffectData = value;}
        }

        public MaskEffectData MaskEffectData
        {
            get
            {
                return _maskEffectData;
            }
            set
            {
                _maskEffectData = value;
            }
        }

        public StatusData StatusTargetParent
        {
            get{ return _statusTargetParent;}
            set{_statusTargetParent = value;}
        }

        public StatusData StatusTargetCombat
        {
            get{ return _statusTargetCombat;}
            set{_statusTargetCombat = value;}
        }

        public string Id
        {
            get{return _id;}
            set{_id = value;}
        }

        public int MainEffect
        {
            get
            {
                return _mainEffect;
            }
            set
            {
                _mainEffect = value;
            }
        }

        public ServantData ServantData
        {
            get {
                return _servantData;
            }
            set{ _servantData = value;
            }
        }

        public ActivePropsEffectData ActivePropsEffectData
        {
            get
            {
                return _activePropsEffectData;
            }

            set
            {
                _activePropsEffectData = value;
            }
        }
        //父状态与战斗状态是否能重复获得

        public bool IsCanReDo
        {
            get{ return isCanReDo;}
            set{ isCanReDo = value;}
        }
        public override void serDo()
        {
            base.serDo();
            // Looks up the first active PlayerEquipPropsBehaviour in the loaded scenes on every
            // call. If none is present, the method ends after the base step.
            var shot = GameObject.FindObjectOfType<PlayerEquipPropsBehaviour>();

            if (shot == null)
                return;

            // These Name values skip UsedProps, although base.serDo has already run for them. Name
            // is compared as a string, so a name must match one of these exactly to be excluded.
            if (Name == "1002" || Name == "1004" || Name == "1082" || Name == "1086" || Name == "1088" || Name == "1096"||Name== "1112")
                return;

            shot.UsedProps(this);
        }
        public override void Unlock()
        {
           
        }
    }
}
