// Stands in for I2 Localization's bundled JSON reader (I2.Loc.SimpleJSON): one value of a parsed text;
// ToString gives the value as JSON text (a string keeps its quotes).
using System.Text.Json.Nodes;

namespace I2.Loc.SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonNode _node;

        internal JSONNode(JsonNode node)
        {
            _node = node;
        }

        public JSONNode this[string aKey]
        {
            get { return new JSONNode(_node?[aKey]); }
        }

        public override string ToString()
        {
            return _node == null ? string.Empty : _node.ToJsonString();
        }
    }
}
