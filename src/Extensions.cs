/*
 * Helpers for spline world positions, in-place list shuffling and linear float remapping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Splines;

public static class Extensions
{
    public static Vector3 GetWorldPositionFromSpline(this GameObject SplineContainerObject, int splineIndex, float t)
    {
        Unity.Mathematics.float3 localPosition = SplineUtility.EvaluatePosition(SplineContainerObject.GetComponent<SplineContainer>()[splineIndex], t);

        // The spline is evaluated in the container's local space, so the container's position is
        // added; its rotation and scale are not applied.
        return new Vector3(localPosition.x, localPosition.y, localPosition.z) + SplineContainerObject.transform.position;
    }

    public static void Shuffle<T>(this List<T> lst, System.Random rnd)
    {
        for (int i = 0; i < lst.Count; i++)
        {
            int idx = rnd.Next(lst.Count);
            T tmp = lst[i];
            lst[i] = lst[idx];
            lst[idx] = tmp;
        }
    }
}
public static class MyMath
{
    public static float Map(float t, float from1, float to1, float from2, float to2)
    {
        // Linear remap: Map(0.25, 0, 0.5, 1, 0) gives 0.25 / 0.5 * (0 - 1) + 1 = 0.5. A t outside
        // the source range is not clamped.
        return (t - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    public static Vector3 LerpVWithoutZ(Vector3 from, Vector3 to, float t)
    {
        // Mathf.Lerp clamps t to 0..1, and z comes from the start point.
        return new Vector3(
            Mathf.Lerp(from.x, to.x, t),
            Mathf.Lerp(from.y, to.y, t),
            from.z
        );
    }
}
