using UnityEngine;


namespace JALVIVIK.ObjectPlanter
{
    // Class to represent a biarc interpolation between two points and directions
    [HelpURL("http://docs.example/programming/biarc-interpolation/")]
    public class BiarcInterpolation
    {
        // Class to represent a single arc generated for a biarc interpolation
        [System.Serializable]
        public class Arc
        {
            public Vector3 m_center;
            public Vector3 m_axis1;
            public Vector3 m_axis2;
            public float m_radius;
            public float m_angle;
            public float m_arcLen;
            public bool m_left;
        }

        // Compute the arcs for a biarc curve between p1 and p2 where t1 is the tangent (normalized direction) at p1 and t2 is the tangent at p2
        public static void ComputeArcs(out Arc pArc1, out Arc pArc2, Vector3 p1, Vector3 t1, Vector3 p2, Vector3 t2)
        {
            // Generate the empty arc structures to return
            pArc1 = new Arc();
            pArc2 = new Arc();

            // The points are assumed to be coincident at the interpolation epsilon
            const float c_interpolationEpsilon = 0.0001f;

            // Compute the key values of the problem in terms of u=(p2-p1) and t=t1+t2
            Vector3 u = p2 - p1;
            float uLenSqr = Vector3.Dot(u, u);
            // The squared length is compared, so points closer than 0.01 units (√0.0001) count as
            // the same point and both arcs get zero length.
            if (uLenSqr < c_interpolationEpsilon)
            {
                pArc1.m_center = p1;
                pArc1.m_radius = 0.0f;
                pArc1.m_axis1 = u;
                pArc1.m_axis2 = u;
                pArc1.m_angle = 0.0f;
                pArc1.m_arcLen = 0.0f;

                pArc2.m_center = p1;
                pArc2.m_radius = 0.0f;
                pArc2.m_axis1 = u;
                pArc2.m_axis2 = u;
                pArc2.m_angle = 0.0f;
                pArc2.m_arcLen = 0.0f;

                return;
            }

            Vector3 t = t1 + t2;
            float dot_t1_t2 = Vector3.Dot(t1, t2);
            // For unit tangents this equals |t1 - t2|², so a value near zero means the tangents
            // point the same way.
            float l_dot_t1_t2 = 2.0f * (1.0f - dot_t1_t2);

            // Find the middle point and generate the arcs
            float lambda;
            // With parallel tangents the quadratic for lambda loses its squared term and the
            // linear solution below is used.
            if (l_dot_t1_t2 < c_interpolationEpsilon)
            {
                float dot_u_t2 = Vector3.Dot(u, t2);
                // If u is also perpendicular to the tangents, no finite lambda exists, so two half
                // circles of radius |u|/4 form an S. Points 8 apart give radius 2 and a total
                // length of 4π ≈ 12.57.
                if (Mathf.Abs(dot_u_t2) < c_interpolationEpsilon)
                {
                    // u is orthogonal to t1 and t2, so fit a semicircular arc between the two
                    float uLen = Mathf.Sqrt(uLenSqr);
                    float invUlenSqr = 1.0f / uLenSqr;

                    Vector3 axis = Vector3.Cross(u, t2);
                    Vector3 axis2 = Vector3.Cross(axis, u);

                    float radius = uLen * 0.25f;
                    Vector3 arc1ToMid = u * -0.25f;

                    pArc1.m_center = p1 - arc1ToMid;
                    pArc1.m_radius = radius;
                    pArc1.m_axis1 = arc1ToMid;
                    pArc1.m_axis2 = axis2 * (radius * invUlenSqr);
                    pArc1.m_angle = Mathf.PI;
                    pArc1.m_arcLen = Mathf.PI * radius;

                    pArc2.m_center = p2 + arc1ToMid;
                    pArc2.m_radius = radius;
                    pArc2.m_axis1 = arc1ToMid * -1.0f;
                    pArc2.m_axis2 = axis2 * (-radius * invUlenSqr);
                    pArc2.m_angle = Mathf.PI;
                    pArc2.m_arcLen = Mathf.PI * radius;

                    return;
                }
                else
                {
                    lambda = uLenSqr / (4.0f * dot_u_t2);
                }
            }
            else
            {
                float dot_u_t = Vector3.Dot(u, t);

                float sqrt_arg = dot_u_t * dot_u_t + l_dot_t1_t2 * uLenSqr;
                // Takes the positive root of the quadratic.
                lambda = (-dot_u_t + Mathf.Sqrt(sqrt_arg)) / l_dot_t1_t2;
            }

            // mid = (p1 + p2 + lambda·(t1 - t2)) / 2 is the point where the two arcs meet.
            Vector3 mid = t1 - t2;
            mid = p2 + mid * lambda;
            mid += p1;
            mid = mid * 0.5f;

            Vector3 p1ToMid = mid - p1;
            Vector3 p2ToMid = mid - p2;

            // Find each of the arcs
            Vector3 arc1Center;
            float arc1Radius, arc1Angle;
            ComputeArc(out arc1Center, out arc1Radius, out arc1Angle, p1, t1, p1ToMid);

            Vector3 arc2Center;
            float arc2Radius, arc2Angle;

            ComputeArc(out arc2Center, out arc2Radius, out arc2Angle, p2, t2, p2ToMid);

            // if lambda is negative the arcs are wound the wrong way, so reverse the arc angles
            if (lambda < 0)
            {
                // Takes the long way round the circle while keeping the direction: an angle of 0.5
                // becomes 2π - 0.5 ≈ 5.78.
                arc1Angle = Mathf.Sign(arc1Angle) * 2.0f * Mathf.PI - arc1Angle;
                arc2Angle = Mathf.Sign(arc2Angle) * 2.0f * Mathf.PI - arc2Angle;
            }

            // output the final biarc parameters
            pArc1.m_center = arc1Center;
            pArc1.m_radius = arc1Radius;
            pArc1.m_axis1 = p1 - arc1Center;
            pArc1.m_axis2 = t1 * arc1Radius;
            pArc1.m_angle = arc1Angle;
            // A zero radius marks a straight piece, whose length is the distance to the meeting
            // point.
            pArc1.m_arcLen = arc1Radius != 0 ? Mathf.Abs(arc1Radius * arc1Angle) : p1ToMid.magnitude;

            pArc2.m_center = arc2Center;
            pArc2.m_radius = arc2Radius;
            pArc2.m_axis1 = p2 - arc2Center;
            pArc2.m_axis2 = t2 * -arc2Radius;
            pArc2.m_angle = arc2Angle;
            pArc2.m_arcLen = arc2Radius != 0 ? Mathf.Abs(arc2Radius * arc2Angle) : p2ToMid.magnitude;
        }

