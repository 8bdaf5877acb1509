/*
 * Builds one GELF JSON object by hand: the fixed version, then the string fields, the level and a
 * Unix timestamp. Strings are escaped character by character, and fields left null are left out of
 * the output.
 */
using System;
using System.Text;

namespace Flibustiers.Client.Assets.System.Gelf
{
    /// <summary>
    /// One Graylog (GELF 1.1) message: the sending host, the text, the syslog level and the
    /// facility, written as the JSON that Graylog reads.
    /// </summary>
    public class GelfMessage
    {
        public string Host;
        public string ShortMessage;
        public string FullMessage;
        public int Level;
        public string Facility;
        /// <summary>
        /// Defaults to the moment the message object is created, in UTC.
        /// </summary>
        public DateTime Timestamp = DateTime.UtcNow;

        public string ToJson()
        {
            var json = new StringBuilder("{\"version\":\"1.1\"");
            Append(json, "host", Host);
            Append(json, "short_message", ShortMessage);
            Append(json, "full_message", FullMessage);
            // The leading underscore marks facility as an additional field, as GELF requires for
            // any field outside its standard set.
            Append(json, "_facility", Facility);
            json.Append(",\"level\":").Append(Level);
            // Seconds since the Unix epoch with three decimals, written with the invariant culture
            // so the separator is always a dot; e.g. 1500 ms after the epoch gives 1.500.
            json.Append(",\"timestamp\":").Append(((Timestamp - new DateTime(1970, 1, 1)).TotalMilliseconds / 1000.0).ToString("0.000", global::System.Globalization.CultureInfo.InvariantCulture));
            return json.Append('}').ToString();
        }

        private static void Append(StringBuilder json, string name, string value)
        {
            // A null field is omitted, not written as null or as an empty string.
            if (value == null)
            {
                return;
            }
            json.Append(",\"").Append(name).Append("\":\"");
            foreach (var c in value)
            {
                switch (c)
                {
                    case '"': json.Append("\\\""); break;
                    case '\\': json.Append("\\\\"); break;
                    case '\n': json.Append("\\n"); break;
                    case '\r': json.Append("\\r"); break;
                    case '\t': json.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            json.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            json.Append(c);
                        }
                        break;
                }
            }
            json.Append('"');
        }
    }
}
