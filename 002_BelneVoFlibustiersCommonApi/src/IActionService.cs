/*
 * Declares one service contract in which every operation is a synchronous method that takes a
 * single request object and returns a single response object, so each call is one message in and
 * one message out. Operations that need no input take the Void type, and many that only report an
 * outcome return BoolAck. Regions group the operations by game area, such as city, troops, map,
 * marches, alliances, chat and cheats; regions have no effect on the compiled contract. Many
 * request types are shared across operations, so one request object can be sent to several related
 * calls.
 */
using System;

namespace BelneVo.Flibustiers.Common.Api
{
    #region Service Contracts

    /// <summary>
    /// Implementations must supply every method below, because no member has a default body. No
    /// member returns a Task, so each call blocks the caller until the implementation returns its
    /// response.
    /// </summary>
    public interface IActionService
    {
        /// <summary>
        /// This is the only pair here named for both sides of a version check: a
        /// ClientVersionRequest goes in and a ServerVersionResponse comes out.
        /// </summary>
        ServerVersionResponse CheckVersion(ClientVersionRequest request);

        /// <summary>
        /// Register and every GetLoginTokenFor... and LoginWith... method below return
        /// RegistrationResponse, so one response handler covers every sign-in path, whichever
        /// request type was sent.
        /// </summary>
        RegistrationResponse Register(RegistrationRequest request);

        RegistrationResponse GetLoginTokenForFBUser(FBRegistrationRequest request);

        RegistrationResponse GetLoginTokenForGPUser(GPRegistrationRequest request);

        RegistrationResponse GetLoginTokenForGCUser(GCRegistrationRequest request);

        /// <summary>
        /// Unlike its neighbours, this takes VKLinkRequest rather than a registration request type.
        /// CheckVKLinkedAccounts and LinkVK take the same type, so one VKLinkRequest object can be
        /// passed to all three.
        /// </summary>
        RegistrationResponse GetLoginTokenForVKUser(VKLinkRequest request);

        RegistrationResponse LoginWithMRClient(MRLoginRequest request);

        /// <summary>
        /// Each WebGL sign-in variant has its own authorization request type, but all of them share
        /// RegistrationResponse with the other sign-in methods.
        /// </summary>
        RegistrationResponse LoginWithMRWebGLClient( MRGWebGLAuthorizationRequest request );

        RegistrationResponse LoginWithVKWebGLClient( VKWebGLAuthorizationRequest request );

        RegistrationResponse LoginWithFBWebGLClient( FBWebGLAuthorizationRequest request );

        RegistrationResponse LoginWithOKWebGLClient( OKWebGLAuthorizationRequest request );

        /// <summary>
        /// Login answers with LoginResponse, not RegistrationResponse, so its result needs handling
        /// separate from the token-issuing methods above.
        /// </summary>
        LoginResponse Login(LoginRequest request);

        /// <summary>
        /// C# forbids System.Void as a parameter or return type, so Void here must name a different
        /// type from this namespace or one enclosing it. Name lookup finds that type before the
        /// using System directive.
        /// </summary>
        Void RegisterDeviceData(DeviceData request);

        Void SetNotificationPreferences(NotificationPreferences request);

        /// <summary>
        /// The getter's return type is the setter's parameter type, so preferences read here can be
        /// edited and sent back unchanged in shape through SetNotificationPreferences.
        /// </summary>
        NotificationPreferences GetNotificationPreferences(Void request);

        LinkedSocialAccounts GetLinkedSocialAccounts(Void request);

        /// <summary>
        /// RemoveSocialAccount and UnlinkSocialAccount both return BoolAck, but they take different
        /// request types (RemoveSocialAccountRequest and SocialId), so each needs its own matching
        /// message.
        /// </summary>
        BoolAck RemoveSocialAccount( RemoveSocialAccountRequest request );

        BoolAck ApproveLicenseAgreement(ApproveLicenseAgreementRequest request);

        /// <summary>
        /// Each Check...LinkedAccounts method takes the same request type as the matching
        /// GetLoginTokenFor... and Link... methods. One request object can therefore be checked
        /// first and then passed on unchanged.
        /// </summary>
        LinkedUserResponse CheckFBLinkedAccounts(FBRegistrationRequest request);

        LinkedUserResponse CheckVKLinkedAccounts(VKLinkRequest request);

