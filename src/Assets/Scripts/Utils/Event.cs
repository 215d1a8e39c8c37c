namespace Utils
{
    /// <summary>
    /// 刷新进度事件
    /// </summary>
    /// <param name="max">最大值</param>
    /// <param name="value">值</param>
    public delegate void RefreshFileProgress(int max, int value);
}
