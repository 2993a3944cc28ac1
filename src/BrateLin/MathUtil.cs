/*
 * Planar geometry helpers: angles and distances use only the x and y parts of the difference
 * between two vectors. getBezierPosition combines both to build the four points of a cubic curve
 * between two positions, bent toward a randomly chosen side.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BrateLin
{
    public class MathUtil
    {
        public MathUtil()
        {
        }

        public static float getAngleDeg(Vector3 tBefore, Vector3 tAfter)
        {
            return getAngleDeg(tAfter - tBefore);
        }

        public static float getAngleDeg(Vector3 tChanged)
        {
            return getAngleRad(tChanged) * Mathf.Rad2Deg;
        }

        public static float getAngleRad(Vector3 tBefore, Vector3 tAfter)
        {
            return getAngleRad(tAfter - tBefore);
        }

        public static float getAngleRad(Vector3 tChanged)
        {
            return Mathf.Atan2(tChanged.y, tChanged.x);
        }

        public static float getDistance(Vector3 tBefore, Vector3 tAfter)
        {
            return getDistance(tAfter - tBefore);
        }

        public static float getDistance(Vector3 tChanged)
        {
            // Only x and y count, so the distance from (0,0,0) to (3,4,9) is 5.
            return Mathf.Sqrt(tChanged.x * tChanged.x + tChanged.y * tChanged.y);
        }

        /// <summary>
        /// Both control points sit one third and two thirds of the way along the line and are
        /// pushed sideways by distance × tMidNormalRate, with no offset in z. From (0,0) to (3,0)
        /// at 0.3 the result is (0,0), (1,±0.9), (2,±0.9), (3,0).
        /// </summary>
        public static List<Vector3> getBezierPosition(Vector3 tStart, Vector3 tEnd, float tMidNormalRate = 0.3f)
        {
            List<Vector3> uResult = new List<Vector3>();

            uResult.Add(tStart);

            float uAngle = getAngleRad(tStart, tEnd);
            float uDistance = getDistance(tStart, tEnd);

            Vector3 uSum3 = (tEnd - tStart) / 3;
            float uRandomNormal;
            // The integer overload of Random.Range excludes its upper bound, so this picks 0 or 1
            // and each side is equally likely.
            if (Random.Range(0, 2) == 0)
            {
                uRandomNormal = uAngle + Mathf.PI / 2;
            }
            else
            {
                uRandomNormal = uAngle - Mathf.PI / 2;
            }
            Vector3 uCenterPos = new Vector3(Mathf.Cos(uRandomNormal), Mathf.Sin(uRandomNormal)) * uDistance * tMidNormalRate;
            uResult.Add(tStart + uSum3 + uCenterPos);
            uResult.Add(tStart + (uSum3 * 2) + uCenterPos);

            uResult.Add(tEnd);

            return uResult;
        }
    }
}