        LinkedUserResponse CheckGPLinkedAccounts(GPRegistrationRequest request);

        LinkedUserResponse CheckGCLinkedAccounts(GCRegistrationRequest request);

        FBRedirectParamsResponse GetFBRedirectParams(GetFBRedirectParamsRequest request);

        VKRedirectParamsResponse GetVKRedirectParams(GetVKRedirectParamsRequest request);

        FBAvailableProductsPathResponse GetFBOrdersPath(GetFBAvailableProductsPathRequest request);

        BoolAck LinkFB(FBRegistrationRequest request);

        BoolAck LinkGP(GPRegistrationRequest request);

        BoolAck LinkGC(GCRegistrationRequest request);
        
        BoolAck LinkVK(VKLinkRequest request);

        BoolAck UnlinkSocialAccount( SocialId request );

        /// <summary>
        /// GetFullState takes only Void, so its UserFullState result cannot depend on any request
        /// field; whose state it returns has to come from the context the implementation holds for
        /// the call.
        /// </summary>
        UserFullState GetFullState(Void request);

        GDBytes GetCurrentGD(Void request);

        /// <summary>
        /// Void goes in and Void comes out, so this call carries no data in either direction;
        /// making the call is its only signal.
        /// </summary>
        Void ClientInitialized(Void request);

        #region City

        /// <summary>
        /// Build and BuildForGold take the same BuildRequest, while the other city operations name
        /// their target by CityCellId alone. Each ForGold variant has exactly the parameter and
        /// return types of its plain counterpart.
        /// </summary>
        BoolAck Build(BuildRequest request);

        BoolAck BuildForGold(BuildRequest request);

        BoolAck CancelBuilding(CityCellId request);

        BoolAck Upgrade(CityCellId request);

        BoolAck UpgradeForGold(CityCellId request);

        BoolAck DestroyBuildingImmediately(CityCellId request);

        BoolAck DeconstructBuilding(CityCellId request);

        BoolAck CancelBuildingDeconstruction(CityCellId request);

        #endregion

        #region Training Troops

        /// <summary>
        /// The training, healing and dismissal calls take TrainRequest or MultipleTroopsRequest.
        /// KillWoundedUnitsInQueue takes a TimerId instead, so it names a timer rather than listing
        /// troops.
        /// </summary>
        BoolAck TrainUnits(TrainRequest request);

        BoolAck TrainUnitsForGold(TrainRequest request);

        BoolAck TrainBeasts(TrainRequest request);

        BoolAck TrainBeastsForGold(TrainRequest request);

        BoolAck DismissUnits(TrainRequest request);

        BoolAck KillWoundedUnitsInQueue(TimerId request);

        BoolAck ResurrectDeadUnits(MultipleTroopsRequest request);

        /// <summary>
        /// The three cancel calls take Void, so none of them can name which entry to cancel. Any
        /// choice of target is left to the implementation.
        /// </summary>
        BoolAck CancelTrain( Void request );

        BoolAck CancelBeastsTrain( Void request );

        BoolAck CancelHealing( Void request );

        BoolAck HealUnits(MultipleTroopsRequest request);

        BoolAck HealUnitsForGold(MultipleTroopsRequest request);

        BoolAck KillWoundedUnits(MultipleTroopsRequest request);

        #endregion

        #region Map

        /// <summary>
        /// GetKingdomObjects and GetAllVisibleMarches both take a KingdomArea, while the
        /// single-cell calls GetKingdomCellInfo and GetSingleObject take a KingdomLocation.
        /// </summary>
        CompressedKingdomObjectsResponse GetKingdomObjects(KingdomArea request);

        KingdomCellInfo GetKingdomCellInfo(KingdomLocation request);

        KingdomCellObjectRpc GetSingleObject(KingdomLocation request);

        MarchContainer GetAllVisibleMarches(KingdomArea request);

        BoolAck TeleportCity(KingdomLocation request);

        /// <summary>
        /// Subscribing takes a KingdomArea, but the matching unsubscribe call takes Void, so it
        /// cannot single out one area among several.
        /// </summary>
        BoolAck SubscibeVisualNotifications(KingdomArea request);

        BoolAck UbsubscibeVisualNotifications(Void request);

        BoolAck MoveToDifferentKingdom(KingdId request);

        KingdomsList GetKingdomsList(Void request);

