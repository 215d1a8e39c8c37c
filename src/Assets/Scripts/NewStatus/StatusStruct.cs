/*
 * Wraps a list of statuses that the constructor creates empty, so statusDatas is non-null until
 * someone assigns it.
 */
using System.Collections.Generic;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 状态结构类
    /// </summary>
    public class StatusStruct
    {
        public StatusStruct()
        {
            statusDatas = new List<StatusBase>();
        }

        //状态和持续时间
        public List<StatusBase> statusDatas { get; set; }

    }
}
