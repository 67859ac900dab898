// Stand-in for Unity's Splines package (UnityEngine.Splines) and the float3 of Unity.Mathematics:
// a spline is its knots, evaluated straight between them by fraction of its length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Unity.Mathematics
{
    public struct float3
    {
        public float x, y, z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}

namespace UnityEngine.Splines
{
    using Unity.Mathematics;

    public class Spline
    {
        internal readonly List<float3> knots;

        public Spline(IEnumerable<float3> knotPositions) => knots = knotPositions.ToList();
    }

    public class SplineContainer : Behaviour
    {
        public List<Spline> splines = new List<Spline>();

        public Spline this[int index] => splines[index];

        public void AddSpline(Spline spline) => splines.Add(spline);
    }

    public static class SplineUtility
    {
        static float Distance(float3 a, float3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        /// <summary>The point at fraction t (clamped to 0..1) of the spline's length.</summary>
        public static float3 EvaluatePosition(Spline spline, float t)
        {
            var k = spline.knots;
            float total = 0;
            for (int i = 1; i < k.Count; i++)
                total += Distance(k[i - 1], k[i]);
            float left = Mathf.Clamp01(t) * total;
            for (int i = 1; i < k.Count; i++)
            {
                float d = Distance(k[i - 1], k[i]);
                if (left <= d && d > 0)
                {
                    float f = left / d;
                    return new float3(k[i - 1].x + (k[i].x - k[i - 1].x) * f, k[i - 1].y + (k[i].y - k[i - 1].y) * f, k[i - 1].z + (k[i].z - k[i - 1].z) * f);
                }
                left -= d;
            }
            return k[k.Count - 1];
        }
    }
}