        #region Watch tower

        WatchTowerObjects GetWatchTowerObjects(WatchTowerRequest request);

        /// <summary>
        /// The filter is stored and read back as a WatchTowerRequest, the same type
        /// GetWatchTowerObjects takes. A fetched filter can therefore be sent straight back as a
        /// query.
        /// </summary>
        Void SetWatchTowerFilter(WatchTowerRequest request);

        WatchTowerRequest GetWatchTowerFilter(Void request);

        #endregion

        #endregion

        #region Marches

        /// <summary>
        /// Each kind of march has its own start request type, and all of them return BoolAck.
        /// RecallMarch, GetArmyStateInMarch, ExpelReinforcements, UnlockJointAttackSlot and the
        /// joint attack lookups instead name an existing march by MarchId.
        /// </summary>
        BoolAck StartArmyMarch(StartArmyMarchRequest request);

        BoolAck StartReinforcementMarch(StartReinforcementMarchRequest request);

        BoolAck StartEspionageMarch(StartEspionageMarchRequest request);

        BoolAck StartHeroMarch(StartHeroMarchRequest request);

        BoolAck StartTradeConvoy( StartTradeConvoyRequest request );

        BoolAck RecallMarch(MarchId request);

        MarchArmyResponse GetArmyStateInMarch( MarchId request );

        ReinforcementsList GetStationedReinforcements( Void request );

        BoolAck ExpelReinforcements( MarchId request  );

        BoolAck BoostMarch( BoostMarchRequest request );

        IncomingAttacksList GetIncomingMarches(Void request);

        #endregion

        #region Research

        /// <summary>
        /// Research is named by ResearchId alone. Cheat_StartResearch and
        /// RegisterTriggeredOfferResearchRequirementsMissed take the same type, so one id serves
        /// all five calls.
        /// </summary>
        BoolAck StartResearch(ResearchId request);

        BoolAck CancelResearch(ResearchId request);

        BoolAck ResearchForGold(ResearchId request);

        #endregion

        #region DailyQuests

        /// <summary>
        /// Starting and collecting a daily quest both take a DailyQuestId, while listing takes Void
        /// and returns every quest at once in a DailyQuestContainer.
        /// </summary>
        BoolAck StartDailyQuest(DailyQuestId request);

        BoolAck CollectDailyQuest(DailyQuestId request);

        DailyQuestContainer GetAllDailyQuests( Void request );

        #endregion

        #region SpringChest

        /// <summary>
        /// OpenLokiChest and OpenMaintenancePrizeChest are the only calls here that return LootAck
        /// rather than BoolAck.
        /// </summary>
        LootAck OpenLokiChest(Void request);

        #endregion

        #region Maintenance prizes

        LootAck OpenMaintenancePrizeChest(Void request);

        #endregion

        #region Gacha

        /// <summary>
        /// Opening and claiming take Void, so neither call names a chest; which chest is meant is
        /// left to the implementation.
        /// </summary>
        BoolAck OpenGachaChest(Void request);

        BoolAck ClaimGachaChest(Void request);

        #endregion

        #region Timer Protection Shield

        BoolAck ActivateFreeShield(Void request);

        #endregion

        #region DailyBonus

        DailyBonusesData GetDailyBonuses(Void request);

        #endregion

        BoolAck ClaimCompensation( ClaimCompensationRequest request );

        #region Yandex Surveys

        BoolAck CreateSubmitedAnswers(SubmitedAnswers request);

        /// <summary>
        /// GetNextSurvey takes a Culture, as GetActiveNews and GetArchivedNews do, so each of these
        /// calls receives the culture as its only input.
        /// </summary>
        SurveyEntry GetNextSurvey(Culture request);

        #endregion

        #region Suggested quests

        AllSuggestedQuests GetAllSuggestedQuests(Void request);

        BoolAck ClaimSuggestedQuest(QuestId request);

        #endregion

        #region Inventory

        /// <summary>
        /// ApplyItem, BuyItem and BuyAndApplyItem all take the same InventoryItemId, and
        /// ApplyItemMultiple adds a count. One id can drive either the combined call or the two
        /// separate steps.
        /// </summary>
        BoolAck ApplyItem(InventoryItemId request);

        BoolAck ApplyCustomItem(CustomInventoryItem request);

        BoolAck ApplyItemMultiple(InventoryItemIdWithCount request);

