namespace Brivenex.AC.Foundation.Attribute
{
    /// <summary>
    /// 标记支持场景序列化的组件
    /// </summary>
    public class SupportSceneSerializeAttribute : System.Attribute
    {
    }
}
