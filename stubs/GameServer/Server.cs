// Stand-in for the game server. It answers each call by its name in IActionService: the start-path calls and the
// suggested quests from the two data files, a kingdom chat channel and a private-mail thread from their call files,
// another player from players.json, a chat post or private mail passed on as a notification, purchase validation always
// unpaid, the alliances whose name or tag holds the search word, the reports less those deleted in this run, the social
// accounts less the links removed and the invitations less those accepted or declined in this run, the asked report,
// joint attack or alliance from their lists' files (the user's alliance under the name it was renamed to, its members
// less those expelled in this run, its wall less the messages deleted in this run, and statistics for it alone), a
// creation, join or accepted invitation and a successful quit or disband told to the user as their new rank, the
// submissions of the asked kind, the map objects a watchtower search asks for, every other call from
// data/calls/NAME.json when that file exists, else with an empty response of its type. It logs every call with its
// request's fields and can push notifications by the names INotifyServiceListener knows.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using ProtoBuf;

namespace GameServer
{
    public class Server
    {
        public const string Host = "127.0.0.1";

        private readonly object _lock = new object();
        private readonly List<Connection> _connections = new List<Connection>();
        private readonly List<ServerCall> _calls = new List<ServerCall>();
        private readonly Dictionary<string, Func<object, object>> _handlers;
        private readonly GameDataFile _gameData;
        private readonly UserFile _user;
        private readonly KingdomFile _kingdom;
        private readonly byte[] _gdBytes;
        private readonly string _dataFolder;
        private readonly HashSet<ulong> _deletedReports = new HashSet<ulong>();
        private readonly HashSet<long> _expelledMembers = new HashSet<long>();
        private readonly HashSet<long> _deletedWallMessages = new HashSet<long>();
        private readonly HashSet<int> _removedSocialLinks = new HashSet<int>();
        private readonly HashSet<long> _answeredInvitations = new HashSet<long>();
        private AllianceName _allianceName;
        private AllianceInfo _createdAlliance;
        private TcpListener _listener;