        BoolAck BuyItem(InventoryItemId request);

        BoolAck BuyAndApplyItem(InventoryItemId request);

        BoolAck ClaimCustomPrizeChest(ProtoGuid request);

        BoolAck BuyAllianceShopItems(AllianceShopItemBought request);

        #region Booster

        /// <summary>
        /// FreeBoostTimer takes only a TimerId. Cheat_BoostTimerImmediately, RequestAllianceHelp,
        /// KillWoundedUnitsInQueue and RegisterTriggeredOfferBoostersLack also take TimerId, so one
        /// timer reference can be passed to each of them.
        /// </summary>
        BoolAck BoostTimer(BoostRequest request);

        BoolAck BoostTimerMultiple(BoostMultipleRequest request);

        BoolAck FreeBoostTimer(TimerId request);

        BoolAck RestoreHeroEnergyImmediately(Void request);

        #endregion

        #region Hero

        // hero skin
        BoolAck ChangeHero(HeroSkinInfo request);

        /// <summary>
        /// ChangeHeroName, ChangePlayerName and ChangeCityName all take ChangeNameRequest, so these
        /// renames differ only in which method receives the request.
        /// </summary>
        BoolAck ChangeHeroName(ChangeNameRequest request);

        BoolAck MasterTalent(TalentId request);

        #endregion

        #region Crafting

        // Gem
        BoolAck FuseGems(GemId request);

        /// <summary>
        /// CancelFuse and CancelCraft take Void and name no gem or item. FuseForGold and
        /// CraftForGold take the same request types as FuseGems and CraftItem.
        /// </summary>
        BoolAck CancelFuse( Void request );

        BoolAck FuseForGold(GemId request);

        // material
        BoolAck CombineMaterials(MaterialId request);

        // items
        BoolAck CraftItem(FilledCraftRequest request);

        BoolAck CancelCraft( Void request );

        BoolAck CraftForGold(FilledCraftRequest request);

        #endregion

        #region Item management

        /// <summary>
        /// Equip, unequip and dismantle all name the item by EquipmentItemUid, while each gem
        /// operation below takes its own request type.
        /// </summary>
        BoolAck EquipItem(EquipmentItemUid request);
        
        BoolAck UnequipItem(EquipmentItemUid request);

        BoolAck DismantleItem(EquipmentItemUid request);
        
        // gems
        BoolAck EmbedGem(EmbedGemRequest request);

        BoolAck ExtractGem(ExtractGemRequest request);

        BoolAck DestroyGem(DestroyGemRequest request);

        #endregion

        #endregion

        #region Reports

        /// <summary>
        /// Reports are fetched by range or singly by ReportId. They are marked read or deleted
        /// either one at a time (ReportId) or in batches (ReportIds). GetMyAllianceMatesReports
        /// reuses ReportRangeRequest and ReportContainer.
        /// </summary>
        ReportContainer GetReports(ReportRangeRequest request);

        ReportWrapperWithId GetReport(ReportId request);

        ReportContainer GetSystemReports(ReportRangeRequest request);

        BoolAck MarkReportAsRead(ReportId request);

        BoolAck MarkReportsAsRead(ReportIds request);

        BoolAck DeleteReport(ReportId request);

        BoolAck DeleteReports(ReportIds request);

        #endregion
       
        #region User

        #region Account changes

        BoolAck ChangePlayerName(ChangeNameRequest request);

        BoolAck ChangeCityName(ChangeNameRequest request);

        BoolAck ChangePlayerAvatar(UserAvatarInfo request);

        RandomNameResponse GetRandomNameData(GetRandomNameDataRequest request);

        BoolAck ChangeNameData(ApplyRandomNameChanges request);

        #endregion

        UserOnlineTime GetUserOnlineTime( Void request );

        MyUserStatistics GetMyStatistics(Void request);

        #endregion

        #region Cheats

        /// <summary>
        /// Cheat_ members use the same request and return types as ordinary operations, and nothing
        /// in their signatures sets them apart. Any limit on who may call them can only come from
        /// the implementation.
        /// </summary>
        BoolAck Cheat_CreateKingdomIfNotExists(KingdId request);

        BoolAck Cheat_MoveToDifferentKingdomIgnoringPrereqs(KingdId request);

        BoolAck Cheat_AddToInventory(LootBag request);

