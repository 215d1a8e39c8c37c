namespace Brivenex.AC.Interface.Foundation
{
    /// <summary>
    /// 配置数据接口，由ConfigHelper转换成角色服务
    /// </summary>
    public interface IConfigurationData
    {
    }
}
