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
        [Theory]
        [InlineData("not the game data, cut off by a crash")]
        [InlineData(null)]
        public void UnreadableOrMissingSavedGameDataFallsBackToTheShippedOne(string saved)
        {
            StandIn.Reset();
            var data = Path.Combine(Path.GetTempPath(), "flib-gd-" + Guid.NewGuid().ToString("N"));
            StandIn.PersistentDataPath = data;
            StandIn.ResourcesFolder = Player.Host.FindResources();
            try
            {
                var file = Path.Combine(Application.temporaryCachePath, "gd_bundle.bytes");
                if (saved != null)
                    File.WriteAllBytes(file, global::System.Text.Encoding.ASCII.GetBytes(saved));
                Assert.Equal(saved != null, File.Exists(file));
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
