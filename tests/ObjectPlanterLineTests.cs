/*
 * Checks the line component: what Awake creates or keeps, how CreateBiarchChain builds one arc
 * array per consecutive marker pair and reuses it until a marker moves, which side each arc turns
 * to, and how OnDrawGizmosSelected draws the chain in blue just above the ground. Drawing tests
 * clear the static Gizmos.lines first.
 */
using UnityEngine;
using Xunit;
using static JALVIVIK.ObjectPlanter.Tests.Assertions;


namespace JALVIVIK.ObjectPlanter.Tests
{
    public class ObjectPlanterLineTests
    {
        static Transform AddMarker(Transform markers, Vector3 localPosition)
        {
            GameObject marker = new GameObject("Marker");
            marker.transform.SetParent(markers, false);
            marker.transform.localPosition = localPosition;
            return marker.transform;
        }

        // A line at the origin whose markers are placed at the given positions and yaws.
        static ObjectPlanterLine MakeLine(params (float x, float z, float yaw)[] points)
        {
            ObjectPlanterLine line = new GameObject("Line").AddComponent<ObjectPlanterLine>();
            for (int i = 0; i < points.Length; ++i)
            {
                Vector3 position = new Vector3(points[i].x, 0, points[i].z);
                // Awake's two markers are reused; only later points add new ones.
                Transform marker = i < line.markers.childCount ? line.markers.GetChild(i) : AddMarker(line.markers, position);
                marker.localPosition = position;
                marker.rotation = Quaternion.Euler(0, points[i].yaw, 0);
            }
            return line;
        }

        [Fact]
        public void AwakeCreatesMarkersObjectsAndLayer()
        {
            ObjectPlanterLine line = new GameObject("Line").AddComponent<ObjectPlanterLine>();

            Assert.Same(line.transform.Find("Markers"), line.markers);
            Assert.Equal(2, line.markers.childCount);
            Near(new Vector3(-10, 0, 0), line.markers.GetChild(0).localPosition);
            Near(new Vector3(10, 0, 0), line.markers.GetChild(1).localPosition);
            Assert.Same(line.transform.Find("Objects"), line.objects);
            Assert.Single(line.layers);
        }

        [Fact]
        public void AwakeKeepsMarkersAndLayersThatExist()
        {
            GameObject gameObject = new GameObject("Line");
            GameObject markers = new GameObject("Markers");
            markers.transform.SetParent(gameObject.transform, false);
            AddMarker(markers.transform, new Vector3(3, 0, 0));

            // The existing Markers child and its marker at (3, 0, 0) are kept, and only one
            // default, (10, 0, 0), is added to reach two.
            ObjectPlanterLine line = gameObject.AddComponent<ObjectPlanterLine>();
            Assert.Same(markers.transform, line.markers);
            Assert.Equal(2, line.markers.childCount);
            Near(new Vector3(3, 0, 0), line.markers.GetChild(0).localPosition);
            Near(new Vector3(10, 0, 0), line.markers.GetChild(1).localPosition);

            Transform objects = line.objects;
            line.layers.Add(new LineLayer());
            // A second Awake must add nothing: still two markers, the same Objects child, just
            // Markers and Objects under the line, and the added layer kept.
            gameObject.SendMessage("Awake");
            Assert.Equal(2, line.markers.childCount);
            Assert.Same(objects, line.objects);
            Assert.Equal(2, gameObject.transform.childCount);
            Assert.Equal(2, line.layers.Count);
        }

