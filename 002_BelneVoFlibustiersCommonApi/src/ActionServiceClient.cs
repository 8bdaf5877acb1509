/*
 * Exposes a long list of remote operations as typed C# methods. Each one creates a UnityTask bound
 * to the shared dispatcher, passes the operation name, the request object, the expected response
 * type and that task to the inherited Send, then returns the same task to the caller. No method
 * here reads the request, checks it for null, waits or retries. What happens after the handoff is
 * decided by Send in ClientRpcBase. The dispatcher passed to the constructor is the only state the
 * class keeps, and every task is built with it.
 */
using UnityTools.Threading;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// The class is abstract, so only a derived class can be created. It declares no abstract
    /// members of its own, so anything a subclass has to supply comes from the base class. Every
    /// public method below follows one shape, and the methods differ only in the operation string,
    /// the request class and the response class.
    /// </summary>
    public abstract class ActionServiceClient : BelneVo.Flibustiers.Client.Api.ClientRpcBase
	{
		/// <summary>
		/// Set once in the constructor and readonly afterwards, so every task this instance creates
		/// is tied to the same dispatcher. A derived class can read it but cannot swap it after
		/// construction.
		/// </summary>
		protected readonly IDispatcher _dispatcher;
		/// <summary>
		/// A public constructor on an abstract class can only run through a derived class's
		/// constructor. The dispatcher is stored exactly as given, with no null check, so a null
		/// value would reach every UnityTask created later instead of failing here.
		/// </summary>
		public ActionServiceClient(IDispatcher dispatcher)
		{
			_dispatcher = dispatcher;
		}
		/// <summary>
		/// This is the pattern every RPC method repeats. The task is created first so it can be
		/// handed to Send, and it is returned once Send returns. Send receives the string literal,
		/// not the C# method name, so renaming the method leaves the call unchanged while editing
		/// the string changes it. When a response class changes, update both the generic argument
		/// and the typeof argument together.
		/// </summary>
		public IUnityTask<ServerVersionResponse> CheckVersion(ClientVersionRequest request)
		{
			// Because the task is created before Send and passed into it, the caller and Send hold
			// the same object. Whatever Send does to that task is exactly what the caller sees
			// through the returned IUnityTask.
			var output = new UnityTask<ServerVersionResponse>(_dispatcher);
			// The typeof value repeats the task's generic argument. Send receives it as a
			// System.Type value, so the compiler does not tie it to the task's type, and a
			// mismatch between the two would still build.
			Send("CheckVersion", request, typeof(ServerVersionResponse), output);
			return output;
		}
		/// <summary>
		/// Register shares RegistrationResponse with the nine GetLoginToken and LoginWith methods
		/// that follow. Any change to that response class therefore affects all ten calls at once.
		/// </summary>
		public IUnityTask<RegistrationResponse> Register(RegistrationRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("Register", request, typeof(RegistrationResponse), output);
			return output;
		}
		/// <summary>
		/// FBRegistrationRequest is also the request for CheckFBLinkedAccounts and LinkFB. The same
		/// message shape is sent to three operations that differ by operation string, and for the
		/// last two by response type.
		/// </summary>
		public IUnityTask<RegistrationResponse> GetLoginTokenForFBUser(FBRegistrationRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("GetLoginTokenForFBUser", request, typeof(RegistrationResponse), output);
			return output;
		}
		/// <summary>
		/// GPRegistrationRequest is used here, in CheckGPLinkedAccounts and in LinkGP. A caller can
		/// build one instance and pass it to any of the three.
		/// </summary>
		public IUnityTask<RegistrationResponse> GetLoginTokenForGPUser(GPRegistrationRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("GetLoginTokenForGPUser", request, typeof(RegistrationResponse), output);
			return output;
		}
		/// <summary>
		/// GCRegistrationRequest follows the same three-way reuse as the FB and GP classes: here,
		/// in CheckGCLinkedAccounts and in LinkGC.
		/// </summary>
		public IUnityTask<RegistrationResponse> GetLoginTokenForGCUser(GCRegistrationRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("GetLoginTokenForGCUser", request, typeof(RegistrationResponse), output);
			return output;
		}
		/// <summary>
		/// The VK token call takes VKLinkRequest rather than a registration-named class. That same
		/// class is sent by CheckVKLinkedAccounts and LinkVK, so changing its fields changes all
		/// three calls.
		/// </summary>
		public IUnityTask<RegistrationResponse> GetLoginTokenForVKUser(VKLinkRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("GetLoginTokenForVKUser", request, typeof(RegistrationResponse), output);
			return output;
		}
		/// <summary>
		/// LoginWithMRClient and the four WebGL login methods below each take their own request
		/// class. They all return RegistrationResponse, just like the token methods above.
		/// </summary>
		public IUnityTask<RegistrationResponse> LoginWithMRClient(MRLoginRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("LoginWithMRClient", request, typeof(RegistrationResponse), output);
			return output;
		}
		public IUnityTask<RegistrationResponse> LoginWithMRWebGLClient(MRGWebGLAuthorizationRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("LoginWithMRWebGLClient", request, typeof(RegistrationResponse), output);
			return output;
		}
		public IUnityTask<RegistrationResponse> LoginWithVKWebGLClient(VKWebGLAuthorizationRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("LoginWithVKWebGLClient", request, typeof(RegistrationResponse), output);
			return output;
		}
		public IUnityTask<RegistrationResponse> LoginWithFBWebGLClient(FBWebGLAuthorizationRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("LoginWithFBWebGLClient", request, typeof(RegistrationResponse), output);
			return output;
		}
		public IUnityTask<RegistrationResponse> LoginWithOKWebGLClient(OKWebGLAuthorizationRequest request)
		{
			var output = new UnityTask<RegistrationResponse>(_dispatcher);
			Send("LoginWithOKWebGLClient", request, typeof(RegistrationResponse), output);
			return output;
		}
		/// <summary>
		/// Unlike the registration and token calls above, Login returns its own LoginResponse type.
		/// Code that handles the results of both groups cannot treat them as one response shape.
		/// </summary>
		public IUnityTask<LoginResponse> Login(LoginRequest request)
		{
			var output = new UnityTask<LoginResponse>(_dispatcher);
			Send("Login", request, typeof(LoginResponse), output);
			return output;
		}
		/// <summary>
		/// Void appears as a generic argument, which the C# keyword can never be, so here it is a
		/// declared message type. Send receives it as the response type like any other class.
		/// </summary>
		public IUnityTask<Void> RegisterDeviceData(DeviceData request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("RegisterDeviceData", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// NotificationPreferences is the request here and the response of
		/// GetNotificationPreferences. A value read back can be edited and sent again without any
		/// conversion.
		/// </summary>
		public IUnityTask<Void> SetNotificationPreferences(NotificationPreferences request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("SetNotificationPreferences", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// Operations with no input still take a Void argument, because Send is always called with
		/// a request object. This method does nothing itself to handle a null argument.
		/// </summary>
		public IUnityTask<NotificationPreferences> GetNotificationPreferences(Void request)
		{
			var output = new UnityTask<NotificationPreferences>(_dispatcher);
			Send("GetNotificationPreferences", request, typeof(NotificationPreferences), output);
			return output;
		}
		/// <summary>
		/// GetLinkedSocialAccounts returns LinkedSocialAccounts. Like every getter in this class it
		/// keeps no cache, so each call creates a new task and makes a new Send.
		/// </summary>
		public IUnityTask<LinkedSocialAccounts> GetLinkedSocialAccounts(Void request)
		{
			var output = new UnityTask<LinkedSocialAccounts>(_dispatcher);
			Send("GetLinkedSocialAccounts", request, typeof(LinkedSocialAccounts), output);
			return output;
		}
		/// <summary>
		/// RemoveSocialAccount and UnlinkSocialAccount further down are separate operations with
		/// different request classes, RemoveSocialAccountRequest and SocialId. Tell them apart by
		/// the string each one sends.
		/// </summary>
		public IUnityTask<BoolAck> RemoveSocialAccount(RemoveSocialAccountRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RemoveSocialAccount", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// BoolAck is the response class most methods here return. This class never inspects it, so
		/// reading whatever it holds is left to the caller's continuation on the task.
		/// </summary>
		public IUnityTask<BoolAck> ApproveLicenseAgreement(ApproveLicenseAgreementRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ApproveLicenseAgreement", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// The four Check...LinkedAccounts methods return LinkedUserResponse. Each reuses the
		/// request class of the matching token method, so one request object can serve both calls.
		/// </summary>
		public IUnityTask<LinkedUserResponse> CheckFBLinkedAccounts(FBRegistrationRequest request)
		{
			var output = new UnityTask<LinkedUserResponse>(_dispatcher);
			Send("CheckFBLinkedAccounts", request, typeof(LinkedUserResponse), output);
			return output;
		}
		public IUnityTask<LinkedUserResponse> CheckVKLinkedAccounts(VKLinkRequest request)
		{
			var output = new UnityTask<LinkedUserResponse>(_dispatcher);
			Send("CheckVKLinkedAccounts", request, typeof(LinkedUserResponse), output);
			return output;
		}
		public IUnityTask<LinkedUserResponse> CheckGPLinkedAccounts(GPRegistrationRequest request)
		{
			var output = new UnityTask<LinkedUserResponse>(_dispatcher);
			Send("CheckGPLinkedAccounts", request, typeof(LinkedUserResponse), output);
			return output;
		}
		public IUnityTask<LinkedUserResponse> CheckGCLinkedAccounts(GCRegistrationRequest request)
		{
			var output = new UnityTask<LinkedUserResponse>(_dispatcher);
			Send("CheckGCLinkedAccounts", request, typeof(LinkedUserResponse), output);
			return output;
		}
		/// <summary>
		/// GetFBRedirectParams and GetVKRedirectParams each have a dedicated request class and
		/// response class. They share nothing beyond the common Send pattern.
		/// </summary>
		public IUnityTask<FBRedirectParamsResponse> GetFBRedirectParams(GetFBRedirectParamsRequest request)
		{
			var output = new UnityTask<FBRedirectParamsResponse>(_dispatcher);
			Send("GetFBRedirectParams", request, typeof(FBRedirectParamsResponse), output);
			return output;
		}
		public IUnityTask<VKRedirectParamsResponse> GetVKRedirectParams(GetVKRedirectParamsRequest request)
		{
			var output = new UnityTask<VKRedirectParamsResponse>(_dispatcher);
			Send("GetVKRedirectParams", request, typeof(VKRedirectParamsResponse), output);
			return output;
		}
		/// <summary>
		/// The operation string GetFBOrdersPath is not derived from its request and response class
		/// names, GetFBAvailableProductsPathRequest and FBAvailableProductsPathResponse. Search by
		/// the string when tracing this call.
		/// </summary>
		public IUnityTask<FBAvailableProductsPathResponse> GetFBOrdersPath(GetFBAvailableProductsPathRequest request)
		{
			var output = new UnityTask<FBAvailableProductsPathResponse>(_dispatcher);
			Send("GetFBOrdersPath", request, typeof(FBAvailableProductsPathResponse), output);
			return output;
		}
		/// <summary>
		/// LinkFB, LinkGP, LinkGC and LinkVK use the same request classes as the Check methods
		/// above but return BoolAck instead of LinkedUserResponse.
		/// </summary>
		public IUnityTask<BoolAck> LinkFB(FBRegistrationRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("LinkFB", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> LinkGP(GPRegistrationRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("LinkGP", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> LinkGC(GCRegistrationRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("LinkGC", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> LinkVK(VKLinkRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("LinkVK", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> UnlinkSocialAccount(SocialId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("UnlinkSocialAccount", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetFullState returns UserFullState. Every call builds a fresh task, so two overlapping
		/// calls produce two independent tasks and two Sends.
		/// </summary>
		public IUnityTask<UserFullState> GetFullState(Void request)
		{
			var output = new UnityTask<UserFullState>(_dispatcher);
			Send("GetFullState", request, typeof(UserFullState), output);
			return output;
		}
		/// <summary>
		/// The GDBytes response is handed to Send as a Type like any other class. Nothing in this
		/// class unpacks or reads it.
		/// </summary>
		public IUnityTask<GDBytes> GetCurrentGD(Void request)
		{
			var output = new UnityTask<GDBytes>(_dispatcher);
			Send("GetCurrentGD", request, typeof(GDBytes), output);
			return output;
		}
		/// <summary>
		/// Both the request and the response are Void, so the returned task is the caller's only
		/// handle on this call.
		/// </summary>
		public IUnityTask<Void> ClientInitialized(Void request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("ClientInitialized", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// Build and BuildForGold send the same BuildRequest class, and only the operation string
		/// differs. RegisterTriggeredOfferBuildRequirementsMissed further down takes BuildRequest
		/// as well.
		/// </summary>
		public IUnityTask<BoolAck> Build(BuildRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Build", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> BuildForGold(BuildRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BuildForGold", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// CityCellId is the request for seven methods: CancelBuilding, Upgrade, UpgradeForGold,
		/// DestroyBuildingImmediately, DeconstructBuilding, CancelBuildingDeconstruction and
		/// RegisterTriggeredOfferUpgradeRequirementsMissed.
		/// </summary>
		public IUnityTask<BoolAck> CancelBuilding(CityCellId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelBuilding", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Upgrade(CityCellId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Upgrade", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> UpgradeForGold(CityCellId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("UpgradeForGold", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DestroyBuildingImmediately(CityCellId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DestroyBuildingImmediately", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DeconstructBuilding(CityCellId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DeconstructBuilding", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> CancelBuildingDeconstruction(CityCellId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelBuildingDeconstruction", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// TrainRequest is sent by seven methods: the four Train methods, DismissUnits and the two
		/// RegisterTriggeredOffer unit methods. Any change to its fields reaches all of them.
		/// </summary>
		public IUnityTask<BoolAck> TrainUnits(TrainRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("TrainUnits", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> TrainUnitsForGold(TrainRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("TrainUnitsForGold", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> TrainBeasts(TrainRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("TrainBeasts", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> TrainBeastsForGold(TrainRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("TrainBeastsForGold", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// DismissUnits reuses TrainRequest rather than a dismissal-specific class. A caller fills
		/// the same fields it would fill for training.
		/// </summary>
		public IUnityTask<BoolAck> DismissUnits(TrainRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DismissUnits", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// KillWoundedUnitsInQueue takes a TimerId, while KillWoundedUnits further down takes a
		/// MultipleTroopsRequest. They are separate operations with different inputs.
		/// </summary>
		public IUnityTask<BoolAck> KillWoundedUnitsInQueue(TimerId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("KillWoundedUnitsInQueue", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// MultipleTroopsRequest is shared by ResurrectDeadUnits, HealUnits, HealUnitsForGold and
		/// KillWoundedUnits.
		/// </summary>
		public IUnityTask<BoolAck> ResurrectDeadUnits(MultipleTroopsRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ResurrectDeadUnits", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// CancelTrain, CancelBeastsTrain and CancelHealing send only a Void request. No identifier
		/// is chosen on this side.
		/// </summary>
		public IUnityTask<BoolAck> CancelTrain(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelTrain", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> CancelBeastsTrain(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelBeastsTrain", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> CancelHealing(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelHealing", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> HealUnits(MultipleTroopsRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("HealUnits", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> HealUnitsForGold(MultipleTroopsRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("HealUnitsForGold", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> KillWoundedUnits(MultipleTroopsRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("KillWoundedUnits", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetKingdomObjects, GetAllVisibleMarches and SubscibeVisualNotifications all take a
		/// KingdomArea. The first returns CompressedKingdomObjectsResponse, and nothing in this
		/// class decompresses it.
		/// </summary>
		public IUnityTask<CompressedKingdomObjectsResponse> GetKingdomObjects(KingdomArea request)
		{
			var output = new UnityTask<CompressedKingdomObjectsResponse>(_dispatcher);
			Send("GetKingdomObjects", request, typeof(CompressedKingdomObjectsResponse), output);
			return output;
		}
		/// <summary>
		/// KingdomLocation is the request for GetKingdomCellInfo, GetSingleObject, TeleportCity and
		/// DeleteMarker. GetKingdomCellInfo and GetSingleObject take the same input but return
		/// different classes.
		/// </summary>
		public IUnityTask<KingdomCellInfo> GetKingdomCellInfo(KingdomLocation request)
		{
			var output = new UnityTask<KingdomCellInfo>(_dispatcher);
			Send("GetKingdomCellInfo", request, typeof(KingdomCellInfo), output);
			return output;
		}
		public IUnityTask<KingdomCellObjectRpc> GetSingleObject(KingdomLocation request)
		{
			var output = new UnityTask<KingdomCellObjectRpc>(_dispatcher);
			Send("GetSingleObject", request, typeof(KingdomCellObjectRpc), output);
			return output;
		}
		public IUnityTask<MarchContainer> GetAllVisibleMarches(KingdomArea request)
		{
			var output = new UnityTask<MarchContainer>(_dispatcher);
			Send("GetAllVisibleMarches", request, typeof(MarchContainer), output);
			return output;
		}
		public IUnityTask<BoolAck> TeleportCity(KingdomLocation request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("TeleportCity", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// The string matches the method name character for character, SubscibeVisualNotifications.
		/// If only one of the two is edited, callers and Send no longer agree on a single name.
		/// </summary>
		public IUnityTask<BoolAck> SubscibeVisualNotifications(KingdomArea request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("SubscibeVisualNotifications", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// This call takes Void, so it names no area, unlike the subscribe call above, which takes
		/// a KingdomArea. Its string matches the method name exactly, as with subscribe.
		/// </summary>
		public IUnityTask<BoolAck> UbsubscibeVisualNotifications(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("UbsubscibeVisualNotifications", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// KingdId is the request here and for Cheat_CreateKingdomIfNotExists and
		/// Cheat_MoveToDifferentKingdomIgnoringPrereqs. Each call sends its own distinct string.
		/// </summary>
		public IUnityTask<BoolAck> MoveToDifferentKingdom(KingdId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("MoveToDifferentKingdom", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<KingdomsList> GetKingdomsList(Void request)
		{
			var output = new UnityTask<KingdomsList>(_dispatcher);
			Send("GetKingdomsList", request, typeof(KingdomsList), output);
			return output;
		}
		/// <summary>
		/// WatchTowerRequest is the request for GetWatchTowerObjects and SetWatchTowerFilter, and
		/// it is also the response of GetWatchTowerFilter. A filter read back can be passed
		/// straight into either call.
		/// </summary>
		public IUnityTask<WatchTowerObjects> GetWatchTowerObjects(WatchTowerRequest request)
		{
			var output = new UnityTask<WatchTowerObjects>(_dispatcher);
			Send("GetWatchTowerObjects", request, typeof(WatchTowerObjects), output);
			return output;
		}
		public IUnityTask<Void> SetWatchTowerFilter(WatchTowerRequest request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("SetWatchTowerFilter", request, typeof(Void), output);
			return output;
		}
		public IUnityTask<WatchTowerRequest> GetWatchTowerFilter(Void request)
		{
			var output = new UnityTask<WatchTowerRequest>(_dispatcher);
			Send("GetWatchTowerFilter", request, typeof(WatchTowerRequest), output);
			return output;
		}
		/// <summary>
		/// Each march-start method and StartTradeConvoy takes its own request class, and all of
		/// them return BoolAck.
		/// </summary>
		public IUnityTask<BoolAck> StartArmyMarch(StartArmyMarchRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartArmyMarch", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> StartReinforcementMarch(StartReinforcementMarchRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartReinforcementMarch", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> StartEspionageMarch(StartEspionageMarchRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartEspionageMarch", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> StartHeroMarch(StartHeroMarchRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartHeroMarch", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> StartTradeConvoy(StartTradeConvoyRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartTradeConvoy", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// MarchId identifies the target for six methods: RecallMarch, GetArmyStateInMarch,
		/// ExpelReinforcements, UnlockJointAttackSlot, GetJointAttackInfo and
		/// ExpelJointAttackParticipant.
		/// </summary>
		public IUnityTask<BoolAck> RecallMarch(MarchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RecallMarch", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<MarchArmyResponse> GetArmyStateInMarch(MarchId request)
		{
			var output = new UnityTask<MarchArmyResponse>(_dispatcher);
			Send("GetArmyStateInMarch", request, typeof(MarchArmyResponse), output);
			return output;
		}
		/// <summary>
		/// GetStationedReinforcements takes Void and returns ReinforcementsList.
		/// ExpelReinforcements below then takes a MarchId rather than an entry from that list's
		/// class.
		/// </summary>
		public IUnityTask<ReinforcementsList> GetStationedReinforcements(Void request)
		{
			var output = new UnityTask<ReinforcementsList>(_dispatcher);
			Send("GetStationedReinforcements", request, typeof(ReinforcementsList), output);
			return output;
		}
		public IUnityTask<BoolAck> ExpelReinforcements(MarchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ExpelReinforcements", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// BoostMarch takes BoostMarchRequest, while BoostTimer further down takes BoostRequest.
		/// The two boosts use different messages and different strings.
		/// </summary>
		public IUnityTask<BoolAck> BoostMarch(BoostMarchRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BoostMarch", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// The operation string says marches, but the response class is IncomingAttacksList.
		/// </summary>
		public IUnityTask<IncomingAttacksList> GetIncomingMarches(Void request)
		{
			var output = new UnityTask<IncomingAttacksList>(_dispatcher);
			Send("GetIncomingMarches", request, typeof(IncomingAttacksList), output);
			return output;
		}
		/// <summary>
		/// ResearchId is sent by StartResearch, CancelResearch, ResearchForGold,
		/// Cheat_StartResearch and RegisterTriggeredOfferResearchRequirementsMissed.
		/// </summary>
		public IUnityTask<BoolAck> StartResearch(ResearchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartResearch", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> CancelResearch(ResearchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelResearch", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ResearchForGold(ResearchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ResearchForGold", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// StartDailyQuest and CollectDailyQuest both take a DailyQuestId. GetAllDailyQuests takes
		/// Void and returns DailyQuestContainer.
		/// </summary>
		public IUnityTask<BoolAck> StartDailyQuest(DailyQuestId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartDailyQuest", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> CollectDailyQuest(DailyQuestId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CollectDailyQuest", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<DailyQuestContainer> GetAllDailyQuests(Void request)
		{
			var output = new UnityTask<DailyQuestContainer>(_dispatcher);
			Send("GetAllDailyQuests", request, typeof(DailyQuestContainer), output);
			return output;
		}
		/// <summary>
		/// OpenLokiChest and OpenMaintenancePrizeChest return LootAck. OpenGachaChest and
		/// ClaimGachaChest return BoolAck, so the gacha pair gives the caller no LootAck.
		/// </summary>
		public IUnityTask<LootAck> OpenLokiChest(Void request)
		{
			var output = new UnityTask<LootAck>(_dispatcher);
			Send("OpenLokiChest", request, typeof(LootAck), output);
			return output;
		}
		public IUnityTask<LootAck> OpenMaintenancePrizeChest(Void request)
		{
			var output = new UnityTask<LootAck>(_dispatcher);
			Send("OpenMaintenancePrizeChest", request, typeof(LootAck), output);
			return output;
		}
		public IUnityTask<BoolAck> OpenGachaChest(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("OpenGachaChest", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ClaimGachaChest(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ClaimGachaChest", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ActivateFreeShield sends Void, so nothing on this side chooses which shield is
		/// activated.
		/// </summary>
		public IUnityTask<BoolAck> ActivateFreeShield(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ActivateFreeShield", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<DailyBonusesData> GetDailyBonuses(Void request)
		{
			var output = new UnityTask<DailyBonusesData>(_dispatcher);
			Send("GetDailyBonuses", request, typeof(DailyBonusesData), output);
			return output;
		}
		/// <summary>
		/// ClaimCompensation uses its own request class. Its response is BoolAck, not a loot class.
		/// </summary>
		public IUnityTask<BoolAck> ClaimCompensation(ClaimCompensationRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ClaimCompensation", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// CreateSubmitedAnswers sends SubmitedAnswers, spelled as it stands. GetNextSurvey below
		/// takes a Culture, the same class sent by the two news getters.
		/// </summary>
		public IUnityTask<BoolAck> CreateSubmitedAnswers(SubmitedAnswers request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CreateSubmitedAnswers", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<SurveyEntry> GetNextSurvey(Culture request)
		{
			var output = new UnityTask<SurveyEntry>(_dispatcher);
			Send("GetNextSurvey", request, typeof(SurveyEntry), output);
			return output;
		}
		public IUnityTask<AllSuggestedQuests> GetAllSuggestedQuests(Void request)
		{
			var output = new UnityTask<AllSuggestedQuests>(_dispatcher);
			Send("GetAllSuggestedQuests", request, typeof(AllSuggestedQuests), output);
			return output;
		}
		/// <summary>
		/// GetAllSuggestedQuests takes Void. ClaimSuggestedQuest takes a QuestId, which is not the
		/// DailyQuestId used by the daily quest calls.
		/// </summary>
		public IUnityTask<BoolAck> ClaimSuggestedQuest(QuestId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ClaimSuggestedQuest", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// InventoryItemId is the request for ApplyItem, BuyItem and BuyAndApplyItem.
		/// ApplyCustomItem takes CustomInventoryItem, and ApplyItemMultiple takes
		/// InventoryItemIdWithCount.
		/// </summary>
		public IUnityTask<BoolAck> ApplyItem(InventoryItemId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ApplyItem", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ApplyCustomItem(CustomInventoryItem request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ApplyCustomItem", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ApplyItemMultiple(InventoryItemIdWithCount request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ApplyItemMultiple", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> BuyItem(InventoryItemId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BuyItem", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// BuyAndApplyItem is one operation with one task. It is not built from BuyItem followed by
		/// ApplyItem, so it never creates two tasks or makes two Sends.
		/// </summary>
		public IUnityTask<BoolAck> BuyAndApplyItem(InventoryItemId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BuyAndApplyItem", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ClaimCustomPrizeChest takes a ProtoGuid directly rather than a wrapper class.
		/// </summary>
		public IUnityTask<BoolAck> ClaimCustomPrizeChest(ProtoGuid request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ClaimCustomPrizeChest", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// BuyAllianceShopItems takes AllianceShopItemBought, while AddAllianceShopItems further
		/// down takes ItemAddedToAlianceShop. Those class names are used as they stand.
		/// </summary>
		public IUnityTask<BoolAck> BuyAllianceShopItems(AllianceShopItemBought request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BuyAllianceShopItems", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// BoostTimer, BoostTimerMultiple and FreeBoostTimer take three different request classes:
		/// BoostRequest, BoostMultipleRequest and TimerId.
		/// </summary>
		public IUnityTask<BoolAck> BoostTimer(BoostRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BoostTimer", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> BoostTimerMultiple(BoostMultipleRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BoostTimerMultiple", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> FreeBoostTimer(TimerId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("FreeBoostTimer", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// RestoreHeroEnergyImmediately takes Void and returns BoolAck.
		/// </summary>
		public IUnityTask<BoolAck> RestoreHeroEnergyImmediately(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RestoreHeroEnergyImmediately", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ChangeHero takes HeroSkinInfo. ChangeHeroName takes ChangeNameRequest, the same class
		/// sent by ChangePlayerName and ChangeCityName.
		/// </summary>
		public IUnityTask<BoolAck> ChangeHero(HeroSkinInfo request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeHero", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ChangeHeroName(ChangeNameRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeHeroName", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> MasterTalent(TalentId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("MasterTalent", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// FuseGems and FuseForGold take a GemId. CancelFuse takes Void, so the cancel call names
		/// nothing.
		/// </summary>
		public IUnityTask<BoolAck> FuseGems(GemId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("FuseGems", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> CancelFuse(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelFuse", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> FuseForGold(GemId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("FuseForGold", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// CombineMaterials takes a MaterialId, which differs from the FilledCraftRequest used by
		/// CraftItem and CraftForGold.
		/// </summary>
		public IUnityTask<BoolAck> CombineMaterials(MaterialId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CombineMaterials", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// CraftItem and CraftForGold send the same FilledCraftRequest and differ only by string.
		/// CancelCraft takes Void.
		/// </summary>
		public IUnityTask<BoolAck> CraftItem(FilledCraftRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CraftItem", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> CancelCraft(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelCraft", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> CraftForGold(FilledCraftRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CraftForGold", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// EquipItem, UnequipItem and DismantleItem all take an EquipmentItemUid.
		/// </summary>
		public IUnityTask<BoolAck> EquipItem(EquipmentItemUid request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("EquipItem", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> UnequipItem(EquipmentItemUid request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("UnequipItem", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DismantleItem(EquipmentItemUid request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DismantleItem", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// EmbedGem, ExtractGem and DestroyGem each have their own request class, even though
		/// FuseGems works with a plain GemId.
		/// </summary>
		public IUnityTask<BoolAck> EmbedGem(EmbedGemRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("EmbedGem", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ExtractGem(ExtractGemRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ExtractGem", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DestroyGem(DestroyGemRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DestroyGem", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ReportRangeRequest is sent by GetReports, GetSystemReports and
		/// GetMyAllianceMatesReports, and all three return ReportContainer.
		/// </summary>
		public IUnityTask<ReportContainer> GetReports(ReportRangeRequest request)
		{
			var output = new UnityTask<ReportContainer>(_dispatcher);
			Send("GetReports", request, typeof(ReportContainer), output);
			return output;
		}
		/// <summary>
		/// GetReport returns ReportWrapperWithId. Cheat_GenerateReport further down takes a plain
		/// ReportWrapper, so the two report classes are not interchangeable in these signatures.
		/// </summary>
		public IUnityTask<ReportWrapperWithId> GetReport(ReportId request)
		{
			var output = new UnityTask<ReportWrapperWithId>(_dispatcher);
			Send("GetReport", request, typeof(ReportWrapperWithId), output);
			return output;
		}
		public IUnityTask<ReportContainer> GetSystemReports(ReportRangeRequest request)
		{
			var output = new UnityTask<ReportContainer>(_dispatcher);
			Send("GetSystemReports", request, typeof(ReportContainer), output);
			return output;
		}
		/// <summary>
		/// The single and plural report calls differ by request class: ReportId for
		/// MarkReportAsRead and DeleteReport, and ReportIds for MarkReportsAsRead and
		/// DeleteReports.
		/// </summary>
		public IUnityTask<BoolAck> MarkReportAsRead(ReportId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("MarkReportAsRead", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> MarkReportsAsRead(ReportIds request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("MarkReportsAsRead", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DeleteReport(ReportId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DeleteReport", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DeleteReports(ReportIds request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DeleteReports", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ChangeNameRequest serves the player, city and hero name changes. Only the operation
		/// string selects which name the request is for.
		/// </summary>
		public IUnityTask<BoolAck> ChangePlayerName(ChangeNameRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangePlayerName", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ChangeCityName(ChangeNameRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeCityName", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ChangePlayerAvatar(UserAvatarInfo request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangePlayerAvatar", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetRandomNameData returns RandomNameResponse. ChangeNameData below takes
		/// ApplyRandomNameChanges, so the fetched response is not passed back as it is.
		/// </summary>
		public IUnityTask<RandomNameResponse> GetRandomNameData(GetRandomNameDataRequest request)
		{
			var output = new UnityTask<RandomNameResponse>(_dispatcher);
			Send("GetRandomNameData", request, typeof(RandomNameResponse), output);
			return output;
		}
		public IUnityTask<BoolAck> ChangeNameData(ApplyRandomNameChanges request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeNameData", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetUserOnlineTime and GetMyStatistics take Void and return UserOnlineTime and
		/// MyUserStatistics respectively.
		/// </summary>
		public IUnityTask<UserOnlineTime> GetUserOnlineTime(Void request)
		{
			var output = new UnityTask<UserOnlineTime>(_dispatcher);
			Send("GetUserOnlineTime", request, typeof(UserOnlineTime), output);
			return output;
		}
		public IUnityTask<MyUserStatistics> GetMyStatistics(Void request)
		{
			var output = new UnityTask<MyUserStatistics>(_dispatcher);
			Send("GetMyStatistics", request, typeof(MyUserStatistics), output);
			return output;
		}
		/// <summary>
		/// The Cheat_ methods are built exactly like the others. The prefix is part of the string
		/// handed to Send.
		/// </summary>
		public IUnityTask<BoolAck> Cheat_CreateKingdomIfNotExists(KingdId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_CreateKingdomIfNotExists", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_MoveToDifferentKingdomIgnoringPrereqs(KingdId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_MoveToDifferentKingdomIgnoringPrereqs", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// LootBag is the request here and the response of GetAHResourceStorage further down, so a
		/// single class appears on both sides.
		/// </summary>
		public IUnityTask<BoolAck> Cheat_AddToInventory(LootBag request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_AddToInventory", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_BoostTimerImmediately(TimerId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_BoostTimerImmediately", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// TextCommand is both the request and the response of Cheat_ExecuteCommand.
		/// </summary>
		public IUnityTask<TextCommand> Cheat_ExecuteCommand(TextCommand request)
		{
			var output = new UnityTask<TextCommand>(_dispatcher);
			Send("Cheat_ExecuteCommand", request, typeof(TextCommand), output);
			return output;
		}
		/// <summary>
		/// Cheat_TrainArmy and Cheat_BuildCity both send a TierRequest.
		/// </summary>
		public IUnityTask<BoolAck> Cheat_TrainArmy(TierRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_TrainArmy", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_BuildCity(TierRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_BuildCity", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_StartResearch(ResearchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_StartResearch", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_BoostInventory(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_BoostInventory", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_FinishTutorial(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_FinishTutorial", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_SpawnMonsters(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_SpawnMonsters", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_DisableMyShield(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_DisableMyShield", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_DisableAllShields(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_DisableAllShields", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// KillInfo is the request for Cheat_KillKingdom, Cheat_KillUser and Cheat_RestartUser, and
		/// all three return Void.
		/// </summary>
		public IUnityTask<Void> Cheat_KillKingdom(KillInfo request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_KillKingdom", request, typeof(Void), output);
			return output;
		}
		public IUnityTask<Void> Cheat_KillUser(KillInfo request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_KillUser", request, typeof(Void), output);
			return output;
		}
		public IUnityTask<Void> Cheat_RestartUser(KillInfo request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_RestartUser", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// Cheat_KillAlliance takes Void, unlike the three KillInfo calls above.
		/// </summary>
		public IUnityTask<Void> Cheat_KillAlliance(Void request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_KillAlliance", request, typeof(Void), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_GenerateReports(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_GenerateReports", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_GenerateReport(ReportWrapper request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_GenerateReport", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_CompleteCurrentAct(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_CompleteCurrentAct", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_CompleteCurrentChapter(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_CompleteCurrentChapter", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// The two ladder calls and the alliance hall call take their own Cheaty... message
		/// classes, which are named differently from the rest.
		/// </summary>
		public IUnityTask<BoolAck> Cheat_RegisterUpcomingLadder(CheatyRegisterUpcomingLadderMsg request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_RegisterUpcomingLadder", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_TransferLadderToNextState(CheatyTransferLadderToNextStateMsg request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_TransferLadderToNextState", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> Cheat_SetAllianceHallStates(CheatySetAllianceHallEventStateMsg request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("Cheat_SetAllianceHallStates", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// Cheat_SendAllPushes, Cheat_DisablePremium and Cheat_SkipDailyBonusDay are Void in both
		/// directions.
		/// </summary>
		public IUnityTask<Void> Cheat_SendAllPushes(Void request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_SendAllPushes", request, typeof(Void), output);
			return output;
		}
		public IUnityTask<Void> Cheat_DisablePremium(Void request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_DisablePremium", request, typeof(Void), output);
			return output;
		}
		public IUnityTask<Void> Cheat_SkipDailyBonusDay(Void request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_SkipDailyBonusDay", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// GetUserInfoEx and GetUserInfo send the same UserId but return different classes,
		/// UserStats and UserInfoCropped.
		/// </summary>
		public IUnityTask<UserStats> GetUserInfoEx(UserId request)
		{
			var output = new UnityTask<UserStats>(_dispatcher);
			Send("GetUserInfoEx", request, typeof(UserStats), output);
			return output;
		}
		public IUnityTask<UserInfoCropped> GetUserInfo(UserId request)
		{
			var output = new UnityTask<UserInfoCropped>(_dispatcher);
			Send("GetUserInfo", request, typeof(UserInfoCropped), output);
			return output;
		}
		/// <summary>
		/// GetTopUsers takes RequestRange, which is not the ReportRangeRequest used for reports.
		/// </summary>
		public IUnityTask<TopUsersResponse> GetTopUsers(RequestRange request)
		{
			var output = new UnityTask<TopUsersResponse>(_dispatcher);
			Send("GetTopUsers", request, typeof(TopUsersResponse), output);
			return output;
		}
		/// <summary>
		/// Cheat_GiveLoyaltyAndPrestigePoints and Cheat_ResetTriggeredOffersToday are Void in both
		/// directions.
		/// </summary>
		public IUnityTask<Void> Cheat_GiveLoyaltyAndPrestigePoints(Void request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_GiveLoyaltyAndPrestigePoints", request, typeof(Void), output);
			return output;
		}
		public IUnityTask<Void> Cheat_ResetTriggeredOffersToday(Void request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("Cheat_ResetTriggeredOffersToday", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// CaptureProduct and ValidateCapturedProduct are two separate calls with two separate
		/// tasks, and this class does not chain them. A caller that needs validation to follow
		/// capture must continue from the first task before starting the second.
		/// </summary>
		public IUnityTask<BoolAck> CaptureProduct(CaptureProductRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CaptureProduct", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ValidateCapturedProduct(PurchaseValidationRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ValidateCapturedProduct", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetMRGShopRedirectLink takes MRPurchasingParams and returns MRRedirectLinkResponse. Its
		/// string keeps the MRG spelling.
		/// </summary>
		public IUnityTask<MRRedirectLinkResponse> GetMRGShopRedirectLink(MRPurchasingParams request)
		{
			var output = new UnityTask<MRRedirectLinkResponse>(_dispatcher);
			Send("GetMRGShopRedirectLink", request, typeof(MRRedirectLinkResponse), output);
			return output;
		}
		/// <summary>
		/// UpdateOffers takes Void. ClaimFreeDailyBankOffer takes a BankOffer.
		/// </summary>
		public IUnityTask<BoolAck> UpdateOffers(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("UpdateOffers", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ClaimFreeDailyBankOffer(BankOffer request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ClaimFreeDailyBankOffer", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// The RegisterTriggeredOffer methods reuse request classes sent elsewhere. In order, they
		/// take AttackMonsterIdWithLevel, Void, Void, TimerId, BuildRequest, CityCellId,
		/// ResearchId, and TrainRequest twice.
		/// </summary>
		public IUnityTask<BoolAck> RegisterTriggeredOfferCaptainEnergy(AttackMonsterIdWithLevel request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferCaptainEnergy", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RegisterTriggeredOfferReagentsLack(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferReagentsLack", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RegisterTriggeredOfferRessurection(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferRessurection", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RegisterTriggeredOfferBoostersLack(TimerId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferBoostersLack", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RegisterTriggeredOfferBuildRequirementsMissed(BuildRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferBuildRequirementsMissed", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RegisterTriggeredOfferUpgradeRequirementsMissed(CityCellId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferUpgradeRequirementsMissed", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RegisterTriggeredOfferResearchRequirementsMissed(ResearchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferResearchRequirementsMissed", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RegisterTriggeredOfferCombatUnitRequirementsMissed(TrainRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferCombatUnitRequirementsMissed", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RegisterTriggeredOfferBeastUnitRequirementsMissed(TrainRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RegisterTriggeredOfferBeastUnitRequirementsMissed", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// AllianceId is the request here and for most of the alliance membership and info calls
		/// below, including the entry, invitation, join, info, members and wall calls.
		/// </summary>
		public IUnityTask<MyAllianceStatistics> GetAllianceStatistic(AllianceId request)
		{
			var output = new UnityTask<MyAllianceStatistics>(_dispatcher);
			Send("GetAllianceStatistic", request, typeof(MyAllianceStatistics), output);
			return output;
		}
		/// <summary>
		/// GetMyAllianceMatesReports is declared among the alliance calls but uses the same
		/// ReportRangeRequest and ReportContainer as GetReports.
		/// </summary>
		public IUnityTask<ReportContainer> GetMyAllianceMatesReports(ReportRangeRequest request)
		{
			var output = new UnityTask<ReportContainer>(_dispatcher);
			Send("GetMyAllianceMatesReports", request, typeof(ReportContainer), output);
			return output;
		}
		/// <summary>
		/// GetAllianceInvites takes Void and returns AllianceInvitesList.
		/// </summary>
		public IUnityTask<AllianceInvitesList> GetAllianceInvites(Void request)
		{
			var output = new UnityTask<AllianceInvitesList>(_dispatcher);
			Send("GetAllianceInvites", request, typeof(AllianceInvitesList), output);
			return output;
		}
		public IUnityTask<BoolAck> SendAllianceEntryRequest(AllianceId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("SendAllianceEntryRequest", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RecallAllianceEntryRequest(AllianceId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RecallAllianceEntryRequest", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// AcceptIncomingAllianceInvitation takes an AllianceId. AcceptIncomingAllianceRequest
		/// further down takes a UserId, so the two similar names expect different inputs.
		/// </summary>
		public IUnityTask<BoolAck> AcceptIncomingAllianceInvitation(AllianceId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("AcceptIncomingAllianceInvitation", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DeclineIncomingAllianceInvitation(AllianceId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DeclineIncomingAllianceInvitation", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// JoinAlliance and SendAllianceEntryRequest send the same AllianceId class. Only the
		/// string tells them apart.
		/// </summary>
		public IUnityTask<BoolAck> JoinAlliance(AllianceId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("JoinAlliance", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// CreateAlliance returns CreateAllianceResponse rather than BoolAck.
		/// </summary>
		public IUnityTask<CreateAllianceResponse> CreateAlliance(CreateAllianceParams request)
		{
			var output = new UnityTask<CreateAllianceResponse>(_dispatcher);
			Send("CreateAlliance", request, typeof(CreateAllianceResponse), output);
			return output;
		}
		public IUnityTask<AllianceInfo> GetAllianceInfo(AllianceId request)
		{
			var output = new UnityTask<AllianceInfo>(_dispatcher);
			Send("GetAllianceInfo", request, typeof(AllianceInfo), output);
			return output;
		}
		public IUnityTask<AllianceMembersList> GetAllianceMembers(AllianceId request)
		{
			var output = new UnityTask<AllianceMembersList>(_dispatcher);
			Send("GetAllianceMembers", request, typeof(AllianceMembersList), output);
			return output;
		}
		public IUnityTask<AllianceMembersLocationsWithCityNamesList> GetAllianceMembersLocationsWithCityNames(AllianceId request)
		{
			var output = new UnityTask<AllianceMembersLocationsWithCityNamesList>(_dispatcher);
			Send("GetAllianceMembersLocationsWithCityNames", request, typeof(AllianceMembersLocationsWithCityNamesList), output);
			return output;
		}
		/// <summary>
		/// GetAlliancesList takes Void and returns AllianceNamesList. GetAlliancesListExtended
		/// takes GetAlliancesRequest and returns AllianceList, a different class.
		/// </summary>
		public IUnityTask<AllianceNamesList> GetAlliancesList(Void request)
		{
			var output = new UnityTask<AllianceNamesList>(_dispatcher);
			Send("GetAlliancesList", request, typeof(AllianceNamesList), output);
			return output;
		}
		public IUnityTask<AllianceList> GetAlliancesListExtended(GetAlliancesRequest request)
		{
			var output = new UnityTask<AllianceList>(_dispatcher);
			Send("GetAlliancesListExtended", request, typeof(AllianceList), output);
			return output;
		}
		public IUnityTask<AllianceWallMessagesList> GetAllianceWallMessages(AllianceId request)
		{
			var output = new UnityTask<AllianceWallMessagesList>(_dispatcher);
			Send("GetAllianceWallMessages", request, typeof(AllianceWallMessagesList), output);
			return output;
		}
		/// <summary>
		/// PostAllianceWallMessage returns BoolAck, while DeleteAllianceWallMessage returns Void.
		/// The two wall calls give callers different result types.
		/// </summary>
		public IUnityTask<BoolAck> PostAllianceWallMessage(AlliancePostWallMessageRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("PostAllianceWallMessage", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<Void> DeleteAllianceWallMessage(AllianceWallMessageIds request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("DeleteAllianceWallMessage", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// GetAllianceSubmissionRequests takes GetAllianceSubmissionsRequest and returns
		/// AllianceSubmissionRequestList.
		/// </summary>
		public IUnityTask<AllianceSubmissionRequestList> GetAllianceSubmissionRequests(GetAllianceSubmissionsRequest request)
		{
			var output = new UnityTask<AllianceSubmissionRequestList>(_dispatcher);
			Send("GetAllianceSubmissionRequests", request, typeof(AllianceSubmissionRequestList), output);
			return output;
		}
		/// <summary>
		/// GetAvailableAllianceHelpsList takes Void. HelpAllianceMember takes an AllianceHelpId,
		/// and HelpAllAllianceMembers takes Void.
		/// </summary>
		public IUnityTask<AllianceHelpsList> GetAvailableAllianceHelpsList(Void request)
		{
			var output = new UnityTask<AllianceHelpsList>(_dispatcher);
			Send("GetAvailableAllianceHelpsList", request, typeof(AllianceHelpsList), output);
			return output;
		}
		public IUnityTask<BoolAck> HelpAllianceMember(AllianceHelpId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("HelpAllianceMember", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> HelpAllAllianceMembers(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("HelpAllAllianceMembers", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// RequestAllianceHelp takes a TimerId, the same class used by FreeBoostTimer and
		/// KillWoundedUnitsInQueue.
		/// </summary>
		public IUnityTask<BoolAck> RequestAllianceHelp(TimerId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RequestAllianceHelp", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// SendAllianceMessage takes AllianceMessageToAllMembers, which is not the
		/// ChatMessageRequest used by the chat posting calls.
		/// </summary>
		public IUnityTask<BoolAck> SendAllianceMessage(AllianceMessageToAllMembers request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("SendAllianceMessage", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetAllianceShopItems takes Void and returns AllianceShopItems. GetAllianceShopHistory
		/// further down returns AllianceShopHistory.
		/// </summary>
		public IUnityTask<AllianceShopItems> GetAllianceShopItems(Void request)
		{
			var output = new UnityTask<AllianceShopItems>(_dispatcher);
			Send("GetAllianceShopItems", request, typeof(AllianceShopItems), output);
			return output;
		}
		public IUnityTask<BoolAck> AddAllianceShopItems(ItemAddedToAlianceShop request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("AddAllianceShopItems", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// QuitAlliance and DisbandAlliance both send Void, so neither names an alliance.
		/// </summary>
		public IUnityTask<BoolAck> QuitAlliance(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("QuitAlliance", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// InitiateJointAttack takes JointAttackRequest. ParticipateInJointAttack takes
		/// JointAttackParticipantCharacteristics, and GetAllJointAttacks returns JointAttacksList.
		/// </summary>
		public IUnityTask<BoolAck> InitiateJointAttack(JointAttackRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("InitiateJointAttack", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ParticipateInJointAttack(JointAttackParticipantCharacteristics request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ParticipateInJointAttack", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> UnlockJointAttackSlot(MarchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("UnlockJointAttackSlot", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<JointAttacksList> GetAllJointAttacks(Void request)
		{
			var output = new UnityTask<JointAttacksList>(_dispatcher);
			Send("GetAllJointAttacks", request, typeof(JointAttacksList), output);
			return output;
		}
		/// <summary>
		/// CancelJointAttack and StartJointAttackImmediately send Void, unlike the joint attack
		/// calls that take a MarchId.
		/// </summary>
		public IUnityTask<BoolAck> CancelJointAttack(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CancelJointAttack", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> StartJointAttackImmediately(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartJointAttackImmediately", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<JointAttackInfo> GetJointAttackInfo(MarchId request)
		{
			var output = new UnityTask<JointAttackInfo>(_dispatcher);
			Send("GetJointAttackInfo", request, typeof(JointAttackInfo), output);
			return output;
		}
		public IUnityTask<BoolAck> ExpelJointAttackParticipant(MarchId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ExpelJointAttackParticipant", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// InviteUser, RecallInvitation, AcceptIncomingAllianceRequest and
		/// RejectIncomingAllianceRequest all take a UserId.
		/// </summary>
		public IUnityTask<BoolAck> InviteUser(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("InviteUser", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RecallInvitation(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RecallInvitation", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> AcceptIncomingAllianceRequest(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("AcceptIncomingAllianceRequest", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RejectIncomingAllianceRequest(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RejectIncomingAllianceRequest", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// Each alliance setting change below has its own request class:
		/// ChangeAdmissionTypeRequest, ChangeDescriptionRequest, AllianceBanner and AllianceName.
		/// </summary>
		public IUnityTask<BoolAck> ChangeAllianceAdmissionType(ChangeAdmissionTypeRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeAllianceAdmissionType", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ChangeAllianceDescription(ChangeDescriptionRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeAllianceDescription", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ChangeAllianceBanner(AllianceBanner request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeAllianceBanner", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ChangeAllianceName(AllianceName request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeAllianceName", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ChangeAllianceChief takes a bare UserId. ExpelMember takes ExpelMemberRequest.
		/// </summary>
		public IUnityTask<BoolAck> ChangeAllianceChief(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeAllianceChief", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ExpelMember(ExpelMemberRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ExpelMember", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DisbandAlliance(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DisbandAlliance", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ChangeAllianceMemberRank takes ChangeMemberRankRequest. AssignRoleAndRank further down
		/// takes SetRankAndRoleRequest, so the two rank changes do not share a class.
		/// </summary>
		public IUnityTask<BoolAck> ChangeAllianceMemberRank(ChangeMemberRankRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeAllianceMemberRank", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<AllianceShopHistory> GetAllianceShopHistory(Void request)
		{
			var output = new UnityTask<AllianceShopHistory>(_dispatcher);
			Send("GetAllianceShopHistory", request, typeof(AllianceShopHistory), output);
			return output;
		}
		/// <summary>
		/// The kingdom chat getters take Void, TimeUtcTicks and KingdomChatRequest respectively,
		/// and all three return ChatMessageList.
		/// </summary>
		public IUnityTask<ChatMessageList> GetKingdomChat(Void request)
		{
			var output = new UnityTask<ChatMessageList>(_dispatcher);
			Send("GetKingdomChat", request, typeof(ChatMessageList), output);
			return output;
		}
		/// <summary>
		/// The TimeUtcTicks value comes from the caller and is passed to Send as given. This method
		/// does not compute or check it.
		/// </summary>
		public IUnityTask<ChatMessageList> GetKingdomChat_Next(TimeUtcTicks request)
		{
			var output = new UnityTask<ChatMessageList>(_dispatcher);
			Send("GetKingdomChat_Next", request, typeof(ChatMessageList), output);
			return output;
		}
		public IUnityTask<ChatMessageList> GetKingdomChat2(KingdomChatRequest request)
		{
			var output = new UnityTask<ChatMessageList>(_dispatcher);
			Send("GetKingdomChat2", request, typeof(ChatMessageList), output);
			return output;
		}
		/// <summary>
		/// PostKingdomChatMessage and PostAllianceChatMessage send the same ChatMessageRequest
		/// class.
		/// </summary>
		public IUnityTask<BoolAck> PostKingdomChatMessage(ChatMessageRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("PostKingdomChatMessage", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// Alliance chat has Void and TimeUtcTicks getters but no variant taking a request class,
		/// unlike kingdom chat's GetKingdomChat2.
		/// </summary>
		public IUnityTask<ChatMessageList> GetAllianceChat(Void request)
		{
			var output = new UnityTask<ChatMessageList>(_dispatcher);
			Send("GetAllianceChat", request, typeof(ChatMessageList), output);
			return output;
		}
		public IUnityTask<ChatMessageList> GetAllianceChat_Next(TimeUtcTicks request)
		{
			var output = new UnityTask<ChatMessageList>(_dispatcher);
			Send("GetAllianceChat_Next", request, typeof(ChatMessageList), output);
			return output;
		}
		public IUnityTask<BoolAck> PostAllianceChatMessage(ChatMessageRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("PostAllianceChatMessage", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetPrivateMailbox and GetPrivateMailboxWithHeaders both take Void and return different
		/// mailbox classes.
		/// </summary>
		public IUnityTask<PrivateMailbox> GetPrivateMailbox(Void request)
		{
			var output = new UnityTask<PrivateMailbox>(_dispatcher);
			Send("GetPrivateMailbox", request, typeof(PrivateMailbox), output);
			return output;
		}
		public IUnityTask<PrivateMailboxWithHeaders> GetPrivateMailboxWithHeaders(Void request)
		{
			var output = new UnityTask<PrivateMailboxWithHeaders>(_dispatcher);
			Send("GetPrivateMailboxWithHeaders", request, typeof(PrivateMailboxWithHeaders), output);
			return output;
		}
		/// <summary>
		/// GetPrivateMailList takes a UserId and returns PrivateMailList. GetPrivateMailList2 takes
		/// MailboxRequest and returns PrivateMailList2.
		/// </summary>
		public IUnityTask<PrivateMailList> GetPrivateMailList(UserId request)
		{
			var output = new UnityTask<PrivateMailList>(_dispatcher);
			Send("GetPrivateMailList", request, typeof(PrivateMailList), output);
			return output;
		}
		public IUnityTask<PrivateMailList2> GetPrivateMailList2(MailboxRequest request)
		{
			var output = new UnityTask<PrivateMailList2>(_dispatcher);
			Send("GetPrivateMailList2", request, typeof(PrivateMailList2), output);
			return output;
		}
		/// <summary>
		/// The remove and mark-as-read mail calls come in pairs: UserId for one conversation and
		/// UserIds for several.
		/// </summary>
		public IUnityTask<BoolAck> RemovePrivateMailList(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RemovePrivateMailList", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RemovePrivateMailLists(UserIds request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RemovePrivateMailLists", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> MarkPrivateMailListAsRead(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("MarkPrivateMailListAsRead", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> MarkPrivateMailListsAsRead(UserIds request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("MarkPrivateMailListsAsRead", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// PostPrivateMail takes PrivateMailRequest and returns BoolAck.
		/// </summary>
		public IUnityTask<BoolAck> PostPrivateMail(PrivateMailRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("PostPrivateMail", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// BanUser takes BanUserRequest, while UnBanUser takes only a UserId.
		/// </summary>
		public IUnityTask<BoolAck> BanUser(BanUserRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BanUser", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> UnBanUser(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("UnBanUser", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BannedUsersList> GetBannedUsers(Void request)
		{
			var output = new UnityTask<BannedUsersList>(_dispatcher);
			Send("GetBannedUsers", request, typeof(BannedUsersList), output);
			return output;
		}
		/// <summary>
		/// AddUserToFavorites and RemoveUserFromFavorites take a UserId. GetFavoriteUsers takes
		/// Void.
		/// </summary>
		public IUnityTask<BoolAck> AddUserToFavorites(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("AddUserToFavorites", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> RemoveUserFromFavorites(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RemoveUserFromFavorites", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<FavoriteUsersList> GetFavoriteUsers(Void request)
		{
			var output = new UnityTask<FavoriteUsersList>(_dispatcher);
			Send("GetFavoriteUsers", request, typeof(FavoriteUsersList), output);
			return output;
		}
		/// <summary>
		/// RemoveUserMessagesFromAllChats sends Void, so no user is named in the request.
		/// </summary>
		public IUnityTask<BoolAck> RemoveUserMessagesFromAllChats(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RemoveUserMessagesFromAllChats", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// BlameMessageForModerator and BlameMessageForSupport send the same ChatMessageInfo and
		/// differ only by string.
		/// </summary>
		public IUnityTask<BoolAck> BlameMessageForModerator(ChatMessageInfo request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BlameMessageForModerator", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> BlameMessageForSupport(ChatMessageInfo request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("BlameMessageForSupport", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> PassModerationToSupport(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("PassModerationToSupport", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetUserForBan takes ModeratorChat and returns ChatBlame.
		/// </summary>
		public IUnityTask<ChatBlame> GetUserForBan(ModeratorChat request)
		{
			var output = new UnityTask<ChatBlame>(_dispatcher);
			Send("GetUserForBan", request, typeof(ChatBlame), output);
			return output;
		}
		/// <summary>
		/// AproveChatBan, InstantChatBan and InstantChatWarn take BanInfo, while DisaproveChatBan
		/// takes a UserId. These method and string spellings are used as they stand.
		/// </summary>
		public IUnityTask<BoolAck> AproveChatBan(BanInfo request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("AproveChatBan", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DisaproveChatBan(UserId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DisaproveChatBan", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> InstantChatBan(BanInfo request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("InstantChatBan", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> InstantChatWarn(BanInfo request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("InstantChatWarn", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// This string has no underscore after Cheat, unlike the Cheat_ methods, so a search for
		/// Cheat_ will not find it.
		/// </summary>
		public IUnityTask<BoolAck> CheatInstantChatRoleUpdate(CheatBanInfo request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CheatInstantChatRoleUpdate", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetChatModerationStatistics, GetBannedChatUsers and ClosedBlameResolveWindow all take
		/// Void, and the last one also returns Void.
		/// </summary>
		public IUnityTask<ChatModerationStatistics> GetChatModerationStatistics(Void request)
		{
			var output = new UnityTask<ChatModerationStatistics>(_dispatcher);
			Send("GetChatModerationStatistics", request, typeof(ChatModerationStatistics), output);
			return output;
		}
		public IUnityTask<UsersWithNames> GetBannedChatUsers(Void request)
		{
			var output = new UnityTask<UsersWithNames>(_dispatcher);
			Send("GetBannedChatUsers", request, typeof(UsersWithNames), output);
			return output;
		}
		public IUnityTask<Void> ClosedBlameResolveWindow(Void request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("ClosedBlameResolveWindow", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// GetActiveNews and GetArchivedNews take a Culture and return NewsList. NewsRead takes a
		/// NewsId and returns Void.
		/// </summary>
		public IUnityTask<NewsList> GetActiveNews(Culture request)
		{
			var output = new UnityTask<NewsList>(_dispatcher);
			Send("GetActiveNews", request, typeof(NewsList), output);
			return output;
		}
		public IUnityTask<NewsList> GetArchivedNews(Culture request)
		{
			var output = new UnityTask<NewsList>(_dispatcher);
			Send("GetArchivedNews", request, typeof(NewsList), output);
			return output;
		}
		public IUnityTask<Void> NewsRead(NewsId request)
		{
			var output = new UnityTask<Void>(_dispatcher);
			Send("NewsRead", request, typeof(Void), output);
			return output;
		}
		/// <summary>
		/// SetTutorialProgress takes TutorialProgress, and SetTutorialProgressEx takes
		/// TutorialProgressPair. These are separate operations, not overloads.
		/// </summary>
		public IUnityTask<BoolAck> SetTutorialProgress(TutorialProgress request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("SetTutorialProgress", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> SetTutorialProgressEx(TutorialProgressPair request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("SetTutorialProgressEx", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// CreateTutorialReport, SetTutorialNameAndAvatar and MoveToRandomKingdomAfterTutorial each
		/// return BoolAck. The last one takes Void.
		/// </summary>
		public IUnityTask<BoolAck> CreateTutorialReport(TutorialReportRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CreateTutorialReport", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> SetTutorialNameAndAvatar(TutorialNameAndAvatar request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("SetTutorialNameAndAvatar", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> MoveToRandomKingdomAfterTutorial(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("MoveToRandomKingdomAfterTutorial", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetMyLadderLeague and GetAllianceLadderContributors take a LadderId.
		/// GetLadderParticipants takes LadderParticipantsRangeRequest.
		/// </summary>
		public IUnityTask<MyLadderLeagueInfo> GetMyLadderLeague(LadderId request)
		{
			var output = new UnityTask<MyLadderLeagueInfo>(_dispatcher);
			Send("GetMyLadderLeague", request, typeof(MyLadderLeagueInfo), output);
			return output;
		}
		public IUnityTask<LadderRankingInfo> GetLadderParticipants(LadderParticipantsRangeRequest request)
		{
			var output = new UnityTask<LadderRankingInfo>(_dispatcher);
			Send("GetLadderParticipants", request, typeof(LadderRankingInfo), output);
			return output;
		}
		public IUnityTask<AllianceLadderContributorsList> GetAllianceLadderContributors(LadderId request)
		{
			var output = new UnityTask<AllianceLadderContributorsList>(_dispatcher);
			Send("GetAllianceLadderContributors", request, typeof(AllianceLadderContributorsList), output);
			return output;
		}
		/// <summary>
		/// GetCalendar takes Void and returns CalendarState.
		/// </summary>
		public IUnityTask<CalendarState> GetCalendar(Void request)
		{
			var output = new UnityTask<CalendarState>(_dispatcher);
			Send("GetCalendar", request, typeof(CalendarState), output);
			return output;
		}
		/// <summary>
		/// GetMarkers takes Void, SetMarker takes KingdomMarkerRequest, and DeleteMarker takes only
		/// a KingdomLocation.
		/// </summary>
		public IUnityTask<KingdomMarkersList> GetMarkers(Void request)
		{
			var output = new UnityTask<KingdomMarkersList>(_dispatcher);
			Send("GetMarkers", request, typeof(KingdomMarkersList), output);
			return output;
		}
		public IUnityTask<BoolAck> SetMarker(KingdomMarkerRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("SetMarker", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> DeleteMarker(KingdomLocation request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DeleteMarker", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetAllAHConvoys takes Void and returns AllianceHallConvoys. StartAHConvoy takes
		/// StartAHTradeConvoyRequest, not the StartTradeConvoyRequest used by StartTradeConvoy.
		/// </summary>
		public IUnityTask<AllianceHallConvoys> GetAllAHConvoys(Void request)
		{
			var output = new UnityTask<AllianceHallConvoys>(_dispatcher);
			Send("GetAllAHConvoys", request, typeof(AllianceHallConvoys), output);
			return output;
		}
		public IUnityTask<BoolAck> StartAHConvoy(StartAHTradeConvoyRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("StartAHConvoy", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ChangeTax takes ChangeAHTaxRequest, and GetAllAllianceHalls takes Void.
		/// </summary>
		public IUnityTask<BoolAck> ChangeTax(ChangeAHTaxRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ChangeTax", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<AllAllianceHalls> GetAllAllianceHalls(Void request)
		{
			var output = new UnityTask<AllAllianceHalls>(_dispatcher);
			Send("GetAllAllianceHalls", request, typeof(AllAllianceHalls), output);
			return output;
		}
		public IUnityTask<BoolAck> AssignRoleAndRank(SetRankAndRoleRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("AssignRoleAndRank", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetAHResourceStorage returns LootBag, the class also sent as the request of
		/// Cheat_AddToInventory.
		/// </summary>
		public IUnityTask<LootBag> GetAHResourceStorage(GetAHResourceStorageRequest request)
		{
			var output = new UnityTask<LootBag>(_dispatcher);
			Send("GetAHResourceStorage", request, typeof(LootBag), output);
			return output;
		}
		public IUnityTask<AllAHReinforcementsList> GetAHReinforcements(GetAHReinforcementsRequest request)
		{
			var output = new UnityTask<AllAHReinforcementsList>(_dispatcher);
			Send("GetAHReinforcements", request, typeof(AllAHReinforcementsList), output);
			return output;
		}
		/// <summary>
		/// GetUserDailyEarnedHelpLoyaltyPoints takes a UserId and returns DailyHelpLoyaltyPoints.
		/// </summary>
		public IUnityTask<DailyHelpLoyaltyPoints> GetUserDailyEarnedHelpLoyaltyPoints(UserId request)
		{
			var output = new UnityTask<DailyHelpLoyaltyPoints>(_dispatcher);
			Send("GetUserDailyEarnedHelpLoyaltyPoints", request, typeof(DailyHelpLoyaltyPoints), output);
			return output;
		}
		/// <summary>
		/// GetCampaignState takes Void. GetNpcLocationForQuest and DoCampaignAction share
		/// CampaignActOrQuestRequest.
		/// </summary>
		public IUnityTask<CampaignState> GetCampaignState(Void request)
		{
			var output = new UnityTask<CampaignState>(_dispatcher);
			Send("GetCampaignState", request, typeof(CampaignState), output);
			return output;
		}
		public IUnityTask<CampaignNpcLocationResponse> GetNpcLocationForQuest(CampaignActOrQuestRequest request)
		{
			var output = new UnityTask<CampaignNpcLocationResponse>(_dispatcher);
			Send("GetNpcLocationForQuest", request, typeof(CampaignNpcLocationResponse), output);
			return output;
		}
		public IUnityTask<BoolAck> DoCampaignAction(CampaignActOrQuestRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DoCampaignAction", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// DoCampaignActionWithArmy takes CampaignActOrQuestWithArmyRequest, a different class from
		/// the one DoCampaignAction sends.
		/// </summary>
		public IUnityTask<BoolAck> DoCampaignActionWithArmy(CampaignActOrQuestWithArmyRequest request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("DoCampaignActionWithArmy", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// ClaimCampaignQuest takes a CampaignQuestId, and ClaimCampaignAct takes a CampaignActId.
		/// </summary>
		public IUnityTask<BoolAck> ClaimCampaignQuest(CampaignQuestId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ClaimCampaignQuest", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ClaimCampaignAct(CampaignActId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ClaimCampaignAct", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetTileDescriptor takes TileInfo and returns TileDescriptor.
		/// </summary>
		public IUnityTask<TileDescriptor> GetTileDescriptor(TileInfo request)
		{
			var output = new UnityTask<TileDescriptor>(_dispatcher);
			Send("GetTileDescriptor", request, typeof(TileDescriptor), output);
			return output;
		}
		/// <summary>
		/// ResolveSatelliteCheck sends SatelliteCheckResponse as its request. The class named
		/// Response travels outward here.
		/// </summary>
		public IUnityTask<BoolAck> ResolveSatelliteCheck(SatelliteCheckResponse request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ResolveSatelliteCheck", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// SatelliteId is the request for RemoveSatellite, ClaimSatelliteGold and GetSatelliteById.
		/// GetAllSatellites and GetLostSatellites take Void.
		/// </summary>
		public IUnityTask<RpcSatelliteList> GetAllSatellites(Void request)
		{
			var output = new UnityTask<RpcSatelliteList>(_dispatcher);
			Send("GetAllSatellites", request, typeof(RpcSatelliteList), output);
			return output;
		}
		public IUnityTask<BoolAck> RemoveSatellite(SatelliteId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("RemoveSatellite", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<LostSatellitesList> GetLostSatellites(Void request)
		{
			var output = new UnityTask<LostSatellitesList>(_dispatcher);
			Send("GetLostSatellites", request, typeof(LostSatellitesList), output);
			return output;
		}
		public IUnityTask<BoolAck> ClaimSatelliteGold(SatelliteId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ClaimSatelliteGold", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<RpcSatelliteData> GetSatelliteById(SatelliteId request)
		{
			var output = new UnityTask<RpcSatelliteData>(_dispatcher);
			Send("GetSatelliteById", request, typeof(RpcSatelliteData), output);
			return output;
		}
		/// <summary>
		/// Each CvC call takes its own request class and returns its own response class, and none
		/// of them returns BoolAck.
		/// </summary>
		public IUnityTask<CvCFullAlliancePoints> CvCGetMyAllianceMembersPoints(GetMyAllianceCvCMemberPointsRequest request)
		{
			var output = new UnityTask<CvCFullAlliancePoints>(_dispatcher);
			Send("CvCGetMyAllianceMembersPoints", request, typeof(CvCFullAlliancePoints), output);
			return output;
		}
		public IUnityTask<CvCTournamentGrid> CvCGetTournamentGrid(CvCStageFullInfo request)
		{
			var output = new UnityTask<CvCTournamentGrid>(_dispatcher);
			Send("CvCGetTournamentGrid", request, typeof(CvCTournamentGrid), output);
			return output;
		}
		public IUnityTask<RivalsInfoAndTasksResponse> CvCGetRivalsInfoForAlliance(CvCAllianceAndStageInfo request)
		{
			var output = new UnityTask<RivalsInfoAndTasksResponse>(_dispatcher);
			Send("CvCGetRivalsInfoForAlliance", request, typeof(RivalsInfoAndTasksResponse), output);
			return output;
		}
		/// <summary>
		/// CvCClaimStarterPack takes Void and returns BoolAck.
		/// </summary>
		public IUnityTask<BoolAck> CvCClaimStarterPack(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("CvCClaimStarterPack", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// TeleportToRivalAllianceKingdom takes a CvCTournamentId. ReturnToHomeKingdom takes Void,
		/// so the return call names no kingdom.
		/// </summary>
		public IUnityTask<BoolAck> TeleportToRivalAllianceKingdom(CvCTournamentId request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("TeleportToRivalAllianceKingdom", request, typeof(BoolAck), output);
			return output;
		}
		public IUnityTask<BoolAck> ReturnToHomeKingdom(Void request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("ReturnToHomeKingdom", request, typeof(BoolAck), output);
			return output;
		}
		/// <summary>
		/// GetUserReferralProgramInfo takes Void. UseReferralCode below takes a ReferralCode and
		/// returns BoolAck.
		/// </summary>
		public IUnityTask<UserReferralProgramInfo> GetUserReferralProgramInfo(Void request)
		{
			var output = new UnityTask<UserReferralProgramInfo>(_dispatcher);
			Send("GetUserReferralProgramInfo", request, typeof(UserReferralProgramInfo), output);
			return output;
		}
		public IUnityTask<BoolAck> UseReferralCode(ReferralCode request)
		{
			var output = new UnityTask<BoolAck>(_dispatcher);
			Send("UseReferralCode", request, typeof(BoolAck), output);
			return output;
		}
	}
}
