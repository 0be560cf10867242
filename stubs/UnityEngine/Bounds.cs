// Stand-in for Unity's engine (UnityEngine): the Bounds value type (an axis-aligned box); only its size is kept.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 size;

        public Bounds(Vector3 size)
        {
            this.size = size;
        }
    }
}
