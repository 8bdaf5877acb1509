// Stands in for I2 Localization's bundled JSON reader (I2.Loc.SimpleJSON).
using System.Text.Json.Nodes;

namespace I2.Loc.SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonNode.Parse(aJSON));
        }
    }
}
