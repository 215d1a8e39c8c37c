namespace Brivenex.AC.Foundation.Attribute
{
    /// <summary>
    /// 标记需要在场景保存中暴露的属性
    /// </summary>
    public class ExposeProperty : System.Attribute
    {
    }
}