        /// <summary>
        /// dataFolder holds user.json and what differs from the data folder beside the program
        /// (gamedata.json, calls/, players.json), which is read for what it lacks; by default that folder itself.
        /// </summary>
        public Server(string dataFolder = null)
        {
            dataFolder = dataFolder ?? DefaultFolder;
            _dataFolder = dataFolder;
            _gameData = DataFiles.Load<GameDataFile>(DataFile("gamedata.json"));
            _user = DataFiles.Load<UserFile>(Path.Combine(dataFolder, "user.json"));
            _gameData.ServerVersion = _gameData.ServerVersion ?? new ServerVersion();
            _gameData.ServerVersion.GDVersion = _gameData.Header.GDVersion;
            _gameData.ServerVersion.ApiVersion = _gameData.Header.ApiVersion;
            _gdBytes = PackGameData(_gameData.Header, _gameData.Bundle);
            _kingdom = (KingdomFile)DataOrEmpty("kingdom.json", typeof(KingdomFile));
            Log = Console.WriteLine;

            _handlers = new Dictionary<string, Func<object, object>>
            {
                { "Register", request => Register() },
                { "Login", request => Login((LoginRequest)request) },
                { "ApproveLicenseAgreement", request => ApproveLicenseAgreement((ApproveLicenseAgreementRequest)request) },
                { "GetCurrentGD", request => new GDBytes { Bytes = _gdBytes } },
                { "GetFullState", request => GetFullState() },
                { "GetAllSuggestedQuests", request => GetAllSuggestedQuests() },
                { "ValidateCapturedProduct", request => new BoolAck(false) },
                { "GetKingdomChat2", request => GetKingdomChat((KingdomChatRequest)request) },
                { "PostKingdomChatMessage", request => PostChat("KingdomChatMessageReceived", (ChatMessageRequest)request) },
                { "PostAllianceChatMessage", request => PostChat("AllianceChatMessageReceived", (ChatMessageRequest)request) },
                { "GetPrivateMailList", request => GetPrivateMailList((UserId)request) },
                { "PostPrivateMail", request => PostPrivateMail((PrivateMailRequest)request) },
                { "GetUserInfoEx", request => OtherPlayer((UserId)request) },
                { "GetUserInfo", request => OtherPlayer((UserId)request).UserInfo },
                { "ApplyItem", request => ApplyItem((InventoryItemId)request) },
                { "GetKingdomObjects", request => _kingdom.Objects((KingdomArea)request, MyUserId) },
                { "GetSingleObject", request => _kingdom.Single((KingdomLocation)request, MyUserId) },
                { "GetKingdomCellInfo", request => _kingdom.Info((KingdomLocation)request) },
                { "GetAlliancesListExtended", request => SearchAlliances((GetAlliancesRequest)request) },
                { "GetWatchTowerObjects", request => _kingdom.WatchTower((WatchTowerRequest)request, _user.State.UserInfo.UserLocation, MyUserId) },
                { "GetReports", request => Reports("GetReports") },
                { "GetReport", request => Report(((ReportId)request).Id) },
                { "GetSystemReports", request => Reports("GetSystemReports") },
                { "DeleteReport", request => KeptOut((BoolAck)CallAnswer("DeleteReport", typeof(BoolAck)), _deletedReports, ((ReportId)request).Id) },
                { "DeleteReports", request => KeptOut((BoolAck)CallAnswer("DeleteReports", typeof(BoolAck)), _deletedReports, ((ReportIds)request).Ids) },
                { "ChangeAllianceName", request => ChangeAllianceName((AllianceName)request) },
                { "GetAllianceInfo", request => AllianceInfo((AllianceId)request) },
                { "GetAllianceMembers", request => Members((AllianceId)request) },
                { "ExpelMember", request => KeptOut((BoolAck)CallAnswer("ExpelMember", typeof(BoolAck)), _expelledMembers, ((ExpelMemberRequest)request).MemberId.Id) },
                { "CreateAlliance", request => CreateAlliance((CreateAllianceParams)request) },
                { "JoinAlliance", request => JoinAlliance("JoinAlliance", (AllianceId)request) },
                { "AcceptIncomingAllianceInvitation", request => KeptOut(JoinAlliance("AcceptIncomingAllianceInvitation", (AllianceId)request), _answeredInvitations, ((AllianceId)request).Id) },
                { "DeclineIncomingAllianceInvitation", request => KeptOut((BoolAck)CallAnswer("DeclineIncomingAllianceInvitation", typeof(BoolAck)), _answeredInvitations, ((AllianceId)request).Id) },
                { "GetAllianceInvites", request => Invites() },
                { "QuitAlliance", request => LeaveAlliance("QuitAlliance") },
                { "DisbandAlliance", request => LeaveAlliance("DisbandAlliance") },
                { "GetAllianceStatistic", request => OfFileAlliance("GetAllianceStatistic", (AllianceId)request) },
                { "GetAllianceWallMessages", request => WallMessages((AllianceId)request) },
                { "DeleteAllianceWallMessage", request => DeleteWallMessages((AllianceWallMessageIds)request) },
                { "GetAllianceSubmissionRequests", request => Submissions(((GetAllianceSubmissionsRequest)request).SubmissionType) },
                { "GetJointAttackInfo", request => JointAttack((MarchId)request) },
                { "GetLinkedSocialAccounts", request => LinkedSocialAccounts() },
                { "RemoveSocialAccount", request => KeptOut((BoolAck)CallAnswer("RemoveSocialAccount", typeof(BoolAck)), _removedSocialLinks, ((RemoveSocialAccountRequest)request).SocialLinkKind) },
            };
        }

        private static readonly string DefaultFolder = Path.Combine(AppContext.BaseDirectory, "data");

