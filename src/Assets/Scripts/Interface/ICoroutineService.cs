/*
 * Declares a service whose work is handed out as a coroutine enumerator, plus the inherited CanRun
 * flag.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Interface.Foundation;
using System.Collections.Generic;
using System.Collections;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// The god mode, move, aim and range combat service interfaces all extend this one.
    /// </summary>
    public interface ICoroutineService : IServiceBase
    {
        /// <summary>
        /// 执行协程
        /// </summary>
        /// <returns></returns>
        IEnumerator ExecuteCoroutine();
    }

}
