using System;
using System.IO;
using Flibustiers.Client.Assets.System.Scripts.Core.ResourceSystem;
using UnityEngine;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// The start loads the saved game data before asking the server for newer; a saved file that is
    /// missing or can't be read falls back to the game data shipped in Resources (GD/gd_bundle).
    /// </summary>
    [Collection("Engine")]
    public class GameDataLoadTests
    {
        [Fact]
        public void UnreadableSavedGameDataFallsBackToTheShippedOne()
        {
            StandIn.Reset();
            var data = Path.Combine(Path.GetTempPath(), "flib-gd-" + Guid.NewGuid().ToString("N"));
            StandIn.PersistentDataPath = data;
            StandIn.ResourcesFolder = Player.Host.FindResources();
            try
            {
                File.WriteAllBytes(Path.Combine(Application.temporaryCachePath, "gd_bundle.bytes"), global::System.Text.Encoding.ASCII.GetBytes("not the game data, cut off by a crash"));
                var loader = new ClientInternalDataLoader();

                loader.LoadGD();

                Assert.True(loader.GetGdVersion() > 0);
                Assert.NotEmpty(loader.LoadLevelRequirements());
            }
            finally
            {
                StandIn.Reset();
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void NoSavedGameDataLoadsTheShippedOne()
        {
            StandIn.Reset();
            var data = Path.Combine(Path.GetTempPath(), "flib-gd-" + Guid.NewGuid().ToString("N"));
            StandIn.PersistentDataPath = data;
            StandIn.ResourcesFolder = Player.Host.FindResources();
            try
            {
                Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "gd_bundle.bytes")));
                var loader = new ClientInternalDataLoader();

                loader.LoadGD();

                Assert.True(loader.GetGdVersion() > 0);
                Assert.NotEmpty(loader.LoadLevelRequirements());
            }
            finally
            {
                StandIn.Reset();
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
            }
        }
    }
}