        BoolAck Cheat_BoostTimerImmediately(TimerId request);

        /// <summary>
        /// The request and the response share the TextCommand type, so a command and its result
        /// travel in the same message shape.
        /// </summary>
        TextCommand Cheat_ExecuteCommand(TextCommand request);

        BoolAck Cheat_TrainArmy(TierRequest request);

        BoolAck Cheat_BuildCity(TierRequest request);

        BoolAck Cheat_StartResearch(ResearchId request);

        BoolAck Cheat_BoostInventory(Void request);

        BoolAck Cheat_FinishTutorial(Void request);

        BoolAck Cheat_SpawnMonsters(Void request);

        BoolAck Cheat_DisableMyShield(Void request);

        BoolAck Cheat_DisableAllShields(Void request);

        /// <summary>
        /// Cheat_KillKingdom, Cheat_KillUser and Cheat_RestartUser all take KillInfo and return
        /// Void, so their responses carry no success flag.
        /// </summary>
        Void Cheat_KillKingdom(KillInfo request);

        Void Cheat_KillUser(KillInfo request);

        Void Cheat_RestartUser( KillInfo request );

        Void Cheat_KillAlliance( Void request );

        BoolAck Cheat_GenerateReports( Void request );

        BoolAck Cheat_GenerateReport( ReportWrapper request );

        // sequences
        BoolAck Cheat_CompleteCurrentAct(Void request);

        BoolAck Cheat_CompleteCurrentChapter(Void request);

        BoolAck Cheat_RegisterUpcomingLadder( CheatyRegisterUpcomingLadderMsg request);

        BoolAck Cheat_TransferLadderToNextState( CheatyTransferLadderToNextStateMsg request );

        BoolAck Cheat_SetAllianceHallStates( CheatySetAllianceHallEventStateMsg request);

        Void Cheat_SendAllPushes(Void request);

        Void Cheat_DisablePremium(Void request);

        Void Cheat_SkipDailyBonusDay(Void request);

        /// <summary>
        /// These three user lookups sit inside the Cheats region but lack the Cheat_ prefix.
        /// Regions do not change the contract, so they are ordinary members.
        /// </summary>
        UserStats GetUserInfoEx(UserId request);

        UserInfoCropped GetUserInfo(UserId request);

        TopUsersResponse GetTopUsers(RequestRange request);

        Void Cheat_GiveLoyaltyAndPrestigePoints(Void request);

        Void Cheat_ResetTriggeredOffersToday(Void request);

        #endregion

        #region Purchases

        /// <summary>
        /// A purchase goes through two calls with different request types, CaptureProductRequest
        /// and PurchaseValidationRequest. Each returns only BoolAck.
        /// </summary>
        BoolAck CaptureProduct(CaptureProductRequest request);

        BoolAck ValidateCapturedProduct(PurchaseValidationRequest request);

        #endregion

        #region Redirect url

        MRRedirectLinkResponse GetMRGShopRedirectLink(MRPurchasingParams request);

        #endregion

        BoolAck UpdateOffers(Void request);

        /// <summary>
        /// Claiming a free daily offer takes a whole BankOffer rather than an id.
        /// </summary>
        BoolAck ClaimFreeDailyBankOffer(BankOffer request);

        #region Triggered Bank Offers

        /// <summary>
        /// Most RegisterTriggeredOffer... calls take the request type of the action they are named
        /// after: BuildRequest, CityCellId, ResearchId, TrainRequest or TimerId. A caller can
        /// forward the exact request of a refused action.
        /// </summary>
        BoolAck RegisterTriggeredOfferCaptainEnergy(AttackMonsterIdWithLevel request );

        BoolAck RegisterTriggeredOfferReagentsLack(Void request);

        BoolAck RegisterTriggeredOfferRessurection( Void request );

        BoolAck RegisterTriggeredOfferBoostersLack( TimerId request );

        BoolAck RegisterTriggeredOfferBuildRequirementsMissed( BuildRequest request );

        BoolAck RegisterTriggeredOfferUpgradeRequirementsMissed( CityCellId request );

        BoolAck RegisterTriggeredOfferResearchRequirementsMissed( ResearchId request );

        BoolAck RegisterTriggeredOfferCombatUnitRequirementsMissed( TrainRequest request );

        BoolAck RegisterTriggeredOfferBeastUnitRequirementsMissed( TrainRequest request );

