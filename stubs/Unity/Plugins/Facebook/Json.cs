// Stands in for the Facebook SDK's bundled JSON writer (Facebook.MiniJSON).
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }
}
