// Stand-in for the game server: reads its plain data files, JSON mapped onto the message classes.
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer
{
    public static class DataFiles
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new JsonStringEnumConverter() },
        };

        public static T Load<T>(string path)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), Options);
        }

        public static object Load(string path, System.Type type)
        {
            return JsonSerializer.Deserialize(File.ReadAllText(path), type, Options);
        }

        /// <summary>For the log: the message's fields as JSON, or its ToString when that fails.</summary>
        public static string Describe(object message)
        {
            if (message == null)
            {
                return "null";
            }
            try
            {
                return JsonSerializer.Serialize(message, message.GetType(), Options);
            }
            catch (System.Exception)
            {
                return message.ToString();
            }
        }
    }
}