        #endregion

        #region Alliances

        MyAllianceStatistics GetAllianceStatistic(AllianceId request);

        ReportContainer GetMyAllianceMatesReports(ReportRangeRequest request);

        #region Alliance invitations

        /// <summary>
        /// On the player side, invitations and entry requests name an AllianceId. On the management
        /// side, InviteUser, RecallInvitation and the Accept/RejectIncomingAllianceRequest calls
        /// name a UserId.
        /// </summary>
        AllianceInvitesList GetAllianceInvites(Void request);

        BoolAck SendAllianceEntryRequest(AllianceId request);

        BoolAck RecallAllianceEntryRequest(AllianceId request);

        BoolAck AcceptIncomingAllianceInvitation(AllianceId request);

        BoolAck DeclineIncomingAllianceInvitation(AllianceId request);

        BoolAck JoinAlliance(AllianceId request);

        /// <summary>
        /// CreateAlliance returns its own CreateAllianceResponse instead of BoolAck, unlike the
        /// join and invitation calls above.
        /// </summary>
        CreateAllianceResponse CreateAlliance(CreateAllianceParams request);

        #endregion

        #region Alliance information and member lists

        AllianceInfo GetAllianceInfo(AllianceId request);

        AllianceMembersList GetAllianceMembers(AllianceId request);

        AllianceMembersLocationsWithCityNamesList GetAllianceMembersLocationsWithCityNames( AllianceId request );

        AllianceNamesList GetAlliancesList(Void request);

        AllianceList GetAlliancesListExtended(GetAlliancesRequest request);

        #endregion

        #region Alliance wall messages

        AllianceWallMessagesList GetAllianceWallMessages(AllianceId request);

        BoolAck PostAllianceWallMessage(AlliancePostWallMessageRequest request);

        /// <summary>
        /// Deleting takes a batch of wall message ids and returns Void, unlike
        /// PostAllianceWallMessage, so no BoolAck reports the outcome.
        /// </summary>
        Void DeleteAllianceWallMessage(AllianceWallMessageIds request);

        #endregion

        AllianceSubmissionRequestList GetAllianceSubmissionRequests(GetAllianceSubmissionsRequest request);

        AllianceHelpsList GetAvailableAllianceHelpsList(Void request);

        BoolAck HelpAllianceMember(AllianceHelpId request);

        BoolAck HelpAllAllianceMembers(Void request);

        BoolAck RequestAllianceHelp(TimerId request);

        BoolAck SendAllianceMessage(AllianceMessageToAllMembers request);

        #region Alliance shop

        AllianceShopItems GetAllianceShopItems(Void request);

        BoolAck AddAllianceShopItems(ItemAddedToAlianceShop request);

        #endregion

        BoolAck QuitAlliance(Void request);

        #region Joint attack

        /// <summary>
        /// Initiating and joining take their own request types. CancelJointAttack and
        /// StartJointAttackImmediately take Void, so they name no attack, while the slot, info and
        /// expel calls name one by MarchId.
        /// </summary>
        BoolAck InitiateJointAttack(JointAttackRequest request);

        BoolAck ParticipateInJointAttack(JointAttackParticipantCharacteristics request);

        BoolAck UnlockJointAttackSlot(MarchId request);

        JointAttacksList GetAllJointAttacks(Void request);

        BoolAck CancelJointAttack(Void request);

        BoolAck StartJointAttackImmediately(Void request);

        JointAttackInfo GetJointAttackInfo(MarchId request);

        BoolAck ExpelJointAttackParticipant(MarchId request);

        #endregion

        #endregion

        #region Alliance management

        BoolAck InviteUser(UserId request);

        BoolAck RecallInvitation(UserId request);

        BoolAck AcceptIncomingAllianceRequest(UserId request);

        BoolAck RejectIncomingAllianceRequest(UserId request);

        BoolAck ChangeAllianceAdmissionType(ChangeAdmissionTypeRequest request);

        BoolAck ChangeAllianceDescription(ChangeDescriptionRequest request);

        BoolAck ChangeAllianceBanner(AllianceBanner request);

        BoolAck ChangeAllianceName(AllianceName request);

        BoolAck ChangeAllianceChief(UserId request);

        BoolAck ExpelMember(ExpelMemberRequest request);

