// Stand-in for Unity's UnityEngine.Matrix4x4: sixteen floats read and written by [row, column].
namespace UnityEngine
{
    public struct Matrix4x4
    {
        private float[] _values;

        public float this[int row, int column]
        {
            get { return _values == null ? 0f : _values[row * 4 + column]; }
            set
            {
                if (_values == null)
                {
                    _values = new float[16];
                }
                _values[row * 4 + column] = value;
            }
        }
    }
}
