/*
 * Shared helpers: a component that hides itself in the Inspector, triangle and polygon tests on
 * the XZ plane (or Vector2), and terrain queries. Without an explicit terrain, those queries scan
 * Terrain.activeTerrains by their XZ rectangle.
 */
using UnityEngine;


namespace JALVIVIK.ObjectPlanter
{
    [ExecuteInEditMode]
    public class FlaggedByObjectPlanter : MonoBehaviour
    {
        void OnEnable()
        {
            hideFlags = HideFlags.HideInInspector;
        }
    }

    public sealed class Math
    {
        public static float Sign(Vector3 p1, Vector3 p2, Vector3 p3)
        { return (p1.x - p3.x) * (p2.z - p3.z) - (p2.x - p3.x) * (p1.z - p3.z); }

        public static bool IsPointInTriangle(Vector3 point, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            bool b1 = Sign(point, p0, p1) < 0.0f;
            bool b2 = Sign(point, p1, p2) < 0.0f;
            bool b3 = Sign(point, p2, p0) < 0.0f;
            // The point counts as inside when all three edge tests agree, so either winding works.
            // A result of 0 on an edge counts as the non-negative side.
            return ((b1 == b2) && (b2 == b3));

        }

        public static float Determinant(Vector2 u, Vector2 v)
        { return u.x * v.y - u.y * v.x; }

        public static bool CollisionTrianglePoint(Vector2 a, Vector2 b, Vector2 c, Vector2 point)
        {
            Vector2 ab = b - a;
            Vector2 bc = c - b;
            Vector2 ca = a - c;

            // Each test must be strictly > 0, so only counter-clockwise triangles can return true,
            // and points on an edge return false. For example, a=(0,0), b=(1,0), c=(0,1) with
            // point (0.2,0.2) gives 0.2, 0.6 and 0.2.
            if (Determinant(ab, point - a) > 0 && Determinant(bc, point - b) > 0 && Determinant(ca, point - c) > 0)
                return true;

            return false;
        }

        public static bool CheckTriangleFacing(Vector3 v0, Vector3 v1, Vector3 v2)
        {
            Vector3[] vertices = new Vector3[] { v0, v1, v2 };
            float signedAreaX2 = 0f;
            for (int i = 0; i < vertices.Length; ++i)
            {
                int j = (i + 1) % vertices.Length;
                signedAreaX2 += (vertices[j].x - vertices[i].x) * (vertices[j].z + vertices[i].z);
            }
            // The sum is −2 × the signed area, so it returns true for clockwise or zero-area
            // triangles in XZ. For example, (0,0),(1,0),(0,1) sums to −1 and returns false.
            return signedAreaX2 >= 0;
        }

        public static bool CheckPolygonFacing(ref System.Collections.Generic.List<Vector3> vertices)
        {
            float signedAreaX2 = 0f;
            for (int i = 0; i < vertices.Count; ++i)
            {
                int j = (i + 1) % vertices.Count;
                Vector2 v1 = new Vector2(vertices[i].x, vertices[i].z);
                Vector2 v2 = new Vector2(vertices[j].x, vertices[j].z);
                signedAreaX2 += (v2.x - v1.x) * (v2.y + v1.y);
            }
            return signedAreaX2 >= 0;
        }
    }

    public class TerrainTools
    {
        public static Vector3 GetGroundPosition(Vector3 position, Terrain terrain = null)
        {
            if (terrain != null)
            {
                float y = terrain.SampleHeight(position);

                return new Vector3(position.x, y, position.z);
            }

            foreach (Terrain t in Terrain.activeTerrains)
            {
                Vector3 tpos = t.transform.position;
                Vector3 tsiz = t.terrainData.size;

                // There is no break, so the last covering terrain sets y; if none covers the
                // point, the input y is kept.
                if (position.x >= tpos.x && position.z >= tpos.z && position.x <= tpos.x + tsiz.x && position.z <= tpos.z + tsiz.z)
                {
                    position.y = t.SampleHeight(position);
                }
            }

            return position;
        }

        public static float GetGroundHeight(Vector3 position, Terrain terrain = null)
        {
            if (terrain != null)
            {
                return terrain.SampleHeight(position);
            }

            foreach (Terrain t in Terrain.activeTerrains)
            {
                Vector3 tpos = t.transform.position;
                Vector3 tsiz = t.terrainData.size;

                if (position.x >= tpos.x && position.z >= tpos.z && position.x <= tpos.x + tsiz.x && position.z <= tpos.z + tsiz.z)
                {
                    // Unlike GetGroundPosition, this returns the first covering terrain, or 0 when
                    // none covers the point.
                    return t.SampleHeight(position);
                }
            }

            return 0;
        }

        public static Vector3 GetNormal(float x, float y, Terrain terrain = null)
        {
            if (terrain != null)
            {
                return terrain.terrainData.GetInterpolatedNormal(x, y);
            }

            foreach (Terrain t in Terrain.activeTerrains)
            {
                Vector3 tpos = t.transform.position;
                Vector3 tsiz = t.terrainData.size;

                if (x >= tpos.x && y >= tpos.z && x <= tpos.x + tsiz.x && y <= tpos.z + tsiz.z)
                {
                    // World X and Z are mapped to the terrain's 0–1 range; a terrain at x = 100
                    // with width 200 maps 150 to 0.25. An explicit terrain gets x and y
                    // unconverted.
                    x = (x - tpos.x) / tsiz.x;
                    y = (y - tpos.z) / tsiz.z;

                    return t.terrainData.GetInterpolatedNormal(x, y);
                }
            }

            return Vector3.up;
        }

        public static Terrain Get(Vector3 pos)
        {
            foreach (Terrain t in Terrain.activeTerrains)
            {
                Vector3 size = new Vector3(t.terrainData.size.x, 1, t.terrainData.size.z);
                // pos is flattened to y = 0 against a footprint box at y = 0, so only X and Z
                // decide. The first containing terrain is returned.
                Bounds bound = new Bounds(new Vector3(t.transform.position.x + size.x / 2, 0, t.transform.position.z + size.z / 2), size);

                if (bound.Contains(new Vector3(pos.x, 0, pos.z)))
                {
                    return t;
                }
            }

            return null;
        }
    }
}
