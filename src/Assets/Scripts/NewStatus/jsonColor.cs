/*
 * Plain struct holding a color as four public floats: r, g, b and alpha.
 */
namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 可用json描述的颜色
    /// </summary>
    public struct jsonColor
    {
        public float r;

        public float g;

        public float b;

        public float a;
    }
}
