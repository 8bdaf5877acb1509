/*
 * Checks ResourceManager's prefab handling. Asking for the same path twice returns the same result
 * object, and a load finishes within a few StandIn frames and calls back exactly once. A released
 * instance is deactivated and then handed out again by the next Instantiate.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;
using Xunit;

namespace Flibustiers.Tests
{
    [Collection("Engine")]
    public class ResourceManagerTests
    {
        /// <summary>
        /// An empty component that gives CoroutineProvider the MonoBehaviour it is built from.
        /// </summary>
        private class Host : MonoBehaviour
        {
        }

        [Fact]
        public void ReleasedInstanceIsHandedOutAgain()
        {
            StandIn.Reset();
            try
            {
                var host = new GameObject("Host").AddComponent<Host>();
                var resources = new ResourceManager(new CoroutineProvider(host));
                var result = resources.GetPrefab("Prefabs/City/Building");
                Assert.Same(result, resources.GetPrefab("Prefabs/City/Building"));

                var loaded = 0;
                result.LoadAsync(EternalLifetime.Instance, r => loaded++);
                // Three frames let the load finish; by then the callback has run exactly once.
                for (var i = 0; i < 3; i++)
                {
                    StandIn.Frame();
                }
                Assert.Equal(1, loaded);
                Assert.False(result.IsError);

                var first = result.Instantiate<Transform>(host.transform);
                Assert.True(result.IsInstantiated(first.gameObject));

                // Release deactivates the instance and keeps it for reuse rather than destroying
                // it.
                result.Release(first);
                Assert.False(result.IsInstantiated(first.gameObject));
                Assert.False(first.gameObject.activeSelf);

                var second = result.Instantiate<Transform>(host.transform);
                Assert.Same(first, second);
                Assert.True(second.gameObject.activeSelf);

                // A load asked for after it finished answers at once.
                result.LoadAsync(EternalLifetime.Instance, r => loaded++);
                Assert.Equal(2, loaded);
            }
            finally
            {
                StandIn.Reset();
            }
        }
    }
}
