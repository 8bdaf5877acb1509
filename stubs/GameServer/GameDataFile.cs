// Stand-in for the game server: data/gamedata.json, the server's version and the game data.
using BelneVo.Flibustiers.Common.Api;

namespace GameServer
{
    public class GameDataFile
    {
        /// <summary>GDVersion and ApiVersion are taken from Header.</summary>
        public ServerVersion ServerVersion { get; set; }
        public GDBundleHeader Header { get; set; }
        public GDBundle Bundle { get; set; }
    }
}
