using UnityEngine;
using Xunit;

// The engine's static state (gizmo lines, active terrains) is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]


namespace JALVIVIK.ObjectPlanter.Tests
{
    static class Assertions
    {
        public static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", got " + actual);
        }
    }
}