        /// <summary>A data file from the server's data folder, else from the default one.</summary>
        private string DataFile(string name)
        {
            var own = Path.Combine(_dataFolder, name);
            return File.Exists(own) ? own : Path.Combine(DefaultFolder, name);
        }

        /// <summary>Where each log line goes; the console by default.</summary>
        public Action<string> Log { get; set; }

        public int Port { get; private set; }

        public UserFile User
        {
            get { return _user; }
        }

        /// <summary>Every call received so far, in order.</summary>
        public List<ServerCall> Calls
        {
            get
            {
                lock (_lock)
                {
                    return new List<ServerCall>(_calls);
                }
            }
        }

        /// <summary>Listens on 127.0.0.1; port 0 takes a free one (see Port).</summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Parse(Host), port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Log(string.Format("GameServer listening on {0}:{1}", Host, Port));
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer.Accept" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_lock)
            {
                foreach (var connection in _connections)
                {
                    connection.Close();
                }
                _connections.Clear();
            }
        }

        /// <summary>
        /// Sends the notification to every connected client. The name must be one the client's
        /// notification processor knows, with its message type.
        /// </summary>
        public void Notify(string name, object message)
        {
            List<Connection> connections;
            lock (_lock)
            {
                connections = new List<Connection>(_connections);
            }
            Log(string.Format("notify {0} {1}", name, DataFiles.Describe(message)));
            foreach (var connection in connections)
            {
                connection.Send(RpcMessageType.Notification, name, 0, message);
            }
        }

