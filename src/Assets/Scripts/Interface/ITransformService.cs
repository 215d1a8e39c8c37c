using UnityEngine;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 变换服务接口
    /// </summary>
    public interface ITransformService
    {
        /// <summary>
        /// 位置
        /// </summary>
        Vector3 Position { get; set; }
        /// <summary>
        /// 旋转
        /// </summary>
        Quaternion Rotation { get; set; }
        /// <summary>
        /// 欧拉角
        /// </summary>
        Vector3 EulerAngles { get; set; }
        /// <summary>
        /// 本地缩放
        /// </summary>
        Vector3 LocalScale { get; set; }
        /// <summary>
        /// 平移（位移）
        /// </summary>
        /// <param name="translation">位移</param>
        void Translate(Vector3 translation);
    }
}
