namespace Brivenex.AC.Interface.Foundation
{
    /// <summary>
    /// 可多份并存的配置数据接口
    /// </summary>
    public interface IMuiltConfigurationData
    {
    }
}