        [Fact]
        public void ChainFollowsMarkersAndRebuildsOnlyAfterAChange()
        {
            ObjectPlanterLine line = MakeLine((0, 0, 0), (20, 0, 0), (30, -10, 90));

            line.CreateBiarchChain();
            Assert.Equal(2, line.biarcChain.Count);
            // 20 straight from (0, 0) to (20, 0), plus a quarter circle of radius 10 to (30, -10),
            // 5π long.
            Assert.Equal(20.0 + 5.0 * Mathf.PI, line.length, 3);
            Assert.False(line.biarcChain[0][0].m_left);
            Assert.True(line.biarcChain[1][0].m_left);
            Assert.True(line.biarcChain[1][1].m_left);

            // With no marker moved, a second build keeps the same arrays, so the chain is cached
            // until a marker changes.
            BiarcInterpolation.Arc[] first = line.biarcChain[0];
            line.CreateBiarchChain();
            Assert.Same(first, line.biarcChain[0]);

            line.markers.GetChild(0).localPosition = new Vector3(-10, 0, 0);
            line.CreateBiarchChain();
            Assert.NotSame(first, line.biarcChain[0]);
            Assert.Equal(30.0 + 5.0 * Mathf.PI, line.length, 3);

            line.closed = true;
            line.CreateBiarchChain();
            Assert.Equal(3, line.biarcChain.Count);
            // Closing adds a segment from (30, -10) back to (-10, 0), at least their straight
            // distance √(40² + 10²) ≈ 41.2, hence more than 40.
            Assert.True(line.length > 30.0 + 5.0 * Mathf.PI + 40.0);
        }

        [Fact]
        public void SecondArcSideTestsItsOwnRadius()
        {
            ObjectPlanterLine line = MakeLine((0, 0, 0), (30, -10, 90));

            // A straight first arc (radius 0, not left) is followed by a left arc of radius 10, so
            // each arc's side is decided on its own.
            line.CreateBiarchChain();
            Assert.Equal(0.0f, line.biarcChain[0][0].m_radius);
            Assert.Equal(10.0f, line.biarcChain[0][1].m_radius, 3);
            Assert.False(line.biarcChain[0][0].m_left);
            Assert.True(line.biarcChain[0][1].m_left);
        }

        [Fact]
        public void SelectedLineIsDrawnBlueOnTheTerrain()
        {
            Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
            terrain.terrainData = new TerrainData { size = new Vector3(100, 10, 100), heights = new float[,] { { 0, 1 }, { 0, 1 } } };
            // The terrain spans x and z 1000 to 1100, rising from 0 at x 1000 to 10 at x 1100; the
            // line's origin puts the first marker at (1040, 1050).
            terrain.transform.localPosition = new Vector3(1000, 0, 1000);
            ObjectPlanterLine line = MakeLine((-10, 0, 0), (10, 0, 0), (10, 10, 270));
            line.transform.localPosition = new Vector3(1050, 0, 1050);

            Gizmos.lines.Clear();
            line.gameObject.SendMessage("OnDrawGizmosSelected");

            Assert.True(Gizmos.lines.Count > 100);
            foreach ((Vector3 from, Vector3 to, Color color) in Gizmos.lines)
            {
                Assert.Equal(Color.blue, color);
                // Every drawn point sits 0.2 above the terrain at its x and z.
                Assert.Equal(terrain.SampleHeight(from) + 0.2f, from.y, 3);
                Assert.Equal(terrain.SampleHeight(to) + 0.2f, to.y, 3);
            }
            // At x 1040 the ground is 40/100 of 10 = 4, plus the 0.2 lift.
            Near(new Vector3(1040, 4.2f, 1050), Gizmos.lines[0].to);
        }

        [Fact]
        public void DrawingReachesTheLastMarkerOrTheFirstWhenClosed()
        {
            ObjectPlanterLine line = MakeLine((0, 0, 0), (25, 0, 0));

            Gizmos.lines.Clear();
            line.gameObject.SendMessage("OnDrawGizmosSelected");
            // No test's terrain covers the origin, so points sit at 0.2; the last line starts at
            // the last marker when open and at the first when closed.
            Near(new Vector3(25, 0.2f, 0), Gizmos.lines[Gizmos.lines.Count - 1].from);

            line.closed = true;
            Gizmos.lines.Clear();
            line.gameObject.SendMessage("OnDrawGizmosSelected");
            Near(new Vector3(0, 0.2f, 0), Gizmos.lines[Gizmos.lines.Count - 1].from);
        }
    }
}
