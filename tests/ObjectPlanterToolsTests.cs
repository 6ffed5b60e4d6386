/*
 * Checks Math's side, point-in-triangle, determinant and facing tests on the XZ plane, its strict
 * 2D triangle test, and TerrainTools' ground position, height, normal and terrain lookup on a
 * slope, off every terrain and where terrains overlap. Terrains stay in the stub's static active
 * list across tests, so each test puts its own where no other test's terrains lie.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static JALVIVIK.ObjectPlanter.Tests.Assertions;


namespace JALVIVIK.ObjectPlanter.Tests
{
    public class ObjectPlanterToolsTests
    {
        static Terrain MakeTerrain(Vector3 position, float[,] heights)
        {
            Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
            terrain.terrainData = new TerrainData { size = new Vector3(100, 10, 100), heights = heights };
            terrain.transform.localPosition = position;
            return terrain;
        }

        [Fact]
        public void GeometryOnTheXZPlane()
        {
            Vector3 a = new Vector3(0, 5, 0), b = new Vector3(1, -5, 0), c = new Vector3(0, 0, 1);

            Assert.True(Math.Sign(new Vector3(0, 0, 1), Vector3.zero, b) > 0);
            Assert.True(Math.Sign(new Vector3(0, 0, -1), Vector3.zero, b) < 0);
            Assert.True(Math.IsPointInTriangle(new Vector3(0.2f, 0, 0.2f), a, b, c));
            // Either winding of the same triangle counts.
            Assert.True(Math.IsPointInTriangle(new Vector3(0.2f, 0, 0.2f), a, c, b));
            Assert.False(Math.IsPointInTriangle(new Vector3(1, 0, 1), a, b, c));
            Assert.Equal(1.0f, Math.Determinant(new Vector2(1, 0), new Vector2(0, 1)));

            Assert.False(Math.CheckTriangleFacing(a, b, c));
            Assert.True(Math.CheckTriangleFacing(a, c, b));
            List<Vector3> square = new List<Vector3> { Vector3.zero, new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1) };
            // The square in order (0,0), (1,0), (1,1), (0,1) over x and z gives false, the reverse
            // true.
            Assert.False(Math.CheckPolygonFacing(ref square));
            square.Reverse();
            Assert.True(Math.CheckPolygonFacing(ref square));
            List<Vector3> empty = new List<Vector3>();
            Assert.True(Math.CheckPolygonFacing(ref empty));
        }

        [Fact]
        public void CollisionTrianglePointIsStrictAndCounterClockwise()
        {
            Vector2 a = new Vector2(0, 0), b = new Vector2(1, 0), c = new Vector2(0, 1);

            // True only for a counter-clockwise a, b, c and a point strictly inside: the reversed
            // winding, a point on edge ab and one outside all give false.
            Assert.True(Math.CollisionTrianglePoint(a, b, c, new Vector2(0.2f, 0.2f)));
            Assert.False(Math.CollisionTrianglePoint(a, c, b, new Vector2(0.2f, 0.2f)));
            Assert.False(Math.CollisionTrianglePoint(a, b, c, new Vector2(0.5f, 0)));
            Assert.False(Math.CollisionTrianglePoint(a, b, c, new Vector2(1, 1)));
        }

        [Fact]
        public void TerrainQueries()
        {
            // Flat over x 2000..2050, then rising 10 over the next 50.
            Terrain terrain = MakeTerrain(new Vector3(2000, 0, 2000), new float[,] { { 0, 0, 1 }, { 0, 0, 1 } });
            // x 2075 is halfway up the rise from 2050 to 2100, so the ground is 5 there whatever
            // the point's own y of 99.
            Vector3 point = new Vector3(2075, 99, 2050);

            Near(new Vector3(2075, 5, 2050), TerrainTools.GetGroundPosition(point));
            Near(new Vector3(2075, 5, 2050), TerrainTools.GetGroundPosition(point, terrain));
            Assert.Equal(5.0f, TerrainTools.GetGroundHeight(point), 3);
            Assert.Equal(5.0f, TerrainTools.GetGroundHeight(point, terrain), 3);
            Assert.Same(terrain, TerrainTools.Get(point));

            // The rise is 10 over 50, a slope of 0.2, so the normal is (-0.2, 1, 0) scaled by
            // 1/√1.04; 0.75 is (2075 - 2000) / 100.
            Vector3 slope = new Vector3(-0.2f, 1, 0) * (1.0f / Mathf.Sqrt(1.04f));
            Near(slope, TerrainTools.GetNormal(2075, 2050));
            Near(slope, TerrainTools.GetNormal(0.75f, 0.5f, terrain));
            Near(Vector3.up, TerrainTools.GetNormal(2025, 2050));

            Vector3 outside = new Vector3(-9000, 7, -9000);
            // Off every terrain the position comes back unchanged, the height is 0 and no terrain
            // is found.
            Near(outside, TerrainTools.GetGroundPosition(outside));
            Assert.Equal(0.0f, TerrainTools.GetGroundHeight(outside));
            Assert.Null(TerrainTools.Get(outside));
        }

        [Fact]
        public void OverlappingTerrainsGroundPositionTakesTheLastAndHeightTheFirst()
        {
            Terrain first = MakeTerrain(new Vector3(3000, 0, 3000), new float[2, 2]);
            MakeTerrain(new Vector3(3000, 4, 3000), new float[2, 2]);
            Vector3 point = new Vector3(3050, 0, 3050);

            // Two flat terrains on the same square, the second 4 higher: the position takes the
            // later one's 4, while height and lookup take the first.
            Assert.Equal(4.0f, TerrainTools.GetGroundPosition(point).y, 3);
            Assert.Equal(0.0f, TerrainTools.GetGroundHeight(point), 3);
            Assert.Same(first, TerrainTools.Get(point));
        }
    }
}
