/*
 * Awake finds or creates the "Markers" and "Objects" children, adds markers until there are at
 * least three, and adds one default layer when the list is empty. Existing children and layers are
 * kept as they are.
 */
using UnityEngine;
using System.Collections.Generic;


namespace JALVIVIK.ObjectPlanter
{
    [ExecuteInEditMode]
    [SelectionBase]
    public class ObjectPlanterArea : MonoBehaviour
    {
        [HideInInspector]
        public bool combineMeshes = false;

        [HideInInspector]
        public bool addTreesToTerrain = false;
        
        Transform m_markers = null;
        public Transform markers { get { return m_markers; } }
        Transform m_objects = null;
        public Transform objects { get { return m_objects; } }

        public int randomSeed;

        public AreaLayer layer = new AreaLayer();
        public List<AreaLayer> layers = new List<AreaLayer>();

        public static string version = "1.2.195";
        void Awake()
        {
            m_markers = transform.Find("Markers");
            if (markers == null)
            {
                GameObject l_markers = new GameObject("Markers");
                m_markers = l_markers.transform;
                m_markers.SetParent(gameObject.transform, false);
                m_markers.localPosition = Vector3.zero;
            }

            // Only the missing markers are made. With no markers, i runs 3, 2, 1, so yaws of 360°,
            // 240° and 120° are applied to (-10, 0, 0), giving an equilateral triangle 10 units
            // from the centre. With three or more children the loop does nothing.
            for (int i = 3 - markers.transform.childCount; i > 0; --i)
            {
                GameObject point = new GameObject();
                point.transform.SetParent(markers.transform, false);
                point.transform.localPosition = Quaternion.Euler(0.0f, 120.0f * i, 0.0f) * Vector3.left * 10;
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

            if (layers.Count == 0)
            {
                // The default layer's density is set to 0, not the class default of 10, and its
                // other values are set to neutral ones.
                var default_layer = new AreaLayer();
                default_layer.sourceObject = null;
                default_layer.density = 0;
                default_layer.minScale = 1.0f;
                default_layer.maxScale = 1.0f;
                default_layer.offsetYmin = 0.0f;
                default_layer.offsetYmax = 0.0f;
                layers.Add(default_layer);
            }
        }
    }

    /// <summary>
    /// Serialized settings for one layer of an area: the source object, its density, and the
    /// min/max ranges for Y offset and scale.
    /// </summary>
    [System.Serializable]
    public class AreaLayer
    {
        public GameObject sourceObject;
        [Tooltip("Object / 10000 m²")] public int density = 10;
        public float offsetYmin = 0.0f;
        public float offsetYmax = 0.0f;
        public float minScale = 1.0f;
        public float maxScale = 1.0f;
    }
}
