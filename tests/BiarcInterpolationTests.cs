/*
 * Checks that ComputeArcs joins two points and their tangents with a pair of arcs of the expected
 * radius, turn and length, and that Interpolate places a fraction of the total length at the right
 * point, for a quarter circle, degenerate cases and an empty second arc.
 */
using UnityEngine;
using Xunit;
using static JALVIVIK.ObjectPlanter.Tests.Assertions;


namespace JALVIVIK.ObjectPlanter.Tests
{
    public class BiarcInterpolationTests
    {
        static Vector3 At(BiarcInterpolation.Arc arc1, BiarcInterpolation.Arc arc2, float frac)
        {
            return BiarcInterpolation.Interpolate(arc1, arc2, frac);
        }

        [Fact]
        public void QuarterCircleIsFollowedByArcLength()
        {
            BiarcInterpolation.Arc arc1, arc2;
            // From the origin heading +x to (10, 0, -10) heading -z is one quarter circle of
            // radius 10 about (0, 0, -10), so the length is 2π·10/4 = 5π.
            BiarcInterpolation.ComputeArcs(out arc1, out arc2, Vector3.zero, Vector3.right, new Vector3(10, 0, -10), new Vector3(0, 0, -1));

            Assert.Equal(10.0f, arc1.m_radius, 3);
            Assert.Equal(5.0f * Mathf.PI, arc1.m_arcLen + arc2.m_arcLen, 3);
            Near(Vector3.zero, At(arc1, arc2, 0.0f));
            // Fractions run over the whole length, not each arc: 0.5 is a turn of π/4 about that
            // centre, and 0.75 one of 3π/8.
            Near(new Vector3(10 * Mathf.Sin(Mathf.PI / 4), 0, -10 + 10 * Mathf.Cos(Mathf.PI / 4)), At(arc1, arc2, 0.5f));
            Near(new Vector3(10 * Mathf.Sin(3 * Mathf.PI / 8), 0, -10 + 10 * Mathf.Cos(3 * Mathf.PI / 8)), At(arc1, arc2, 0.75f));
            Near(new Vector3(10, 0, -10), At(arc1, arc2, 1.0f));
        }

        [Fact]
        public void SpecialCases()
        {
            BiarcInterpolation.Arc arc1, arc2;

            // Coincident points: both arcs are empty.
            BiarcInterpolation.ComputeArcs(out arc1, out arc2, Vector3.one, Vector3.right, new Vector3(1.005f, 1, 1), Vector3.right);
            Assert.Equal(0.0f, arc1.m_arcLen);
            Assert.Equal(0.0f, arc2.m_arcLen);

            // Parallel tangents along u: two straight halves.
            BiarcInterpolation.ComputeArcs(out arc1, out arc2, Vector3.zero, Vector3.right, new Vector3(10, 0, 0), Vector3.right);
            Assert.Equal(0.0f, arc1.m_radius);
            Assert.Equal(5.0f, arc1.m_arcLen, 3);
            Near(new Vector3(2.5f, 0, 0), At(arc1, arc2, 0.25f));
            Near(new Vector3(7.5f, 0, 0), At(arc1, arc2, 0.75f));

            // Parallel tangents across u: two half circles of radius 2 form an S.
            BiarcInterpolation.ComputeArcs(out arc1, out arc2, Vector3.zero, new Vector3(0, 0, 1), new Vector3(8, 0, 0), new Vector3(0, 0, 1));
            Assert.Equal(2.0f, arc1.m_radius, 3);
            Assert.Equal(4.0f * Mathf.PI, arc1.m_arcLen + arc2.m_arcLen, 3);
            Near(new Vector3(2, 0, 2), At(arc1, arc2, 0.25f));
            Near(new Vector3(6, 0, -2), At(arc1, arc2, 0.75f));
            Near(new Vector3(8, 0, 0), At(arc1, arc2, 1.0f));

            // Tangents pointing back (negative lambda): three quarters of a circle each.
            BiarcInterpolation.ComputeArcs(out arc1, out arc2, Vector3.zero, Vector3.left, new Vector3(10, 0, 10), Vector3.left);
            Assert.Equal(1.5f * Mathf.PI, arc1.m_angle, 3);
            Assert.Equal(7.5f * Mathf.PI, arc1.m_arcLen, 3);
            Near(new Vector3(-5, 0, 5), At(arc1, arc2, 1.0f / 6.0f));
        }

        [Fact]
        public void EmptySecondArcEndsAtP2()
        {
            BiarcInterpolation.Arc arc1, arc2;
            // All 10 units of length fall on the first arc, yet fraction 1 must still reach the
            // end point.
            BiarcInterpolation.ComputeArcs(out arc1, out arc2, Vector3.zero, Vector3.right, new Vector3(10, 0, 0), Vector3.left);

            Assert.Equal(10.0f, arc1.m_arcLen, 3);
            Assert.Equal(0.0f, arc2.m_arcLen, 3);
            Near(new Vector3(10, 0, 0), At(arc1, arc2, 1.0f));
        }
    }
}
