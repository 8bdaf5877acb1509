/*
 * Popup with the details of one kingdom, shown from a KingdomInfoCroppedEx. Show sets up the
 * top-alliance widget and the emblem, works out whether the player can migrate there, and asks for
 * the kingdom's top ten players. That list is rebound when it arrives, and SetupTopUsers fills its
 * rows. KingdomInfoCroppedEx pairs the kingdom info with a number and gives each kingdom id a
 * fixed color.
 */
using Binding;
using BelneVo.Flibustiers.Client.Assets.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class KingdomInfoContent : PopupContent
    {
        [SerializeField] private GenericAllianceInfoWidget _allianceInfoWidget;
        [SerializeField] private BelneVo.Flibustiers.Client.Assets.Scripts.Components.GUI.Kingdom.KingdomEmblemPrefab _emblemPrefab;

        private KingdomInfoCroppedEx _kingdomInfo;
        private List<UserInfoCropped> _topUserList = new List<UserInfoCropped>();

        /// <summary>
        /// The bindables read _kingdomInfo without a null check, so binding happens only after Show
        /// has set it.
        /// </summary>
        [Bindable]
        private string KingdomName => _kingdomInfo.Info.KingdomId.GetKingdomLocalizedName();

        [Bindable]
        private bool ShowTopAlliance => _kingdomInfo.Info.TopAlliance != null;

        [Bindable]
        private string Influence => _kingdomInfo.Info.Stats.AverageTopInfluence.ToCommaString();

        [Bindable]
        private string Population => _kingdomInfo.Info.Stats.KingdomPopulation.ToCommaString();

        /// <summary>
        /// A creation time of zero or less means no date is known, and the date row is hidden.
        /// </summary>
        [Bindable]
        private bool ShowCreatedDate => _kingdomInfo.Info.Stats.CreationTimeInUTC > 0;

        [Bindable]
        private string Created => _kingdomInfo.Info.Stats.CreationTimeInUTC > 0
            ? _kingdomInfo.Info.Stats.CreationTimeInUTC.ToDayMonthYearString()
            : string.Empty;

        [Bindable]
        private string CantMigrateReasons { get; set; }

        [Bindable(ReturnType = typeof(KingdomActionKind))]
        private Enum ActionType { get; set; }

        /// <summary>
        /// An empty list binds as the default collection.
        /// </summary>
        [Bindable]
        private Collection TopPlayers => _topUserList.Count == 0 ? default(Collection) : new Collection(_topUserList);

        protected override void Show(object data)
        {
            // Data of any other type leaves the popup unshown.
            _kingdomInfo = data as KingdomInfoCroppedEx;
            if (_kingdomInfo != null)
            {
                if (_kingdomInfo.Info.TopAlliance != null)
                {
                    _allianceInfoWidget.Initialize(_kingdomInfo.Info.TopAlliance.AllianceId, false, false);
                }

                Init();
                GetTopUsersByKingdom();
                _emblemPrefab.Init(_kingdomInfo);
                SetPrefabPreview(_emblemPrefab.gameObject);
                _title = KingdomName;
                base.Show(data);
            }
        }

        private void GetTopUsersByKingdom()
        {
            // Asks for the first ten entries of this kingdom's ranking.
            var request = new RequestRange
            {
                Start = 0,
                Limit = 10,
                Kingdom = _kingdomInfo.Info.KingdomId
            };

            Game.Rpc.GetTopUsers(request)
                .Then(responce =>
                {
                    _topUserList = responce.TopUsers;
                    RaisePropertyChanged(nameof(TopPlayers));
                });
        }

        public void SetupTopUsers(GameObject obj, object data, bool isNew)
        {
            var item = obj.GetComponent<RankingUsersTabItem>();
            var userInfo = data as UserInfoCropped;

            if (item != null && userInfo != null)
            {
                // Rank is the position in the received list plus one, and the third argument marks
                // the player's own row.
                item.Init(userInfo, _topUserList.IndexOf(userInfo) + 1,
                    Equals(userInfo.UserId, Game.State.StartUserInfo.UserId));
            }
        }

        private void Init()
        {
            // Distinct drops repeated reasons, so [A, A, B] gives two lines.
            List<CantMigrateReason> reasonsList = Game.State.KingdomsMapManager.GetCantMigrateReasonList(_kingdomInfo)
                .Distinct()
                .ToList();
            CantMigrateReasons = string.Empty;

            // The player's native kingdom takes precedence over any reasons; otherwise, having no
            // reasons means migration is allowed.
            if (Game.State.StartUserInfo.NativeKingdomId == _kingdomInfo.Info.KingdomId)
            {
                ActionType = KingdomActionKind.IsMyKingdom;
            }
            else if (reasonsList.Count == 0)
            {
                ActionType = KingdomActionKind.CanMigrate;
            }
            else
            {
                ActionType = KingdomActionKind.CanNotMigrate;
                foreach (var reason in reasonsList)
                {
                    // Each reason becomes one line: "-" followed by the text localized under
                    // KingdomRelocation_ plus the reason's name.
                    CantMigrateReasons += "-" + ScriptLocalization.Get($"KingdomRelocation_{reason.ToString()}") + "\n";
                }
            }

            MakeBindReadyAndRebindAll();
        }

        public void GoToKingdom()
        {
            Game.State.KingdomsMapManager.MoveToDifferentKingdom(_kingdomInfo);
        }


        public void GoToKingdomCheat()
        {
            Game.Rpc.Cheat_MoveToDifferentKingdomIgnoringPrereqs(new KingdId {Id = _kingdomInfo.Info.KingdomId});
        }

        public enum KingdomActionKind
        {
            CanMigrate,
            CanNotMigrate,
            IsMyKingdom
        }
    }
}

public class KingdomInfoCroppedEx
{
    public int KingdomNumber;
    public KingdomInfoCropped Info;

    public KingdomInfoCroppedEx(KingdomInfoCropped info, int number)
    {
        Info = info;
        KingdomNumber = number;
    }

    public static implicit operator KingdomInfoCropped(KingdomInfoCroppedEx ext)
    {
        return ext.Info;
    }

    /// <summary>
    /// Seeding with the kingdom id gives the same hue for that id every time; saturation is fixed
    /// at 0.5 and value at 1.
    /// </summary>
    public Color Color()
    {
        UnityEngine.Random.InitState(Info.KingdomId);
        return UnityEngine.Color.HSVToRGB(UnityEngine.Random.value, 0.5f, 1f);
    }
}
