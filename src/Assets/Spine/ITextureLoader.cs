namespace Spine
{
    /// <summary>
    /// 图集页面类型
    /// </summary>
    public enum Format
    {
        /// <summary>
        /// Implicit ordinals Alpha=0 to RGBA8888=6. Reordering changes which format a stored number
        /// means.
        /// </summary>
        Alpha,
        Intensity,
        LuminanceAlpha,
        RGB565,
        RGBA4444,
        RGB888,
        RGBA8888
    }
    /// <summary>
    /// 纹理过滤器
    /// </summary>
    public enum TextureFilter
    {
        /// <summary>
        /// MipMap and the four MipMap* filters are distinct values, not flag combinations.
        /// </summary>
        Nearest,
        Linear,
        MipMap,
        MipMapNearestNearest,
        MipMapLinearNearest,
        MipMapNearestLinear,
        MipMapLinearLinear
    }
    /// <summary>
    /// 纹理加载接口
    /// </summary>
    public interface TextureLoader
    {
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="page">页面</param>
        /// <param name="path">路径</param>
        void Load (AtlasPage page, string path);
        /// <summary>
        /// 卸载
        /// </summary>
        /// <param name="texture">纹理</param>
        void Unload (object texture);
    }
    /// <summary>
    /// 纹理包装器
    /// </summary>
    public enum TextureWrap
    {
        MirroredRepeat,
        ClampToEdge,
        Repeat
    }
}
