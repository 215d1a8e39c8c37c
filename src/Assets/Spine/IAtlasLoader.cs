namespace Spine
{
    /// <summary>
    /// 附件加载器接口
    /// </summary>
    public interface AttachmentLoader
    {
        /// <summary>
        /// 创建新的区域附件
        /// </summary>
        /// <param name="skin">皮肤</param>
        /// <param name="name">名称</param>
        /// <param name="path">路径</param>
        /// <returns>区域附件</returns>
        RegionAttachment NewRegionAttachment (Skin skin, string name, string path);
        /// <summary>
        /// 新的网格附件
        /// </summary>
        /// <param name="skin">皮肤</param>
        /// <param name="name">名称</param>
        /// <param name="path">路径</param>
        /// <returns>网格附件</returns>
        MeshAttachment NewMeshAttachment (Skin skin, string name, string path);
        /// <summary>
        /// 新的蒙皮网格附件
        /// </summary>
        /// <param name="skin">皮肤</param>
        /// <param name="name">名称</param>
        /// <param name="path">路径</param>
        /// <returns>蒙皮网格附件</returns>
        SkinnedMeshAttachment NewSkinnedMeshAttachment (Skin skin, string name, string path);
        /// <summary>
        /// 新的包围盒附件
        /// </summary>
        /// <param name="skin">皮肤</param>
        /// <param name="name">名称</param>
        /// <returns>包围盒附件</returns>
        BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, string name);
    }
}
