// A plain stand-in for the game engine, not the engine: terrains and gizmo lines, with only the
// members src/ calls and those the host's side needs to set them up and read them.
using System.Collections.Generic;


namespace UnityEngine
{
    public class Terrain : MonoBehaviour
    {
        static readonly List<Terrain> s_active = new List<Terrain>();

        // Each terrain component added to a game object counts as active.
        public static Terrain[] activeTerrains { get { return s_active.ToArray(); } }

        public TerrainData terrainData { get; set; }

        public Terrain()
        {
            s_active.Add(this);
        }

        // World height of the surface at the point's x and z.
        public float SampleHeight(Vector3 worldPosition)
        {
            Vector3 origin = transform.position;
            Vector3 size = terrainData.size;
            float height, slopeX, slopeZ;
            terrainData.Sample((worldPosition.x - origin.x) / size.x, (worldPosition.z - origin.z) / size.z, out height, out slopeX, out slopeZ);
            return origin.y + height;
        }
    }

    public class TerrainData
    {
        // Width, height and length.
        public Vector3 size = Vector3.one;

        // The host's side: heights from 0 to 1, indexed [z, x] over an evenly spaced grid.
        public float[,] heights = new float[2, 2];

        // x and y run from 0 to 1 across the terrain.
        public Vector3 GetInterpolatedNormal(float x, float y)
        {
            float height, slopeX, slopeZ;
            Sample(x, y, out height, out slopeX, out slopeZ);
            Vector3 normal = new Vector3(-slopeX, 1.0f, -slopeZ);
            return normal * (1.0f / normal.magnitude);
        }

        // Height above the terrain's base, interpolated between the four grid points around
        // (u, v), and its slope along world x and z.
        internal void Sample(float u, float v, out float height, out float slopeX, out float slopeZ)
        {
            int rows = heights.GetLength(0);
            int columns = heights.GetLength(1);
            float gx = System.Math.Clamp(u, 0.0f, 1.0f) * (columns - 1);
            float gz = System.Math.Clamp(v, 0.0f, 1.0f) * (rows - 1);
            int x0 = System.Math.Min((int)gx, columns - 2);
            int z0 = System.Math.Min((int)gz, rows - 2);
            float fx = gx - x0;
            float fz = gz - z0;

            float h00 = heights[z0, x0] * size.y;
            float h10 = heights[z0, x0 + 1] * size.y;
            float h01 = heights[z0 + 1, x0] * size.y;
            float h11 = heights[z0 + 1, x0 + 1] * size.y;

            float near = h00 + (h10 - h00) * fx;
            float far = h01 + (h11 - h01) * fx;
            height = near + (far - near) * fz;
            slopeX = ((h10 - h00) * (1.0f - fz) + (h11 - h01) * fz) * (columns - 1) / size.x;
            slopeZ = (far - near) * (rows - 1) / size.z;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        // The host's side reads and clears the lines drawn.
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3 from, Vector3 to, Color color)>();

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            lines.Add((from, to, color));
        }
    }
}