        BoolAck DisbandAlliance(Void request);

        BoolAck ChangeAllianceMemberRank(ChangeMemberRankRequest request);

        #endregion

        #region Alliance shop history

        AllianceShopHistory GetAllianceShopHistory(Void request);

        #endregion

        #region Chat

        /// <summary>
        /// Each chat has a plain getter and a _Next variant that takes TimeUtcTicks, so further
        /// messages are requested by time rather than by index. GetKingdomChat2 takes a
        /// KingdomChatRequest instead.
        /// </summary>
        ChatMessageList GetKingdomChat(Void request);

        ChatMessageList GetKingdomChat_Next(TimeUtcTicks request);

        ChatMessageList GetKingdomChat2(KingdomChatRequest request);

        BoolAck PostKingdomChatMessage(ChatMessageRequest request);

        ChatMessageList GetAllianceChat(Void request);

        ChatMessageList GetAllianceChat_Next(TimeUtcTicks request);

        BoolAck PostAllianceChatMessage(ChatMessageRequest request);

        #endregion

        #region Private mail

        /// <summary>
        /// Mail threads are named by the other user's UserId. Removal and marking as read come as
        /// single (UserId) and batch (UserIds) variants.
        /// </summary>
        PrivateMailbox GetPrivateMailbox(Void request);

        PrivateMailboxWithHeaders GetPrivateMailboxWithHeaders( Void request );

        PrivateMailList GetPrivateMailList(UserId request);

        PrivateMailList2 GetPrivateMailList2( MailboxRequest request );

        BoolAck RemovePrivateMailList(UserId request);

        BoolAck RemovePrivateMailLists(UserIds request);

        BoolAck MarkPrivateMailListAsRead(UserId request);

        BoolAck MarkPrivateMailListsAsRead(UserIds request);

        BoolAck PostPrivateMail(PrivateMailRequest request);

        #endregion

        #region Blocking of the Users

        /// <summary>
        /// Banning takes a BanUserRequest, but unbanning needs only the UserId.
        /// </summary>
        BoolAck BanUser( BanUserRequest request );

        BoolAck UnBanUser(UserId request);

        BannedUsersList GetBannedUsers(Void request);

        #endregion

        #region Favorite list

        BoolAck AddUserToFavorites(UserId request);

        BoolAck RemoveUserFromFavorites(UserId request);

        FavoriteUsersList GetFavoriteUsers(Void request);

        #endregion

        #region Chat moderation

        BoolAck RemoveUserMessagesFromAllChats(Void request);

        BoolAck BlameMessageForModerator(ChatMessageInfo request);

        BoolAck BlameMessageForSupport(ChatMessageInfo request);

        BoolAck PassModerationToSupport(UserId request);

        /// <summary>
        /// GetUserForBan returns a ChatBlame for a ModeratorChat request. AproveChatBan then takes
        /// a BanInfo while DisaproveChatBan needs only a UserId, so the two outcomes carry
        /// different data.
        /// </summary>
        ChatBlame GetUserForBan(ModeratorChat request);

        BoolAck AproveChatBan(BanInfo request);

        BoolAck DisaproveChatBan(UserId request);

        BoolAck InstantChatBan(BanInfo request);

        BoolAck InstantChatWarn(BanInfo request);

        BoolAck CheatInstantChatRoleUpdate(CheatBanInfo request);

        ChatModerationStatistics GetChatModerationStatistics(Void request);

        UsersWithNames GetBannedChatUsers(Void request);

        Void ClosedBlameResolveWindow(Void request);

        #endregion

        NewsList GetActiveNews( Culture request );

        NewsList GetArchivedNews(Culture request);

        Void NewsRead( NewsId request );

        #region Tutorial

        /// <summary>
        /// Tutorial progress can be set from a TutorialProgress or from a TutorialProgressPair
        /// through SetTutorialProgressEx; both return BoolAck.
        /// </summary>
        BoolAck SetTutorialProgress( TutorialProgress request );

        BoolAck SetTutorialProgressEx(TutorialProgressPair request);

        BoolAck CreateTutorialReport(TutorialReportRequest request);

        BoolAck SetTutorialNameAndAvatar(TutorialNameAndAvatar request);

        BoolAck MoveToRandomKingdomAfterTutorial(Void request);

        #endregion

        #region Ladder

