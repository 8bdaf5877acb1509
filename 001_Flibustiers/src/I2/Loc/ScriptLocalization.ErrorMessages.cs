#pragma warning disable 162 // Unreachable code
using UnityEngine;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class ErrorMessages
		{
			/// <summary>
			/// Refusals for actions the player may not take right now. The key literal is written
			/// separately from the property name, so renaming a property leaves the key it looks up
			/// unchanged, and editing only the literal changes the term read.
			/// </summary>
			public static string CantAttackShieldedCity { get {return Get("ErrorMessages/CantAttackShieldedCity" );}}
			public static string CantBanModerator { get {return Get("ErrorMessages/CantBanModerator" );}}
			public static string CantBlameModerator { get {return Get("ErrorMessages/CantBlameModerator" );}}
			public static string CantBoostMarch { get {return Get("ErrorMessages/CantBoostMarch" );}}
			public static string CantBoostTimer { get {return Get("ErrorMessages/CantBoostTimer" );}}
			public static string CantCraftEquippedItem { get {return Get("ErrorMessages/CantCraftEquippedItem" );}}
			/// <summary>
			/// Alliance texts for the cases where leaving or disbanding is blocked. Like every
			/// entry, the key is passed to Get exactly as spelled, character for character.
			/// </summary>
			public static string CantDisbandAllianceWhenHoldingHall { get {return Get("ErrorMessages/CantDisbandAllianceWhenHoldingHall" );}}
			public static string CantHelpSelf { get {return Get("ErrorMessages/CantHelpSelf" );}}
			public static string CantQuitAlliance { get {return Get("ErrorMessages/CantQuitAlliance" );}}
			/// <summary>
			/// Reinforcement and help-request refusals. These are read-only properties with no
			/// setter, so texts cannot be overwritten through this class.
			/// </summary>
			public static string CantRecallAllyReinforcement { get {return Get("ErrorMessages/CantRecallAllyReinforcement" );}}
			public static string CantRequestHelp { get {return Get("ErrorMessages/CantRequestHelp" );}}
			/// <summary>
			/// Chief and chest texts. The key spelling is reproduced exactly from the property
			/// name, and the term table has to hold that same spelling for the lookup to find it.
			/// </summary>
			public static string CheifIsTheOnlyMemberLeft { get {return Get("ErrorMessages/CheifIsTheOnlyMemberLeft" );}}
			public static string ChestIsNotReady { get {return Get("ErrorMessages/ChestIsNotReady" );}}
			public static string ChiefCantQuitAlliance { get {return Get("ErrorMessages/ChiefCantQuitAlliance" );}}
			/// <summary>
			/// Crafting and destruction texts. Like every getter here, the queue and recipe texts
			/// build no string themselves; they only forward their key.
			/// </summary>
			public static string CraftQueueIsNotEmpty { get {return Get("ErrorMessages/CraftQueueIsNotEmpty" );}}
			public static string CraftRecipeNotFullfilled { get {return Get("ErrorMessages/CraftRecipeNotFullfilled" );}}
			public static string DestroyForbidden { get {return Get("ErrorMessages/DestroyForbidden" );}}
			/// <summary>
			/// Duplicate-message and duplicate-call texts. Each is a separate term with its own
			/// key, even where two texts might read alike.
			/// </summary>
			public static string DuplicateMessage { get {return Get("ErrorMessages/DuplicateMessage" );}}
			public static string DuplicateRpcCall { get {return Get("ErrorMessages/DuplicateRpcCall" );}}
			/// <summary>
			/// Shield, fuse-queue and gacha-chest texts, each a plain forward of its key on every
			/// read.
			/// </summary>
			public static string FreeShieldDurationIsLongerThanConstValue { get {return Get("ErrorMessages/FreeShieldDurationIsLongerThanConstValue" );}}
			public static string FuseQueueIsNotEmpty { get {return Get("ErrorMessages/FuseQueueIsNotEmpty" );}}
			public static string GachaChestNotYetClaimed { get {return Get("ErrorMessages/GachaChestNotYetClaimed" );}}
			public static string GachaChestNothingToClaim { get {return Get("ErrorMessages/GachaChestNothingToClaim" );}}
			/// <summary>
			/// Gem fusing and gem slot texts. A related gem entry sits further down in the NoFree
			/// group.
			/// </summary>
			public static string GemFuseNotSupported { get {return Get("ErrorMessages/GemFuseNotSupported" );}}
			public static string GemFuseRarityTooHigh { get {return Get("ErrorMessages/GemFuseRarityTooHigh" );}}
			public static string GemSlotNotEmpty { get {return Get("ErrorMessages/GemSlotNotEmpty" );}}
			/// <summary>
			/// Help and hero texts; HeroLevelTooLow and HelpAlreadyRequested are independent terms
			/// with separate keys.
			/// </summary>
			public static string HelpAlreadyRequested { get {return Get("ErrorMessages/HelpAlreadyRequested" );}}
			public static string HeroLevelTooLow { get {return Get("ErrorMessages/HeroLevelTooLow" );}}
			/// <summary>
			/// Validation texts for rejected identifiers and request shapes, all following the
			/// "Invalid&lt;Thing&gt;" key pattern. Keys run in alphabetical order, the same order
			/// as the properties.
			/// </summary>
			public static string IncorrectAllianceSubmissionType { get {return Get("ErrorMessages/IncorrectAllianceSubmissionType" );}}
			public static string IncorrectUserId { get {return Get("ErrorMessages/IncorrectUserId" );}}
			public static string InvalidAllianceId { get {return Get("ErrorMessages/InvalidAllianceId" );}}
			public static string InvalidAllianceWallMessageId { get {return Get("ErrorMessages/InvalidAllianceWallMessageId" );}}
			public static string InvalidArmySize { get {return Get("ErrorMessages/InvalidArmySize" );}}
			public static string InvalidAvatarId { get {return Get("ErrorMessages/InvalidAvatarId" );}}
			public static string InvalidCellId { get {return Get("ErrorMessages/InvalidCellId" );}}
			public static string InvalidGemSlot { get {return Get("ErrorMessages/InvalidGemSlot" );}}
			public static string InvalidHelpRequestId { get {return Get("ErrorMessages/InvalidHelpRequestId" );}}
			public static string InvalidInvitationId { get {return Get("ErrorMessages/InvalidInvitationId" );}}
			public static string InvalidInviteId { get {return Get("ErrorMessages/InvalidInviteId" );}}
			public static string InvalidItemId { get {return Get("ErrorMessages/InvalidItemId" );}}
			public static string InvalidItemStatus { get {return Get("ErrorMessages/InvalidItemStatus" );}}
			public static string InvalidJointAttackId { get {return Get("ErrorMessages/InvalidJointAttackId" );}}
			public static string InvalidKingdomCell { get {return Get("ErrorMessages/InvalidKingdomCell" );}}
			public static string InvalidKingdomId { get {return Get("ErrorMessages/InvalidKingdomId" );}}
			/// <summary>
			/// The login-token and plain token texts are two distinct terms with different keys.
			/// </summary>
			public static string InvalidLoginToken { get {return Get("ErrorMessages/InvalidLoginToken" );}}
			public static string InvalidMarchId { get {return Get("ErrorMessages/InvalidMarchId" );}}
			/// <summary>
			/// March texts: an unknown id, a malformed request and a wrong state each map to their
			/// own key.
			/// </summary>
			public static string InvalidMarchRequest { get {return Get("ErrorMessages/InvalidMarchRequest" );}}
			public static string InvalidMarchState { get {return Get("ErrorMessages/InvalidMarchState" );}}
			public static string InvalidProductId { get {return Get("ErrorMessages/InvalidProductId" );}}
			public static string InvalidQuestId { get {return Get("ErrorMessages/InvalidQuestId" );}}
			public static string InvalidQuestState { get {return Get("ErrorMessages/InvalidQuestState" );}}
			public static string InvalidReinforcementId { get {return Get("ErrorMessages/InvalidReinforcementId" );}}
			public static string InvalidReportId { get {return Get("ErrorMessages/InvalidReportId" );}}
			/// <summary>
			/// InvalidRequest and InvalidRequestId are separate keys; the second ends in "Id".
			/// </summary>
			public static string InvalidRequest { get {return Get("ErrorMessages/InvalidRequest" );}}
			public static string InvalidRequestId { get {return Get("ErrorMessages/InvalidRequestId" );}}
			public static string InvalidShopItemId { get {return Get("ErrorMessages/InvalidShopItemId" );}}
			public static string InvalidSkinId { get {return Get("ErrorMessages/InvalidSkinId" );}}
			public static string InvalidTimer { get {return Get("ErrorMessages/InvalidTimer" );}}
			public static string InvalidToken { get {return Get("ErrorMessages/InvalidToken" );}}
			/// <summary>
			/// Lookup-failure and membership texts, each fetched fresh on every property read.
			/// </summary>
			public static string InvitationNotFound { get {return Get("ErrorMessages/InvitationNotFound" );}}
			public static string IsNotMemberOfAlliance { get {return Get("ErrorMessages/IsNotMemberOfAlliance" );}}
			public static string ItemNotFound { get {return Get("ErrorMessages/ItemNotFound" );}}
			public static string ItemOnTopLevel { get {return Get("ErrorMessages/ItemOnTopLevel" );}}
			/// <summary>
			/// Joint attack texts covering an existing, full, started or unready joint attack and
			/// an already sent participant.
			/// </summary>
			public static string JointAttackAlreadyExists { get {return Get("ErrorMessages/JointAttackAlreadyExists" );}}
			public static string JointAttackFull { get {return Get("ErrorMessages/JointAttackFull" );}}
			public static string JointAttackHasAlreadyStarted { get {return Get("ErrorMessages/JointAttackHasAlreadyStarted" );}}
			public static string JointAttackImmediateStartPrerequisitesNotSatisfied { get {return Get("ErrorMessages/JointAttackImmediateStartPrerequisitesNotSatisfied" );}}
			public static string JointAttackParticipantAlreadySent { get {return Get("ErrorMessages/JointAttackParticipantAlreadySent" );}}
			/// <summary>
			/// Kingdom, alliance-departure and march-capacity texts.
			/// </summary>
			public static string KingdomIsOffline { get {return Get("ErrorMessages/KingdomIsOffline" );}}
			public static string LastMemberCantQuitAlliance { get {return Get("ErrorMessages/LastMemberCantQuitAlliance" );}}
			public static string MarchArmyCapacityReached { get {return Get("ErrorMessages/MarchArmyCapacityReached" );}}
			public static string MarchPrerequisitesNotSatisfied { get {return Get("ErrorMessages/MarchPrerequisitesNotSatisfied" );}}
			/// <summary>
			/// Limit texts: a help cap, a level cap and a name that must be unique.
			/// </summary>
			public static string MaxHelpReached { get {return Get("ErrorMessages/MaxHelpReached" );}}
			public static string MaxLevelReached { get {return Get("ErrorMessages/MaxLevelReached" );}}
			public static string NameShouldBeUnique { get {return Get("ErrorMessages/NameShouldBeUnique" );}}
			/// <summary>
			/// Moderation, building, gem and social-link texts grouped only by their alphabetical
			/// position.
			/// </summary>
			public static string NoBlamedUsers { get {return Get("ErrorMessages/NoBlamedUsers" );}}
			public static string NoCardDeleteBuilding { get {return Get("ErrorMessages/NoCardDeleteBuilding" );}}
			public static string NoFreeGemSlots { get {return Get("ErrorMessages/NoFreeGemSlots" );}}
			public static string NoSocialLink { get {return Get("ErrorMessages/NoSocialLink" );}}
			/// <summary>
			/// Shortage texts for currencies, items, energy and points, one key per resource kind.
			/// The alliance shop key is spelled exactly as its property.
			/// </summary>
			public static string NotEnoughGold { get {return Get("ErrorMessages/NotEnoughGold" );}}
			public static string NotEnoughHeroEnergy { get {return Get("ErrorMessages/NotEnoughHeroEnergy" );}}
			public static string NotEnoughItems { get {return Get("ErrorMessages/NotEnoughItems" );}}
			public static string NotEnoughItemsInAlliancecShop { get {return Get("ErrorMessages/NotEnoughItemsInAlliancecShop" );}}
			public static string NotEnoughLoyaltyPoints { get {return Get("ErrorMessages/NotEnoughLoyaltyPoints" );}}
			public static string NotEnoughMaterials { get {return Get("ErrorMessages/NotEnoughMaterials" );}}
			public static string NotEnoughPrestigePoints { get {return Get("ErrorMessages/NotEnoughPrestigePoints" );}}
			public static string NotEnoughResources { get {return Get("ErrorMessages/NotEnoughResources" );}}
			public static string NotEnoughSilver { get {return Get("ErrorMessages/NotEnoughSilver" );}}
			/// <summary>
			/// Generic refusals for unsupported methods, unavailable offers, disallowed operations
			/// and timeouts.
			/// </summary>
			public static string NotSupportedMethod { get {return Get("ErrorMessages/NotSupportedMethod" );}}
			public static string OfferIsNotAvailable { get {return Get("ErrorMessages/OfferIsNotAvailable" );}}
			public static string OperationNotAllowed { get {return Get("ErrorMessages/OperationNotAllowed" );}}
			public static string OperationTimedOut { get {return Get("ErrorMessages/OperationTimedOut" );}}
			/// <summary>
			/// Purchase and referral-program texts.
			/// </summary>
			public static string ProductAlreadyConsumed { get {return Get("ErrorMessages/ProductAlreadyConsumed" );}}
			public static string ReferralProgramCitadelLevelExceeded { get {return Get("ErrorMessages/ReferralProgramCitadelLevelExceeded" );}}
			public static string ReferralProgramInvalidCode { get {return Get("ErrorMessages/ReferralProgramInvalidCode" );}}
			/// <summary>
			/// Reinforcement, report and admission-type texts.
			/// </summary>
			public static string ReinforcementIsTooHuge { get {return Get("ErrorMessages/ReinforcementIsTooHuge" );}}
			public static string ReportAlreadyRead { get {return Get("ErrorMessages/ReportAlreadyRead" );}}
			public static string RequestedAndActualAdmissionTypesAreEqual { get {return Get("ErrorMessages/RequestedAndActualAdmissionTypesAreEqual" );}}
			/// <summary>
			/// Requirement, submission and march-duplication texts.
			/// </summary>
			public static string RequirementsAreNotSatisfied { get {return Get("ErrorMessages/RequirementsAreNotSatisfied" );}}
			public static string SubmissionRequestAlreadySent { get {return Get("ErrorMessages/SubmissionRequestAlreadySent" );}}
			public static string SuchMarchAlreadyExists { get {return Get("ErrorMessages/SuchMarchAlreadyExists" );}}
			/// <summary>
			/// Queue-size and daily-quest texts.
			/// </summary>
			public static string TrainQueueSizeExceeded { get {return Get("ErrorMessages/TrainQueueSizeExceeded" );}}
			public static string UnfinishedDailyQuestsArePresent { get {return Get("ErrorMessages/UnfinishedDailyQuestsArePresent" );}}
			/// <summary>
			/// Account-state texts for unknown, blocked, already registered or differently placed
			/// users, and for an unsupported API version.
			/// </summary>
			public static string UnknownUser { get {return Get("ErrorMessages/UnknownUser" );}}
			public static string UnsupportedApiVersion { get {return Get("ErrorMessages/UnsupportedApiVersion" );}}
			public static string UserAlreadyRegistered { get {return Get("ErrorMessages/UserAlreadyRegistered" );}}
			public static string UserHasNoRightsToAddItemsToAllianceShop { get {return Get("ErrorMessages/UserHasNoRightsToAddItemsToAllianceShop" );}}
			public static string UserInAnotherKingdom { get {return Get("ErrorMessages/UserInAnotherKingdom" );}}
			public static string UserIsBlocked { get {return Get("ErrorMessages/UserIsBlocked" );}}
		}

	}
}
