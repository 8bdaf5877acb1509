// Stand-in for the game server: data/user.json, the one user it knows.
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

namespace GameServer
{
    public class UserFile
    {
        /// <summary>The login token Register hands out and Login accepts.</summary>
        public string Token { get; set; }
        public LicenseAgreementVersion LicenseAgreement { get; set; }
        public UserFullState State { get; set; }
        /// <summary>Suggested quests the user has completed and not yet claimed.</summary>
        public List<string> CompletedQuests { get; set; } = new List<string>();
    }
}