        /// <summary>
        /// League, participant and contributor lookups name the ladder by LadderId, except
        /// GetLadderParticipants, which takes a range request.
        /// </summary>
        MyLadderLeagueInfo GetMyLadderLeague(LadderId request);

        LadderRankingInfo GetLadderParticipants(LadderParticipantsRangeRequest request);

        AllianceLadderContributorsList GetAllianceLadderContributors(LadderId request);

        #endregion

        #region Calendar

        CalendarState GetCalendar( Void request );

        #endregion

        #region Kingdom map markers

        KingdomMarkersList GetMarkers(Void request);

        BoolAck SetMarker(KingdomMarkerRequest request);

        BoolAck DeleteMarker(KingdomLocation request);

        #endregion

        #region Alliance hall

        /// <summary>
        /// GetAllAHConvoys, GetAllAllianceHalls, GetAHResourceStorage and GetAHReinforcements
        /// return data, while StartAHConvoy, ChangeTax and AssignRoleAndRank only acknowledge with
        /// BoolAck.
        /// </summary>
        AllianceHallConvoys GetAllAHConvoys(Void request);

        BoolAck StartAHConvoy(StartAHTradeConvoyRequest request);

        BoolAck ChangeTax(ChangeAHTaxRequest request);

        AllAllianceHalls GetAllAllianceHalls(Void request);

        BoolAck AssignRoleAndRank(SetRankAndRoleRequest request);

        LootBag GetAHResourceStorage(GetAHResourceStorageRequest request);

        AllAHReinforcementsList GetAHReinforcements(GetAHReinforcementsRequest request);

        DailyHelpLoyaltyPoints GetUserDailyEarnedHelpLoyaltyPoints(UserId request);

        #endregion

        #region Campain

        CampaignState GetCampaignState(Void request);

        /// <summary>
        /// GetNpcLocationForQuest and DoCampaignAction share CampaignActOrQuestRequest.
        /// DoCampaignActionWithArmy takes its own request type, and claims name a quest or an act
        /// by id.
        /// </summary>
        CampaignNpcLocationResponse GetNpcLocationForQuest( CampaignActOrQuestRequest request );

        BoolAck DoCampaignAction( CampaignActOrQuestRequest request );

        BoolAck DoCampaignActionWithArmy( CampaignActOrQuestWithArmyRequest request );

        BoolAck ClaimCampaignQuest( CampaignQuestId request );

        BoolAck ClaimCampaignAct( CampaignActId request );

        #endregion

        #region Satellites

        TileDescriptor GetTileDescriptor( TileInfo request );

        BoolAck ResolveSatelliteCheck( SatelliteCheckResponse request );

        /// <summary>
        /// RemoveSatellite, ClaimSatelliteGold and GetSatelliteById name a satellite by
        /// SatelliteId, while GetAllSatellites and GetLostSatellites take Void.
        /// </summary>
        RpcSatelliteList GetAllSatellites( Void request );

        BoolAck RemoveSatellite( SatelliteId request );

        LostSatellitesList GetLostSatellites( Void request );

        BoolAck ClaimSatelliteGold( SatelliteId request );

        RpcSatelliteData GetSatelliteById( SatelliteId request );

        #endregion

        #region Cvs

        /// <summary>
        /// Each CvC lookup takes its own stage or alliance request type. ReturnToHomeKingdom takes
        /// Void, so it names no destination.
        /// </summary>
        CvCFullAlliancePoints CvCGetMyAllianceMembersPoints( GetMyAllianceCvCMemberPointsRequest request );

        CvCTournamentGrid CvCGetTournamentGrid( CvCStageFullInfo request );

        RivalsInfoAndTasksResponse CvCGetRivalsInfoForAlliance( CvCAllianceAndStageInfo request );

        BoolAck CvCClaimStarterPack( Void request );

        BoolAck TeleportToRivalAllianceKingdom( CvCTournamentId request );

        BoolAck ReturnToHomeKingdom( Void request );

        #endregion

        #region ReferralProgram

        UserReferralProgramInfo GetUserReferralProgramInfo( Void request );

        /// <summary>
        /// UseReferralCode takes a ReferralCode and returns only BoolAck. The caller's referral
        /// state is read back through GetUserReferralProgramInfo.
        /// </summary>
        BoolAck UseReferralCode( ReferralCode request );

        #endregion
    }

    #endregion
}
