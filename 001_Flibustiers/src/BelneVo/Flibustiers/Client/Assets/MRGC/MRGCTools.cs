/*
 * Reads launch parameters from the process command line and turns them into login payloads.
 * GetCommandLineArgument does the parsing. GetLoginRequest pulls the user id, token and host,
 * stores a non-empty host in PlayerPrefs and builds an MRLoginRequest. GetSideClientLoginData
 * builds side-client data from the same user id.
 */
using System;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace BelneVo.Flibustiers.Client.Assets.MRGC
{
    public class MRGCTools
    {

        /// <summary>
        /// Matching is by prefix on space-separated tokens, so a value that contains spaces is cut
        /// short. For "--host=abc" the result is "abc". A token with no '=', or with more than one,
        /// is passed over, and null is returned if no token fits.
        /// </summary>
        public static string GetCommandLineArgument(string argumentName)
        {
            string[] parameters = Environment.CommandLine.Split(' ');

            foreach( string s in parameters )
            {
                if( s.StartsWith(argumentName) )
                {
                    var pars = s.Split('=');

                    if( pars.Length == 2 )
                    {
                        return pars[1];
                    }
                }
            }

            return null;
        }


        public static MRLoginRequest GetLoginRequest(ClientVersionRequest vers)
        {
            string user_id = GetCommandLineArgument("--sz_pers_id");
            string hash = GetCommandLineArgument("--sz_token");
            string host = GetCommandLineArgument("--host");


            if( !string.IsNullOrEmpty(host) )
            {
                PlayerPrefs.SetString(SettingsHelper.ServerHostnameParamKey, host);
            }

            // A non-empty token is logged as "***"; a null or empty token is logged as it is.
            Debug.LogWarning(string.Format("PARAMS = {0} {1} {2}", user_id, string.IsNullOrEmpty(hash) ? hash : "***", host));

            var login = new MRLoginRequest
            {
		        MRUserId = user_id,
		        OTPHash = hash,
                IPv4 = string.Empty,
                ClientVersion = vers,
                Language = Application.systemLanguage.ToString(),
            };


            return login;
        }


        public static SideClientLoginData GetSideClientLoginData()
        {
            string user_id = GetCommandLineArgument("--sz_pers_id");

            var data = new SideClientLoginData
            {
                MRGLoginData = new MRGSideClientLoginData
                {
                    UserId = user_id,
                },
                SideClientProviderKind = (int)SideClientProviderKind.MRGC,
            };

            return data;
        }
    }

}
