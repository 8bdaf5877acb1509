/*
 * Records what the server reported about itself: game-data version and URL, server build, and
 * capability strings that the Supports properties test with Contains. Until Init runs, the version
 * is -1 and DEBUG is the sole capability. Init overwrites all four fields from a ServerVersion
 * response and then raises CheatsChanged with the new cheats flag when it has subscribers.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ServerInfo
    {
        private long _gdVersion;

        private string _gdUrl;

        private string _serverBuild;

        private List<string> _capabilities;

        public ServerInfo()
        {
            _gdVersion = -1L;
            _capabilities = new List<string>
            {
                "DEBUG"
            };
        }

        public long GdVersion => _gdVersion;

        public string GdUrl => _gdUrl;

        public string ServerBuild => _serverBuild;

        public bool SupportsDebug => _capabilities.Contains("DEBUG");

        public bool SupportsCheats => _capabilities.Contains("CHEATS");

        public bool SupportsTutorial => _capabilities.Contains("TUTORIAL");

        public event Action<bool> CheatsChanged;

        public void Init(ServerVersion response)
        {
            _gdVersion = response.GDVersion;
            _capabilities = response.Capabilities;
            _gdUrl = response.GDPath;
            _serverBuild = response.ServerBuild;
            if (CheatsChanged != null)
            {
                CheatsChanged(SupportsCheats);
            }
        }
    }
}
