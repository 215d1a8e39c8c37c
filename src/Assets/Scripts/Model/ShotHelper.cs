/*
 * Builds the default extra-parameter asset for a shot type, a new ScriptableObject of the model
 * that type reads, with related shot types sharing one model class.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Model.ShotModel;
using UnityEngine;

namespace Brivenex.AC.Model
{
    public static class ShotHelper
    {
        /// <summary>
        /// 按射击类型生成默认的扩展参数，不需要扩展参数的类型返回null
        /// </summary>
        public static ScriptableObject GetShotExtraData(RangeShotType shotType)
        {
            // Every call makes a new instance through ScriptableObject.CreateInstance, so two
            // calls for Nway return two separate models that don't share edits.
            switch (shotType)
            {
                case RangeShotType.Nway:
                case RangeShotType.NwayLockOn:
                case RangeShotType.LH_FIRE:
                    return ScriptableObject.CreateInstance<NwayShotExtraModel>();
                case RangeShotType.Random:
                    return ScriptableObject.CreateInstance<RandomShotExtraModel>();
                case RangeShotType.RandomSprial:
                case RangeShotType.RandomSprialLockOn:
                case RangeShotType.RandomSprialMulti:
                case RangeShotType.PlayerRandomSprial:
                // Five spiral variants, the player and FatherRednaxela ones included, share
                // RandomSpiralShotExtraModel, while SpiralShot below uses the multi-shot spiral
                // model.
                case RangeShotType.FatherRednaxelaRandomSprial:
                    return ScriptableObject.CreateInstance<RandomSpiralShotExtraModel>();
                case RangeShotType.SinWaveBulletNway:
                case RangeShotType.SinWaveBulletNwayLockOn:
                    return ScriptableObject.CreateInstance<SinWaveShotExtraModel>();
                case RangeShotType.SpiralMultiShot:
                case RangeShotType.SpiralShot:
                    return ScriptableObject.CreateInstance<SpiralMultiShotExtraModel>();
                default:
                    return null;
            }
        }
    }
}
