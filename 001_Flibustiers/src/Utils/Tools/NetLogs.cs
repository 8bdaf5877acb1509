using System.Collections.Generic;

namespace Utils.Tools
{
    /// <summary>
    /// Keeps the most recent network packets, one line each, dropping the oldest once the
    /// capacity is reached.
    /// </summary>
    public class NetLogs
    {
        private readonly int _capacity;
        private readonly Queue<string> _entries;

        public NetLogs(int capacity)
        {
            _capacity = capacity;
            _entries = new Queue<string>(capacity);
        }

        public void Push(int callId, string methodName, object data, PacketLogIO io)
        {
            if (_entries.Count >= _capacity)
            {
                _entries.Dequeue();
            }
            _entries.Enqueue(string.Format("{0} #{1} {2}: {3}", io, callId, methodName, data));
        }
    }
}
