// Stand-in for Unity's UnityEngine.Rect: a plain rectangle.
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            // Prints up to three decimals and drops trailing zeros; Unity prints two fixed
            // decimals.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:0.###}, y:{1:0.###}, width:{2:0.###}, height:{3:0.###})", x, y, width, height);
        }
    }
}
