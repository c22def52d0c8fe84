// Stand-in for Vectrosity's VectorLine: SetLine as the game calls it returns a plain holder; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public Color color;
        public float time;
        public Vector2[] points;

        public static VectorLine SetLine(Color color, float time, params Vector2[] points)
        {
            return new VectorLine { color = color, time = time, points = points };
        }
    }
}
