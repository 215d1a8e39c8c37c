/*
 * Builds status data that is cleared on timeout and always triggers, starting with a fresh
 * appearance, no bonus effects and the extra value stored in its additional data.
 */
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Data.Effect;
using Brivenex.AC.NewStatus;

namespace Brivenex.AC.Helper
{
    public static class StatusHelper
    {
        /// <summary>
        /// 生成超时清除的状态数据
        /// </summary>
        /// <param name="statusType">状态类型</param>
        /// <param name="duration">持续时间，0为默认时间</param>
        /// <param name="value">附加数值</param>
        /// <param name="probability">触发概率，0为必定触发</param>
        public static StatusBase GetStatusData(StatusType statusType, float duration = 0f, float value = 0f, int probability = 0)
        {
            // Each call returns a new object, so callers can modify the result without affecting
            // other statuses.
            var data = new StatusData
            {
                StatusType = statusType,
                Probability = probability,
                ClearType = StatusClearType.Timeout,
                TriggerType = StatusTriggerType.Alway,
                Appearance = new StatusAppearance(),
                Effect = new List<BonusEffectData>(),
                AddtionData = new StatusAddtionData { Data = value }
            };
            // A duration of zero or less leaves the Duration that StatusData sets by default.
            if (duration > 0)
            {
                data.Duration = duration;
            }
            return data;
        }
    }
}
