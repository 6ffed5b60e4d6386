// Does the engine's and the editor's part: builds a small scene, adds the components, selects the
// line so its gizmo is drawn, and prints what came back.
using System;
using UnityEngine;


namespace JALVIVIK.ObjectPlanter.Example
{
    static class Program
    {
        static void Main()
        {
            // A terrain 100 x 100 centred on the origin, rising from 0 to 10 along x.
            Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
            terrain.terrainData = new TerrainData { size = new Vector3(100, 10, 100), heights = new float[,] { { 0, 1 }, { 0, 1 } } };
            terrain.transform.localPosition = new Vector3(-50, 0, -50);

            ObjectPlanterLine line = new GameObject("Line").AddComponent<ObjectPlanterLine>();
            // Awake has already given the line its two default markers, at local (-10, 0, 0) and
            // (10, 0, 0) as the line tests check, so this becomes a third marker, turned 180
            // degrees about y.
            GameObject marker = new GameObject("Marker");
            marker.transform.SetParent(line.markers, false);
            marker.transform.localPosition = new Vector3(10, 0, 10);
            marker.transform.rotation = Quaternion.Euler(0, 180, 0);

            Select(line);
            // Closing the line adds a segment from the last marker back to the first, so the
            // second print shows one more segment and a longer length.
            line.closed = true;
            Select(line);

            ObjectPlanterArea area = new GameObject("Area").AddComponent<ObjectPlanterArea>();
            Console.WriteLine("Area markers:");
            foreach (Transform areaMarker in area.markers)
            {
                Console.WriteLine("  " + areaMarker.position);
            }
            Console.WriteLine("Area layers: " + area.layers.Count);

            GameObject planted = new GameObject("Planted");
            planted.transform.SetParent(line.objects, false);
            // Adding the component already sets its hideFlags to HideInInspector, as the area
            // tests check.
            Console.WriteLine("Planted object's hideFlags: " + planted.AddComponent<FlaggedByObjectPlanter>().hideFlags);
        }

        static void Select(ObjectPlanterLine line)
        {
            // Gizmos.lines is static and only grows, so without clearing it the second call would
            // count and print the first call's lines too.
            Gizmos.lines.Clear();
            line.gameObject.SendMessage("OnDrawGizmosSelected");

            Console.WriteLine(line.closed ? "Closed line:" : "Open line:");
            foreach (Transform marker in line.markers)
            {
                Console.WriteLine("  marker " + marker.position);
            }
            Console.WriteLine("  segments: " + line.biarcChain.Count + ", length: " + line.length.ToString("F2"));
            // The last line's start is the last marker when open and the first marker when closed,
            // as the line tests check.
            Console.WriteLine("  lines drawn: " + Gizmos.lines.Count + ", from " + Gizmos.lines[0].to + " to " + Gizmos.lines[Gizmos.lines.Count - 1].from);
        }
    }
}
