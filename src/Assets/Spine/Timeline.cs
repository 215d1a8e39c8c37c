namespace Spine
{
    /// <summary>
    /// 附件类型
    /// </summary>
    public enum AttachmentType
    {
        /// <summary>
        /// region=0, boundingbox=1, mesh=2, skinnedmesh=3. Names are lowercase, so case-sensitive
        /// name matching must use this casing.
        /// </summary>
        region, boundingbox, mesh, skinnedmesh
    }
    /// <summary>
    /// 时间线接口
    /// </summary>
    public interface Timeline
    {
        /// <summary>
        /// 应用时间线
        /// </summary>
        /// <param name="skeleton">骨骼</param>
        /// <param name="lastTime">上次时间</param>
        /// <param name="time">时间</param>
        /// <param name="events">事件列表</param>
        /// <param name="alpha">透明度</param>
        void Apply (Skeleton skeleton, float lastTime, float time, System.Collections.Generic.List<Event> events, float alpha);
    }
}
