// Stand-in for the game server: one call as it reached the server, for its log.
namespace GameServer
{
    public class ServerCall
    {
        public ServerCall(int callId, string methodName, object request)
        {
            CallId = callId;
            MethodName = methodName;
            Request = request;
        }

        public int CallId { get; }
        public string MethodName { get; }
        public object Request { get; }

        public override string ToString()
        {
            return MethodName + " " + DataFiles.Describe(Request);
        }
    }
}