        /// <summary>The message type of a notification name, or null for a name it doesn't know.</summary>
        public static Type NotificationType(string name)
        {
            var subscribe = typeof(INotifyServiceListener).GetMethod("Subscribe" + name);
            return subscribe == null ? null : subscribe.GetParameters()[1].ParameterType.GetGenericArguments()[0];
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var connection = new Connection(client);
                lock (_lock)
                {
                    _connections.Add(connection);
                }
                new Thread(() => Serve(connection)) { IsBackground = true, Name = "GameServer.Connection" }.Start();
            }
        }

        private void Serve(Connection connection)
        {
            try
            {
                RpcFrame frame;
                while ((frame = connection.Read()) != null)
                {
                    Answer(connection, frame);
                }
            }
            catch (Exception ex)
            {
                Log("connection ended: " + ex.Message);
            }
            finally
            {
                lock (_lock)
                {
                    _connections.Remove(connection);
                }
                connection.Close();
            }
        }

        private void Answer(Connection connection, RpcFrame frame)
        {
            var method = typeof(IActionService).GetMethod(frame.MethodName ?? string.Empty);
            if (method == null)
            {
                Log(string.Format("call {0} {1}: no such method, no answer", frame.CallId, frame.MethodName));
                return;
            }
            var request = OurSerializer.Deserialize(method.GetParameters()[0].ParameterType, new MemoryStream(frame.Data ?? new byte[0]));
            var call = new ServerCall(frame.CallId, frame.MethodName, request);
            lock (_lock)
            {
                _calls.Add(call);
            }
            Log(string.Format("call {0} {1}", frame.CallId, call));

            object response;
            Func<object, object> handler;
            lock (_lock)
            {
                response = _handlers.TryGetValue(frame.MethodName, out handler)
                    ? handler(request)
                    : CallAnswer(frame.MethodName, method.ReturnType);
            }
            connection.Send(RpcMessageType.Response, frame.MethodName, frame.CallId, response);
        }

        /// <summary>
        /// A screen's call: its response from calls/NAME.json in the data folder when that file
        /// exists, else an empty response of its type.
        /// </summary>
        private object CallAnswer(string name, Type responseType)
        {
            return DataOrEmpty(Path.Combine("calls", name + ".json"), responseType);
        }

        /// <summary>A data file mapped onto the type, or an empty one of the type when no folder holds it.</summary>
        private object DataOrEmpty(string name, Type type)
        {
            var file = DataFile(name);
            return File.Exists(file) ? DataFiles.Load(file, type) : Activator.CreateInstance(type);
        }

        /// <summary>
        /// The kingdom chat's messages from calls/GetKingdomChat2.json in the asked channel: those
        /// without a language for the kingdom, those in the asked language for that language's
        /// channel; older than the asked time when one is given.
        /// </summary>
        private ChatMessageList GetKingdomChat(KingdomChatRequest request)
        {
            var all = (ChatMessageList)CallAnswer("GetKingdomChat2", typeof(ChatMessageList));
            return new ChatMessageList
            {
                Messages = all.Messages.Where(message => (message.Language ?? "") == (request.Language ?? "")
                    && (request.BeforeTicks == 0 || message.TimeUtcTicks < request.BeforeTicks)).ToList(),
            };
        }

        /// <summary>
        /// A chat post: the channel's players, the poster among them, get it as a notification.
        /// </summary>
        private BoolAck PostChat(string notification, ChatMessageRequest request)
        {
            var me = _user.State.UserInfo;
            Notify(notification, new ChatMessageEntry
            {
                UserId = me.UserId, UserName = me.UserName, Text = request.Text, Language = request.Language,
                TimeUtcTicks = DateTime.UtcNow.Ticks, CurrentKingdomId = me.CurrentKingdomId,
            });
            return BoolAck.True;
        }

        /// <summary>
        /// The thread with the asked user, from the mailbox GetPrivateMailbox answers; an empty one
        /// when there is none.
        /// </summary>
        private PrivateMailList GetPrivateMailList(UserId userId)
        {
            var mailbox = (PrivateMailbox)CallAnswer("GetPrivateMailbox", typeof(PrivateMailbox));
            return mailbox.MailLists.FirstOrDefault(list => list.SecondUserId.Id == userId.Id)
                ?? new PrivateMailList { SecondUserId = userId };
        }

        /// <summary>
        /// A private mail: sender and addressee get it as a notification.
        /// </summary>
        private BoolAck PostPrivateMail(PrivateMailRequest request)
        {
            var me = _user.State.UserInfo;
            Notify("PrivateMailReceived", new PrivateMailNotification
            {
                FromUserId = me.UserId, FromUserName = me.UserName, ToUserId = request.ToUserId, Text = request.Text,
                TimeUtcTicks = DateTime.UtcNow.Ticks,
            });
            return BoolAck.True;
        }

        /// <summary>
        /// Another player by id, from players.json in the data folder (the other players the data
        /// names); a player with that id and nothing more when it is not there.
        /// </summary>
        private UserStats OtherPlayer(UserId userId)
        {
            var players = (List<UserStats>)DataOrEmpty("players.json", typeof(List<UserStats>));
            return players.FirstOrDefault(player => player.UserInfo.UserId.Id == userId.Id)
                ?? new UserStats { UserInfo = new UserInfoCropped { UserId = userId } };
        }

        /// <summary>The alliances of the call's file whose name or tag holds the search word, whatever its case.</summary>
        private AllianceList SearchAlliances(GetAlliancesRequest request)
        {
            var all = (AllianceList)CallAnswer("GetAlliancesListExtended", typeof(AllianceList));
            var found = all.List.Where(alliance => alliance.AllianceName.Contains(request.SearchKeyWord, StringComparison.OrdinalIgnoreCase)
                || alliance.AllianceTag.Contains(request.SearchKeyWord, StringComparison.OrdinalIgnoreCase)).ToList();
            return new AllianceList { List = found, TotalFound = found.Count };
        }

        /// <summary>A report list of its call's file, without the reports deleted in this run.</summary>
        private ReportContainer Reports(string name)
        {
            var reports = (ReportContainer)CallAnswer(name, typeof(ReportContainer));
            reports.Reports.RemoveAll(report => _deletedReports.Contains(report.ReportId));
            return reports;
        }

        /// <summary>The asked report from the report lists' files, unless deleted in this run; an empty one when there is none.</summary>
        private ReportWrapperWithId Report(ulong id)
        {
            return Reports("GetReports").Reports.Concat(Reports("GetSystemReports").Reports)
                .FirstOrDefault(report => report.ReportId == id) ?? new ReportWrapperWithId();
        }

        /// <summary>
        /// A call's answer (from its file); when it succeeds, the keys it names (reports deleted, a member expelled, an
        /// invitation answered, a social link removed) are kept out of their lists from then on.
        /// </summary>
        private static BoolAck KeptOut<T>(BoolAck answer, HashSet<T> removed, params T[] keys)
        {
            if (answer.Result)
            {
                removed.UnionWith(keys);
            }
            return answer;
        }

        /// <summary>The call's answer from its file; when it succeeds, the alliance goes by the new name and tag.</summary>
        private BoolAck ChangeAllianceName(AllianceName name)
        {
            var answer = (BoolAck)CallAnswer("ChangeAllianceName", typeof(BoolAck));
            if (answer.Result)
            {
                _allianceName = name;
            }
            return answer;
        }

        /// <summary>
        /// The asked alliance: the one of its call's file (the user's, whose members, wall and statistics the call
        /// files hold) under the name it was last renamed to, else the one of that id in the alliance list's file,
        /// else an alliance with that id alone.
        /// </summary>
        private AllianceInfo AllianceInfo(AllianceId id)
        {
            var alliance = (AllianceInfo)CallAnswer("GetAllianceInfo", typeof(AllianceInfo));
            if (_createdAlliance != null && id.Equals(_createdAlliance.AllianceId))
            {
                return _createdAlliance;
            }
            if (!id.Equals(alliance.AllianceId))
            {
                var list = (AllianceList)CallAnswer("GetAlliancesListExtended", typeof(AllianceList));
                return list.List.FirstOrDefault(other => id.Equals(other.AllianceId)) ?? new AllianceInfo { AllianceId = id };
            }
            if (_allianceName != null)
            {
                alliance.AllianceName = _allianceName.Name;
                alliance.AllianceTag = _allianceName.Tag;
            }
            return alliance;
        }

        /// <summary>The call's answer from its file for the alliance of GetAllianceInfo's file; an empty one for any other.</summary>
        private object OfFileAlliance(string name, AllianceId id)
        {
            var type = typeof(IActionService).GetMethod(name).ReturnType;
            var alliance = (AllianceInfo)CallAnswer("GetAllianceInfo", typeof(AllianceInfo));
            return id.Equals(alliance.AllianceId) ? CallAnswer(name, type) : Activator.CreateInstance(type);
        }

        /// <summary>The alliance's wall as OfFileAlliance answers it, without the messages deleted in this run.</summary>
        private AllianceWallMessagesList WallMessages(AllianceId id)
        {
            var wall = (AllianceWallMessagesList)OfFileAlliance("GetAllianceWallMessages", id);
            wall.Descriptors.RemoveAll(message => _deletedWallMessages.Contains(message.AllianceMessageId.Id));
            return wall;
        }

        /// <summary>The messages are kept off the wall from then on.</summary>
        private BelneVo.Flibustiers.Common.Api.Void DeleteWallMessages(AllianceWallMessageIds request)
        {
            _deletedWallMessages.UnionWith(request.MessageIds);
            return BelneVo.Flibustiers.Common.Api.Void.Instance;
        }

        /// <summary>The alliance's members as OfFileAlliance answers them, without those expelled in this run.</summary>
        private AllianceMembersList Members(AllianceId id)
        {
            var members = (AllianceMembersList)OfFileAlliance("GetAllianceMembers", id);
            members.Members.RemoveAll(member => _expelledMembers.Contains(member.UserId.Id));
            members.MembersOnline.RemoveAll(member => _expelledMembers.Contains(member.MembersInfo.UserId.Id));
            return members;
        }

        /// <summary>
        /// A creation, answered from its call's file; when it succeeds, the answer and GetAllianceInfo give the
        /// alliance the request named (id 100), and the user is its chief from then on.
        /// </summary>
        private CreateAllianceResponse CreateAlliance(CreateAllianceParams request)
        {
            var answer = (CreateAllianceResponse)CallAnswer("CreateAlliance", typeof(CreateAllianceResponse));
            if (answer.Response.Result && _user.State.UserInfo.AllianceInfo == null)
            {
                answer.AllianceInfo = _createdAlliance = new AllianceInfo { AllianceId = new AllianceId { Id = 100 },
                    AllianceName = request.AllianceName, AllianceTag = request.AllianceTag, AllianceBanner = request.AllianceBanner,
                    Language = request.Language, AllianceDescription = request.AllianceDescription, AllianceChiefId = _user.State.UserInfo.UserId, MembersCount = 1 };
                Join(_createdAlliance, AllianceMemberRank.ChiefRank, AllianceMemberRole.ChiefRole);
            }
            return answer;
        }

        /// <summary>
        /// A join or an accepted invitation, answered from its call's file; when it succeeds, the user is a member of
        /// the lowest rank of that alliance from then on.
        /// </summary>
        private BoolAck JoinAlliance(string name, AllianceId id)
        {
            var answer = (BoolAck)CallAnswer(name, typeof(BoolAck));
            if (answer.Result && _user.State.UserInfo.AllianceInfo == null)
            {
                Join(AllianceInfo(id), AllianceMemberRank.BUCCANEER);
            }
            return answer;
        }

        /// <summary>The user joins the alliance with that rank and roles and is told so by the AllianceRankChanged notification.</summary>
        private void Join(AllianceInfo alliance, AllianceMemberRank rank, params AllianceMemberRole[] roles)
        {
            var me = _user.State.UserInfo;
            me.AllianceInfo = alliance.GetCroppedInfo();
            me.Rank = rank;
            me.AllianceMemberRoles = roles.Select(role => (int)role).ToArray();
            Notify("AllianceRankChanged", new AllianceMemberStatusNotification(alliance.AllianceId, rank, roles));
        }

        /// <summary>
        /// A quit or disband, answered from its call's file; when it succeeds, the user is in no alliance from then on
        /// and is told so by the AllianceRankChanged notification.
        /// </summary>
        private BoolAck LeaveAlliance(string name)
        {
            var answer = (BoolAck)CallAnswer(name, typeof(BoolAck));
            var me = _user.State.UserInfo;
            if (answer.Result && me.AllianceInfo != null)
            {
                var left = me.AllianceInfo.AllianceId;
                me.AllianceInfo = null;
                me.Rank = AllianceMemberRank.NoAllianceRank;
                me.AllianceMemberRoles = new int[0];
                Notify("AllianceRankChanged", new AllianceMemberStatusNotification(left, AllianceMemberRank.NoAllianceRank));
            }
            return answer;
        }

        /// <summary>The invitations of the call's file, without the incoming ones accepted or declined in this run.</summary>
        private AllianceInvitesList Invites()
        {
            var invites = (AllianceInvitesList)CallAnswer("GetAllianceInvites", typeof(AllianceInvitesList));
            invites.IncomingRequests.RemoveAll(invite => _answeredInvitations.Contains(invite.AllianceId.Id));
            return invites;
        }

        /// <summary>The call file's requests when they are of the asked kind (incoming or sent); none of the other kind.</summary>
        private AllianceSubmissionRequestList Submissions(SubmissionType type)
        {
            var requests = (AllianceSubmissionRequestList)CallAnswer("GetAllianceSubmissionRequests", typeof(AllianceSubmissionRequestList));
            return requests.SubmissionType == type ? requests : new AllianceSubmissionRequestList { SubmissionType = type };
        }

        /// <summary>The asked joint attack from GetAllJointAttacks' file; an empty one when there is none.</summary>
        private JointAttackInfo JointAttack(MarchId id)
        {
            var attacks = (JointAttacksList)CallAnswer("GetAllJointAttacks", typeof(JointAttacksList));
            return attacks.Infos.FirstOrDefault(attack => id.Equals(attack.JointAttackId)) ?? new JointAttackInfo();
        }

        /// <summary>The social accounts of the call's file, without the links removed in this run.</summary>
        private LinkedSocialAccounts LinkedSocialAccounts()
        {
            var accounts = (LinkedSocialAccounts)CallAnswer("GetLinkedSocialAccounts", typeof(LinkedSocialAccounts));
            accounts.SocialAccsList.RemoveAll(account => _removedSocialLinks.Contains(account.SocialLinkKindId));
            return accounts;
        }

        /// <summary>An item is applied only when the user holds one.</summary>
        private BoolAck ApplyItem(InventoryItemId item)
        {
            return _user.State.Inventory.Items.Exists(held => held.Itemid == item.Id && held.Count > 0)
                ? BoolAck.True : new BoolAck(false, ErrorMessageId.ItemNotFound);
        }

        private long MyUserId
        {
            get { return _user.State.UserInfo.UserId.Id; }
        }

        private RegistrationResponse Register()
        {
            return new RegistrationResponse
            {
                Token = new TokenData { Host = Host, Port = Port.ToString(), Token = _user.Token },
                RegistrationResult = BoolAck.True,
            };
        }

        private LoginResponse Login(LoginRequest request)
        {
            var known = request.Token == _user.Token;
            return new LoginResponse
            {
                LoginResult = known ? BoolAck.True : BoolAck.False(ErrorMessageId.InvalidLoginToken),
                LicenseAgreementVersion = _user.LicenseAgreement,
                ServerVersion = _gameData.ServerVersion,
                MyUserId = known ? _user.State.UserInfo.UserId : null,
            };
        }

        private BoolAck ApproveLicenseAgreement(ApproveLicenseAgreementRequest request)
        {
            _user.LicenseAgreement.LastApprovedByUser = request.Version;
            return BoolAck.True;
        }

        private UserFullState GetFullState()
        {
            _user.State.ServerTime = DateTime.UtcNow.Ticks;
            return _user.State;
        }

        /// <summary>
        /// Every quest of the game data is suggested and none completed; the user's current quest
        /// is the recommended one (a field the message requires).
        /// </summary>
        private AllSuggestedQuests GetAllSuggestedQuests()
        {
            var quests = new AllSuggestedQuests
            {
                Recommended = SuggestedQuestId.GenerateId(_user.State.CurrentSuggestedQuest.Id),
            };
            foreach (var quest in _gameData.Bundle.QuestsDescriptors)
                quests.SuggestedQuestIds.Add(SuggestedQuestId.GenerateId(quest.Id));
            foreach (var quest in _user.CompletedQuests)
                quests.CompletedQuestIds.Add(SuggestedQuestId.GenerateId(quest));
            return quests;
        }

        /// <summary>
        /// The game data as the client reads it: gzip of the header and the bundle, each with a
        /// Fixed32 length prefix.
        /// </summary>
        private static byte[] PackGameData(GDBundleHeader header, GDBundle bundle)
        {
            using (var result = new MemoryStream())
            {
                using (var gzip = new GZipStream(result, CompressionMode.Compress))
                {
                    OurSerializer.SerializeWithLengthPrefix(gzip, header, PrefixStyle.Fixed32);
                    OurSerializer.SerializeWithLengthPrefix(gzip, bundle, PrefixStyle.Fixed32);
                }
                return result.ToArray();
            }
        }
    }
}
