/*
 * A debug tab whose buttons send RPC requests that change the signed-in player's inventory, city,
 * research, shields, chat role and events. ActivateCore fills an info label, subscribes to
 * settings changes for the tab's Lifetime and rebinds every Binding.Bindable property, so toggles
 * follow Game.Settings. Most resource buttons build InventoryItem lists and pass them to
 * AddToInventory, which packs them into one LootBag request. Several buttons read text from
 * InputFields wired in the inspector.
 */
namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    using global::Facebook.Unity;
    using Flibustiers.Client.Assets.System.Core;
    using Flibustiers.Client.Assets.System.Core.GameLogic;
    using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
    using BelneVo.Flibustiers.Common.Api;
    using UnityEngine;
    using UnityEngine.UI;
    using DateTime = global::System.DateTime;

    public class DebugSettingsTab : ATab
    {
        #region Fields

        /// <summary>
        /// Filled by ActivateCore with the server host, server build, client version, user id and
        /// native kingdom id.
        /// </summary>
        [SerializeField]
        private Text _debugText;

        /// <summary>
        /// Its text is what SaveLoginTokenToClipboard copies.
        /// </summary>
        [SerializeField]
        private InputField _inpputField;

        /// <summary>
        /// Its raw text is sent as a command by DoConsoleAction.
        /// </summary>
        [SerializeField]
        private InputField _consoleInputField;

        /// <summary>
        /// Read by TestBuyFB, which only logs it.
        /// </summary>
        [SerializeField]
        private InputField fbUrlInput;

        #endregion

        #region Properties

        /// <summary>
        /// The setter is empty, so values written by the binding are discarded and the getter
        /// always reports the connection's current token.
        /// </summary>
        [Binding.Bindable]
        public string LoginToken
        {
            get
            {
                return Game.ConnectionManager.LoginTokenData.Token;
            }
            set
            {
            }
        }

        /// <summary>
        /// Writes straight to Game.Settings without saving; the value is persisted when OnDisable
        /// calls SaveSettings.
        /// </summary>
        [Binding.Bindable]
        public bool ShowDebugLoginWnd
        {
            get
            {
                return Game.Settings.ShowDebugLoginWnd;
            }
            set
            {
                Game.Settings.ShowDebugLoginWnd = value;
            }
        }

        [Binding.Bindable]
        public bool IsMapShowDebugLockCells
        {
            get
            {
                return Game.Settings.IsMapShowDebugLockCells;
            }
            set
            {
                // Acts only on a real change: it stores the value, persists it at once and rebinds
                // so every bound property shows the new state.
                if (Game.Settings.IsMapShowDebugLockCells != value)
                {
                    Game.Settings.IsMapShowDebugLockCells = value;
                    Game.Settings.SaveSettings();
                    RebindAll();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The label text is composed once per activation. The subscription is tied to Lifetime,
        /// and the rebind happens last so the bound toggles show the current settings.
        /// </summary>
        protected override void ActivateCore(object data)
        {
            _debugText.text = string.Format(
                    "Server: {0}   Build:{1}\nVersion: {2}; ID: {3}; K: {4}",
                    Game.ConnectionManager.ServerHostname,
                    Game.ServerInfo.ServerBuild,
                    SettingsHelper.BuildVersion,
                    Game.State.StartUserInfo.UserId,
                    Game.State.StartUserInfo.NativeKingdomId);
            Game.Settings.ListenSettingsChange(Lifetime, OnSettingsChanged);
            MakeBindReadyAndRebindAll();
        }

        /// <summary>
        /// Saving here persists settings changed through setters that do not save themselves, such
        /// as ShowDebugLoginWnd.
        /// </summary>
        private void OnDisable()
        {
            Game.Settings.ListenSettingsChange(Lifetime, OnSettingsChanged);
            Game.Settings.SaveSettings();
        }

        public void SaveLoginTokenToClipboard()
        {
            // Unity's TextEditor copies to the system clipboard: it loads the content, selects all
            // of it, then copies the selection.
            var te = new TextEditor();
            te.content = new GUIContent(_inpputField.text);
            te.SelectAll();
            te.Copy();
        }

        /// <summary>
        /// Called by the settings subscription so the bound toggles follow changes made anywhere.
        /// </summary>
        private void OnSettingsChanged()
        {
            RebindAll();
        }

        public void AddHeroSkillPoints()
        {
            // Grants 5 of each skill point kind in a single request.
            this.AddToInventory(new InventoryItem { Itemid = ItemIds.HeroSkillPoints.Str, Count = 5}, new InventoryItem { Itemid = ItemIds.HeroInvaderSkillPoints.Str, Count = 5});
        }

        public void LevelUpHero()
        {
            var loot = Game.State.Inventory;
            // Grants exactly the XP still missing for the next level. For example, with 1000
            // needed and 400 already held, it grants 600.
            this.AddToInventory(new InventoryItem { Itemid = ItemIds.XP.Str, Count = loot.XpToNextLevel - loot.XpOnLevel });
        }

        public void Add50MResources()
        {
            // 50,000,000 of each of the six resources, sent together in one request.
            ulong count = 50000000;
            this.AddToInventory(
                new InventoryItem { Itemid = ItemIds.Iron.Str, Count = count},
                new InventoryItem { Itemid = ItemIds.Food.Str, Count = count},
                new InventoryItem { Itemid = ItemIds.Silver.Str, Count = count},
                new InventoryItem { Itemid = ItemIds.Stone.Str, Count = count},
                new InventoryItem { Itemid = ItemIds.Wood.Str, Count = count},
                new InventoryItem { Itemid = ItemIds.Gold.Str, Count = count});
        }

        public void ClearResources()
        {
			// Each Count is the current amount negated through long and cast back to ulong, so 300
			// becomes 18446744073709551316, the 64-bit bit pattern of -300. Drafts are included
			// here even though Add50MResources does not grant them.
			this.AddToInventory(
				new InventoryItem { Itemid = ItemIds.Iron.Str, Count = (ulong)-(long)Game.State.Inventory.Get(ItemIds.Iron.Str)},
				new InventoryItem { Itemid = ItemIds.Food.Str, Count = (ulong)-(long)Game.State.Inventory.Get(ItemIds.Food.Str)},
				new InventoryItem { Itemid = ItemIds.Silver.Str, Count = (ulong)-(long)Game.State.Inventory.Get(ItemIds.Silver.Str) },
				new InventoryItem { Itemid = ItemIds.Stone.Str, Count = (ulong)-(long)Game.State.Inventory.Get(ItemIds.Stone.Str) },
				new InventoryItem { Itemid = ItemIds.Wood.Str, Count = (ulong)-(long)Game.State.Inventory.Get(ItemIds.Wood.Str) },
				new InventoryItem { Itemid = ItemIds.Gold.Str, Count = (ulong)-(long)Game.State.Inventory.Get(ItemIds.Gold.Str) },
				new InventoryItem { Itemid = ItemIds.Drafts.Str, Count = (ulong)-(long)Game.State.Inventory.Get(ItemIds.Drafts.Str) });
        }

        public void RestoreEnergy()
        {
            // Grants the gap between the boosted maximum energy and the current energy. For
            // example, a maximum of 100 with 30 held grants 70.
            this.AddToInventory(new InventoryItem { Itemid = ItemIds.Energy.Str, Count = Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue) - Game.State.Inventory.Energy.Count });
        }

        private void AddToInventory(params InventoryItem[] inventoryItems)
        {
            // All items travel in one LootBag, so one button press sends a single RPC. The result
            // is not awaited.
            var loot = new LootBag();
            loot.Items.AddRange(inventoryItems);

            Game.Rpc.Cheat_AddToInventory(loot);
        }

        public void BuildCity(InputField input)
        {
            // int.Parse throws on empty or non-numeric text. The tier is clamped to 1..21, so "30"
            // becomes 21 and "0" becomes 1.
            var tierLevel = Mathf.Clamp(int.Parse(input.text), 1, 21);
            Game.Rpc.Cheat_BuildCity(new TierRequest { Tier = tierLevel }).Then(null);
        }
        
        public void TrainArmy(InputField input)
        {
            // Same parsing as BuildCity, but the army tier is clamped to 1..4.
            var tierLevel = Mathf.Clamp(int.Parse(input.text), 1, 4);
            Game.Rpc.Cheat_TrainArmy(new TierRequest { Tier = tierLevel });
        }

        public void ResearchTechnology(InputField input)
        {
            // Every exception in the lookup, the level check or the RPC call is caught and
            // reported as an invalid technology id.
            try
            {
                var researchDescriptor = Game.Data.GetDescriptorForResearch(input.text);
                // Sends no request when the current level has already reached the descriptor's
                // MaxLevel.
                if (researchDescriptor.MaxLevel <=
                    Game.State.ResearchLab.GetResearch(researchDescriptor.ResearchId).Research.Level)
                {
                    Debug.Log("Technology is already at max level");
                    return;
                }

                Game.Rpc.Cheat_StartResearch(new ResearchId(researchDescriptor.ResearchId));
            }
            catch 
            {
                Debug.Log("iNVALID technology Id.");
            }
        }

        public void BoostInventory()
        {
            Game.Rpc.Cheat_BoostInventory(Void.Instance);
        }

        public void AddLoyalityAndPrestigePoins()
        {
            Game.Rpc.Cheat_GiveLoyaltyAndPrestigePoints(Void.Instance);
        }

        public void RemoveAllMyMessages()
        {
            Game.Rpc.RemoveUserMessagesFromAllChats(Void.Instance);
        }
        
        public void GenerateAllMonsters()
        {
            Game.Rpc.Cheat_SpawnMonsters(Void.Instance);
        }

        public void DisableMyShield()
        {
            Game.Rpc.Cheat_DisableMyShield(Void.Instance);
        }

        public void DisableKingdomShields()
        {
            Game.Rpc.Cheat_DisableAllShields(Void.Instance);
        }

        public void FuckServerOff()
        {
        }

        public void AHShieldOn()
        {
            // AHShieldOn and AHShieldOff send the same message and differ only in the
            // AllianceHallState they set.
            Game.Rpc.Cheat_SetAllianceHallStates(new CheatySetAllianceHallEventStateMsg { State = AllianceHallState.On });
        }

        public void AHShieldOff()
        {
            Game.Rpc.Cheat_SetAllianceHallStates(new CheatySetAllianceHallEventStateMsg { State = AllianceHallState.Off });
        }
        
        public void KillCurrentUser()
        {
            // The Reason text marks the kill request as coming from this client.
            Game.Rpc.Cheat_KillUser(new KillInfo { Reason = "Client kill user cheat invoke" });
        }

        public void KillKingdom()
        {
            Game.Rpc.Cheat_KillKingdom(new KillInfo{ Reason = "Client kill kingdom cheat invoke" });
        }

        public void KillAlliance()
        {
            Game.Rpc.Cheat_KillAlliance(Void.Instance );
        }

        public void GenerateLadders()
        {
            // Registers a logistics ladder that starts 5 minutes from now, finishes at 35 and is
            // removed at 100. DateTime.UtcNow is read separately for each field, so the offsets
            // come from slightly different instants.
            Game.Rpc.Cheat_RegisterUpcomingLadder(new CheatyRegisterUpcomingLadderMsg
            {
                LadderId = new LadderDescriptorId {GoalKind = LadderGoalKind.DestroyVillages, ParticipantKind = LadderParticipantKind.Logistics},
                UTCStartTicks = DateTime.UtcNow.AddMinutes(5).Ticks,
                UTCFinishTicks = DateTime.UtcNow.AddMinutes(35).Ticks,
                UTCRemoveTicks = DateTime.UtcNow.AddMinutes(100).Ticks
            });

            // The alliance ladder starts 10 minutes from now and finishes at 40, so it overlaps
            // the first ladder. It is removed at the same 100 minutes.
            Game.Rpc.Cheat_RegisterUpcomingLadder(new CheatyRegisterUpcomingLadderMsg
            {
                LadderId = new LadderDescriptorId { GoalKind = LadderGoalKind.DestroyVillages, ParticipantKind = LadderParticipantKind.Alliance },
                UTCStartTicks = DateTime.UtcNow.AddMinutes(10).Ticks,
                UTCFinishTicks = DateTime.UtcNow.AddMinutes(40).Ticks,
                UTCRemoveTicks = DateTime.UtcNow.AddMinutes(100).Ticks
            });
        }

        public void CompleteCampaignAct()
        {
            if (Game.State.CampaignManager.IsCompleted)
            {
                Debug.Log("Campaign is already finished");
                return;
            }
            Debug.LogFormat("try finifh act = {0}", Game.State.CampaignManager.CurrentAct.ActId.Id);
            // Unlike DebugCheatManager.CompleteCampaignAct, which logs only failures, this prints
            // every acknowledgement through MonoBehaviour.print.
            Game.Rpc.Cheat_CompleteCurrentAct(Void.Instance).Then(ack => { print(ack); });
        }

        public void CompleteCampaignTutorial()
        {
            // Delegates to DebugCheatManager, which runs the multi-step completion in a coroutine.
            DebugCheatManager.CompleteCampaignTutorial();
        }

        public void GeneratePushes()
        {
            Game.Rpc.Cheat_SendAllPushes(Void.Instance);
        }

        public void RemoveVipStatus()
        {
            Game.Rpc.Cheat_DisablePremium(Void.Instance);
        }

        public void ResetChatRole()
        {
            // ResetChatRole and SetMeChatModerator send the same message for the current user's id
            // and differ only in NewRole.
            var cheatMsg = new CheatBanInfo { Info = new BanInfo { UserId = Game.State.StartUserInfo.UserId}, NewRole = ChatRoleKind.Vanilla };
            Game.Rpc.CheatInstantChatRoleUpdate(cheatMsg);
        }

        public void SetMeChatModerator()
        {
            var cheatMsg = new CheatBanInfo { Info = new BanInfo { UserId = Game.State.StartUserInfo.UserId}, NewRole = ChatRoleKind.Moderator };
            Game.Rpc.CheatInstantChatRoleUpdate(cheatMsg);
        }

        public void DoConsoleAction()
        {
            // The text is sent unmodified; any parsing of it happens on the receiving side.
            Game.Rpc.Cheat_ExecuteCommand(new TextCommand{ Text = _consoleInputField.text });
        }

        public void TestBuyFB()
        {
            // Only logs the entered URL; no purchase request is made.
            string url = fbUrlInput.text;
            Debug.LogWarning(url);
        }
        
        public void OnPay(IPayResult res)
        {
            // Takes a Facebook SDK IPayResult and only logs it.
            Debug.LogWarning(res.ToString());
        }

        public void DailyBonusIncrementDay()
        {
            Game.Rpc.Cheat_SkipDailyBonusDay(Void.Instance);
        }

        public void ShowMigrateWindow()
        {
            // Fetches the kingdom migration list window through Game.UI.GetTopWindow and opens it.
            Game.UI.GetTopWindow<KingdomsListWindow>(WindowId.KingdomMigrationList).Open();
        }

        public void ResetTriggeredOffers()
        {
            Game.Rpc.Cheat_ResetTriggeredOffersToday(Void.Instance);
        }

        #endregion
    }
}