        // Find the arc between the given point and tangent that will pass through the end point
        static void ComputeArc(out Vector3 pCenter, out float pRadius, out float pAngle, Vector3 point, Vector3 tangent, Vector3 pointToMid)
        {
            // The points are assumed to be coincident at the interpolation epsilon
            const float c_interpolationEpsilon = 0.0001f;

            // Find the circle center
            Vector3 perpendicular = Vector3.Cross(pointToMid, tangent);
            Vector3 perpendicular2 = Vector3.Cross(tangent, perpendicular);

            float arcToCenterMultiplier = 2.0f * Vector3.Dot(perpendicular2, pointToMid);
            // Near zero means pointToMid runs along the tangent, so the piece is straight.
            if (Mathf.Abs(arcToCenterMultiplier) < c_interpolationEpsilon)
            {
                // If the multiplier is 0, the arc must be a linear segment so just return the end points as the arcs
                pCenter = point + pointToMid * 0.5f;
                pRadius = 0.0f;
                pAngle = 0.0f;
            }
            else
            {
                float pointToMidLenSqr = Vector3.Dot(pointToMid, pointToMid);
                float arcToCenterScalar = pointToMidLenSqr / arcToCenterMultiplier;
                pCenter = point + perpendicular2 * arcToCenterScalar;

                // Find the radius
                float perpLen = perpendicular2.magnitude;
                float absArcRadius = Mathf.Abs(arcToCenterScalar * perpLen);

                if (absArcRadius < c_interpolationEpsilon)
                {
                    pAngle = 0.0f;
                }
                else
                {
                    float arcRadiusInv = 1.0f / absArcRadius;

                    Vector3 localPoint = point - pCenter;
                    Vector3 localPointNorm = localPoint * arcRadiusInv;

                    Vector3 localEndNorm = localPoint + pointToMid;
                    localEndNorm = localEndNorm * arcRadiusInv;

                    float dot_perpendicular2_pointToMid = Vector3.Dot(perpendicular2, pointToMid);
                    // Acos only gives 0..π, so the sign of perpendicular2·pointToMid sets the
                    // turning direction.
                    pAngle = Mathf.Acos(Vector3.Dot(localPointNorm, localEndNorm)) * Mathf.Sign(dot_perpendicular2_pointToMid);
                }

                pRadius = absArcRadius;
            }
        }

        /// <summary>
        /// frac is measured by arc length over both arcs: 0 gives p1, 1 gives p2. With lengths 3
        /// and 1, frac 0.5 lands 2/3 of the way along the first arc.
        /// </summary>
        static public Vector3 Interpolate(Arc arc1, Arc arc2, float frac)
        {
            Vector3 res = Vector3.zero;
            const float c_interpolationEpsilon = 0.0001f;
            float totalLen = arc1.m_arcLen + arc2.m_arcLen;
            float arcLen = frac * totalLen;

            // A point exactly on the boundary between the two arcs is taken from the second arc.
            if (arcLen < arc1.m_arcLen)
            {
                if (arc1.m_arcLen < c_interpolationEpsilon)
                {
                    res = arc1.m_center + arc1.m_axis1;
                }
                else
                {
                    float arcFrac = arcLen / arc1.m_arcLen;

                    if (arc1.m_radius == 0)
                    {
                        // Straight piece: arcFrac 0 gives p1 (centre + axis1), 1 gives the meeting
                        // point (centre - axis1).
                        res = arc1.m_center + arc1.m_axis1 * (-arcFrac * 2.0f + 1.0f);
                    }
                    else
                    {
                        float angle = arc1.m_angle * arcFrac;
                        float sin = Mathf.Sin(angle);
                        float cos = Mathf.Cos(angle);

                        res = arc1.m_center + arc1.m_axis1 * cos;
                        res += arc1.m_axis2 * sin;
                    }
                }
            }
            else
            {
                if (arc2.m_arcLen < c_interpolationEpsilon)
                {
                    res = arc2.m_center + arc2.m_axis1;
                }
                else
                {
                    float arcFrac = (arcLen - arc1.m_arcLen) / arc2.m_arcLen;

                    if (arc2.m_radius == 0)
                    {
                        res = arc2.m_center + arc2.m_axis1 * (arcFrac * 2.0f - 1.0f);
                    }
                    else
                    {
                        // The second arc's axes are anchored at p2, so its angle counts down from
                        // the meeting point toward p2.
                        float angle = arc2.m_angle * (1.0f - arcFrac);
                        float sin = Mathf.Sin(angle);
                        float cos = Mathf.Cos(angle);

                        res = arc2.m_center + arc2.m_axis1 * cos;
                        res += arc2.m_axis2 * sin;
                    }
                }
            }

            return res;
        }
    }
}
