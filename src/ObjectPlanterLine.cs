/*
 * Keeps a line of markers under a "Markers" child and turns each consecutive marker pair into a
 * biarc lying in the y = 0 plane; callers sample the result with BiarcInterpolation.Interpolate.
 * CreateBiarchChain rebuilds biarcChain and length only when the object, the marker parent or a
 * marker has moved, using Transform.hasChanged. OnDrawGizmosSelected calls it before drawing the
 * curve draped over the terrain. Setting closed raises hasChanged, so the next rebuild adds or
 * removes the segment from the last marker back to the first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace JALVIVIK.ObjectPlanter
{
    [ExecuteInEditMode]
    [SelectionBase]
    public class ObjectPlanterLine : MonoBehaviour
    {
        [HideInInspector]
        public bool combineMeshes = false;

        [SerializeField] Transform m_markers = null;
        public Transform markers { get { return m_markers; } }
        Transform m_objects = null;
        public Transform objects { get { return m_objects; } }

        public int randomSeed;

        public List<LineLayer> layers = new List<LineLayer>();

        [Tooltip("Empty string: random order")] public string pattern = string.Empty;
        [Tooltip("Use this number to set the number of clones for count base cloning. The clones will be placed with uniform gaps.\nSet this value to zero to activate distance based cloning. Don't forget to set 'Cloning Distance' value for the objects in this case.")]
        public int count = 5;
        public bool align = true;

        /// <summary>
        /// Sum of both arc lengths of every segment; it changes only when CreateBiarchChain
        /// rebuilds.
        /// </summary>
        double m_length = 0.0;
        public double length { get { return m_length; } }
        [SerializeField] [HideInInspector] bool m_closed = false;

        /// <summary>
        /// One entry per marker pair in marker order, each holding that pair's first and second
        /// arc.
        /// </summary>
        public List<BiarcInterpolation.Arc[]> biarcChain = new List<BiarcInterpolation.Arc[]>();

        public static string version = "1.2.195";

        public bool closed
        {
            get { return m_closed; }
            set
            {
                if (m_closed != value)
                {
                    // Without raising hasChanged, toggling closed would leave the cached chain
                    // with the old segment count.
                    transform.hasChanged = true;
                    m_closed = value;
                }                
            }
        }

        void Awake()
        {
            // markers
            m_markers = transform.Find("Markers");

            if (markers == null)
            {
                GameObject l_markers = new GameObject("Markers");
                m_markers = l_markers.transform;
                m_markers.SetParent(transform, false);
                m_markers.localPosition = Vector3.zero;
                m_markers.localScale = Vector3.one;
                m_markers.rotation = Quaternion.identity;
            }

            // Creates only the markers needed to reach two. With none, i = 2 places the first at
            // local (-10, 0, 0) and i = 1 places the second at (10, 0, 0).
            for (int i = 2 - markers.transform.childCount; i > 0; --i)
            {
                // Instantiate the marker
                GameObject point = new GameObject("Marker");
                point.transform.SetParent(markers.transform, false);
                point.transform.localPosition = Vector3.left * (i == 1 ? -1 : 1) * 10;
            }

            m_objects = transform.Find("Objects");
            if (m_objects == null)
            {
                GameObject objects = new GameObject("Objects");
                m_objects = objects.transform;
                m_objects.SetParent(transform, false);
                m_objects.localPosition = Vector3.zero;
                m_objects.rotation = Quaternion.identity;
                m_objects.localScale = Vector3.one;
            }

            // These assignments match LineLayer's field initializers, and scaleLock keeps its
            // default of true.
            if (layers.Count == 0)
            {
                var default_layer = new LineLayer();
                default_layer.sourceObject = null;
                default_layer.cloningDistance = 0.0;
                default_layer.rotation = Vector3.zero;
                default_layer.scale = Vector3.one;
                default_layer.offsetMin = Vector3.zero;
                default_layer.offsetMax = Vector3.zero;
                default_layer.rotationMin = Vector3.zero;
                default_layer.rotationMax = Vector3.zero;
                default_layer.scaleMinLocked = 1.0f;
                default_layer.scaleMaxLocked = 1.0f;
                default_layer.scaleMin = Vector3.one;
                default_layer.scaleMax = Vector3.one;
                layers.Add(default_layer);
            }
        }


        void OnDrawGizmosSelected()
        {
            CreateBiarchChain();

            Gizmos.color = Color.blue;
            Vector3 current, last = new Vector3();
            // Aims for about 300 samples along the whole line, but never closer than 0.1 units
            // apart; a 60-unit line gives 0.2 and a 20-unit line gives 0.1.
            float interval = Mathf.Max((float)length / 300.0f, 0.1f);
            float total = 0.0f;

            foreach(BiarcInterpolation.Arc[] chain in biarcChain)
            {
                // Dividing by the segment length turns the world spacing into a fraction of this
                // segment, so spacing stays even across segments of different lengths. A
                // zero-length segment gives an infinite step, only one sample and no leftover.
                float step = interval / (chain[0].m_arcLen + chain[1].m_arcLen);

                // total is the fraction within the current segment. It starts with the overshoot
                // left from the previous segment, so samples keep even world spacing across marker
                // boundaries.
                while (total < 1.0f)
                {
                    current = TerrainTools.GetGroundPosition(BiarcInterpolation.Interpolate(chain[0], chain[1], total)) + Vector3.up * 0.2f;
                    total += step;

                    // last starts at Vector3.zero, so the first sample only sets last and draws
                    // nothing.
                    if (last != Vector3.zero)
                    {
                        Gizmos.DrawLine(current, last);
                    }

                    last = current;
                }

                // Each segment ends on its exact end point, so the curve reaches every marker even
                // when the step overshoots.
                current = TerrainTools.GetGroundPosition(BiarcInterpolation.Interpolate(chain[0], chain[1], 1.0f)) + Vector3.up * 0.2f;
                Gizmos.DrawLine(current, last);
                last = current;
                // Carries the overshoot forward, so a total of 1.03 becomes 0.03. An infinite
                // total from a zero-length segment restarts at 0.
                total = float.IsInfinity(total) ? 0.0f : total - 1.0f;
            }
        }

        public void CreateBiarchChain()
        {
            // Every hasChanged flag is read and cleared on each call, even when nothing is
            // rebuilt, so the next call sees only later moves.
            bool changed = transform.hasChanged;
            transform.hasChanged = false;

            if (!markers) return;

            changed |= markers.hasChanged;
            markers.hasChanged = false;
            foreach (Transform marker in markers)
            {
                changed |= marker.hasChanged;
                marker.hasChanged = false;
            }

            if (biarcChain.Count != 0 && !changed)
                return;

            biarcChain.Clear();

            double new_length = 0.0;

            // An open line with n markers has n − 1 segments and a closed one has n, with j
            // wrapping to marker 0. A single marker on a closed line gives one zero-length segment
            // to itself.
            for (int i = 0; i < markers.childCount - (closed ? 0 : 1); i++)
            {
                int j = i + 1;
                if (j == markers.childCount) j = 0;
                Transform marker1 = markers.GetChild(i);
                // Heights are dropped and tangents use only the marker's yaw applied to
                // Vector3.right, so every arc lies in the y = 0 plane. The gizmo code adds terrain
                // height afterwards.
                Vector3 p1 = new Vector3(marker1.position.x, 0, marker1.position.z);
                Vector3 t1 = Quaternion.Euler(0, marker1.rotation.eulerAngles.y, 0) * Vector3.right;

                Transform marker2 = markers.GetChild(j);
                Vector3 p2 = new Vector3(marker2.position.x, 0, marker2.position.z);
                Vector3 t2 = Quaternion.Euler(0, marker2.rotation.eulerAngles.y, 0) * Vector3.right;

                BiarcInterpolation.Arc arc1;
                BiarcInterpolation.Arc arc2;

                BiarcInterpolation.ComputeArcs(out arc1, out arc2, p1, t1, p2, t2);

                new_length += arc1.m_arcLen + arc2.m_arcLen;

                Vector3 refPoint = p1 + marker1.right;
                // m_left is the sign of the XZ cross product of the marker's right vector with the
                // vector to the arc centre, and is forced false for straight arcs. For example,
                // right = (1,0,0) with the centre 1 unit toward −z gives 1·(−1) − 0·0 = −1 < 0, so
                // it is true. The second arc uses −right and the opposite comparison.
                arc1.m_left = ((refPoint.x - p1.x) * (arc1.m_center.z - p1.z) - (refPoint.z - p1.z) * (arc1.m_center.x - p1.x) < 0) && arc1.m_radius != 0;
                refPoint = p2 - marker2.right;
                arc2.m_left = ((refPoint.x - p2.x) * (arc2.m_center.z - p2.z) - (refPoint.z - p2.z) * (arc2.m_center.x - p2.x) > 0) && arc2.m_radius != 0;

                biarcChain.Add(new BiarcInterpolation.Arc[] { arc1, arc2 });
            }

            m_length = new_length;
        }
    }

    [System.Serializable]
    public class LineLayer
    {
        public GameObject sourceObject;
        [Tooltip("Use this value to give the repeating interval size for distance based cloning.\nSet 'Count' to zero to activate distance based cloning. If 'Count' is not zero this value will not be used because count based cloning is active!")] public double cloningDistance = 0.0;
        public Vector3 rotation = Vector3.zero;
        public Vector3 scale = Vector3.one;
        public Vector3 offsetMin = Vector3.zero;
        public Vector3 offsetMax = Vector3.zero;
        public Vector3 rotationMin = Vector3.zero;
        public Vector3 rotationMax = Vector3.zero;
        public Vector3 scaleMin = Vector3.one;
        public Vector3 scaleMax = Vector3.one;
        public float scaleMinLocked = 1.0f;
        public float scaleMaxLocked = 1.0f;
        public bool scaleLock = true;
    }
}
