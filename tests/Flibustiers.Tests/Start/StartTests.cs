using System.Linq;
using Xunit;

namespace Flibustiers.Tests
{
    /// <summary>
    /// The start as a new player makes it: the Player host boots the game on the engine stand-in
    /// against the game-server stand-in on a loopback port, and the game registers, logs in, loads
    /// its state and enters the city (GameRun waits for the city and ClientInitialized).
    /// </summary>
    [Collection("Engine")]
    public class StartTests
    {
        [Fact]
        public void NewPlayerReachesTheCity()
        {
            using var run = new GameRun();

            var calls = run.Server.Calls.Select(call => call.MethodName).ToList();
            Assert.Contains("Register", calls);
            Assert.True(calls.IndexOf("Register") < calls.IndexOf("Login"));
            Assert.True(calls.IndexOf("GetFullState") < calls.IndexOf("ClientInitialized"));
        }
    }
}
