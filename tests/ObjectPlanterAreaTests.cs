/*
 * Checks that adding an area component sets up a Markers child with three markers, an Objects
 * child and one layer, and that adding the planted-object flag hides that object from the
 * inspector.
 */
using UnityEngine;
using Xunit;
using static JALVIVIK.ObjectPlanter.Tests.Assertions;


namespace JALVIVIK.ObjectPlanter.Tests
{
    public class ObjectPlanterAreaTests
    {
        [Fact]
        public void AwakeCreatesThreeMarkersObjectsAndLayer()
        {
            ObjectPlanterArea area = new GameObject("Area").AddComponent<ObjectPlanterArea>();

            Assert.Same(area.transform.Find("Markers"), area.markers);
            Assert.Equal(3, area.markers.childCount);
            // The defaults lie 120 degrees apart on a circle of radius 10: 10·cos 60° = 5, and
            // 10·sin 60° on either side along z.
            Near(new Vector3(-10, 0, 0), area.markers.GetChild(0).localPosition);
            Near(new Vector3(5, 0, -10 * Mathf.Sin(Mathf.PI / 3)), area.markers.GetChild(1).localPosition);
            Near(new Vector3(5, 0, 10 * Mathf.Sin(Mathf.PI / 3)), area.markers.GetChild(2).localPosition);
            Assert.Same(area.transform.Find("Objects"), area.objects);
            Assert.Single(area.layers);
        }

        [Fact]
        public void FlaggedObjectHidesItselfFromTheInspector()
        {
            FlaggedByObjectPlanter flag = new GameObject("Planted").AddComponent<FlaggedByObjectPlanter>();

            Assert.Equal(HideFlags.HideInInspector, flag.hideFlags);
        }
    }
}
