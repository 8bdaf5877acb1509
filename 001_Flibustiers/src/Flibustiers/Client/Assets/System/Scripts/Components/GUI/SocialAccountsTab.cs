/*
 * Tab listing the player's social account links next to a summary of the player. Activation
 * subscribes to social id changes for the tab's lifetime and refreshes once. Each refresh fills
 * the user widget at once and asks the social manager for the linked accounts asynchronously. When
 * they arrive, the server list is extended with placeholder entries for platforms that are not in
 * it, and the collection is rebound so that each entry is handed to a SocialServiceItemWidget.
 */
using UnityEngine;
using System.Collections.Generic;
using Flibustiers.Client.Assets.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Core;
using Map.Objects;
using PrireVo.WebGL;
using SocialId = PrireVo.WebGL.SocialId;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using System;
using System.Linq;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class SocialAccountsTab : ATab
    {
        /// <summary>
        /// Only MRG is returned here, so the GPS branch in CanLinkPlayCenter is never
        /// reached.
        /// </summary>
        [Binding.Bindable(ReturnType = typeof(SocialPlatformKind))]
        private Enum SocialKind => SocialPlatformKind.MRG;

        /// <summary>
        /// A new collection wraps the current list on every read, so reassigning m_accountsList is
        /// picked up by the next rebind.
        /// </summary>
        [Binding.Bindable]
        private Binding.Collection SocialCollection => new Binding.Collection(m_accountsList);

        /// <summary>
        /// True while the list is empty, which includes the time before the first accounts response
        /// arrives.
        /// </summary>
        [Binding.Bindable] private bool NoData => m_accountsList.Count == 0;

        [SerializeField]
        private LinkedUserWidget _userWidget;

        private List<SocialLinkInfo> m_accountsList = new List<SocialLinkInfo>();

        private bool CanLinkFacebook()
        {
            var socialLinkInfo = GetLinkInfo(SocialPlatformKind.FB);
            // Facebook linking is offered only outside WebGL, and only when no FB entry is
            // present.
            return Application.platform != RuntimePlatform.WebGLPlayer && socialLinkInfo == null;
        }
        
        private bool CanLinkPlayCenter()
        { 
            switch ((SocialPlatformKind)SocialKind)
            {
                case SocialPlatformKind.MRG:
                case SocialPlatformKind.GPS:
                    var socialLinkInfo = GetLinkInfo((SocialPlatformKind)SocialKind);
                    return (socialLinkInfo == null);
                default:
                    return false;
            }
        }


        private SocialLinkInfo GetLinkInfo(SocialPlatformKind kind)
        {
            // Returns the first entry whose kind id matches, or null when none does.
            return m_accountsList.Where(info => info.SocialLinkKindId == (int)kind).FirstOrDefault();
        }

        protected override void ActivateCore(object data)
        {
            // Every later social id change calls UpdateTab again, so each such change requests the
            // account list anew.
            Game.State.SocialManager.ListenSocialIdChanged(Lifetime, UpdateTab);

            UpdateTab();
        }

        private void UpdateTab(SocialIdList idList = null)
        {
            var userInfo = new LinkedUser
            {
                Name = Game.State.StartUserInfo.UserName,
                CitadelLevel = Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Citadel),
                Influence = (long)Game.State.Inventory.Influence.Count,
                Kingdom = Game.State.MapManager.Context.CurrentKingdomId,
                UserId = Game.State.StartUserInfo.UserId
            };
            
            _userWidget.Init(userInfo);
            
            // The accounts arrive later. The RebindAll below still binds the previous list, and
            // SetSocialAccounts rebinds once the list is replaced.
            Game.State.SocialManager.GetLinkedSocialAccounts().Then(SetSocialAccounts);
            
            RebindAll();
        }

        private void SetSocialAccounts(LinkedSocialAccounts accounts)
        {

            m_accountsList = accounts.SocialAccsList;
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                SocialLinkInfo socialLinkInfo = new SocialLinkInfo();
                // On WebGL the host platform named in the iframe parameters is added as an entry
                // when the server list lacks it.
                switch (IFrameParameters.SocialId)
                {
                    case SocialId.Vk:
                        socialLinkInfo.SocialLinkKindId = (int)SocialPlatformKind.VK;
                        break;
                    case SocialId.Fb:
                        socialLinkInfo.SocialLinkKindId = (int)SocialPlatformKind.FB;
                        break;
                    case SocialId.Ok:
                        socialLinkInfo.SocialLinkKindId = (int)SocialPlatformKind.OK;
                        break;
                    case  SocialId.MRGC:
                        socialLinkInfo.SocialLinkKindId = (int)SocialPlatformKind.MoyMir;
                        break;
                    default:
                        // An unknown host platform adds no entry of its own; the server list is
                        // bound as received.
                        MakeBindReadyAndRebindAll();
                        return;
                }
                var socialLinkKind = GetLinkInfo((SocialPlatformKind)socialLinkInfo.SocialLinkKindId);

                if (socialLinkKind == null)
                {
                    m_accountsList.Add(socialLinkInfo);
                }
            }
            else
            {
                if (CanLinkFacebook())
                {
                    SocialLinkInfo socialLinkInfo = new SocialLinkInfo() {SocialLinkKindId = (int)SocialPlatformKind.FB};
                    m_accountsList.Add(socialLinkInfo);
                }

                if (CanLinkPlayCenter() )
                {
                    // Entries added here carry only a kind id and are added only for platforms
                    // absent from the server list.
                    SocialLinkInfo socialLinkInfo = new SocialLinkInfo() {SocialLinkKindId = Convert.ToInt32((SocialPlatformKind)SocialKind)};
                    m_accountsList.Add(socialLinkInfo);
                }
            }

            MakeBindReadyAndRebindAll();
        }
        
        public void SetupSocialCollection(GameObject obj, object data, bool isNew)
        {
            SocialServiceItemWidget socialItemWidget =  obj.GetComponent<SocialServiceItemWidget>();
            // The data comes from the bound collection; anything that is not a SocialLinkInfo
            // reaches Init as null through the as cast.
            socialItemWidget.Init(data as SocialLinkInfo);
        }
    }
}
