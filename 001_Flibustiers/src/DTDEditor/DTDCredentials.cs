/*
 * Analytics credentials that XmlSerializer writes as platform, key and secret attributes; the
 * parameterless constructor it needs defaults to Android with empty key and secret.
 */
using System.Xml.Serialization;

namespace DTDEditor
{
	[System.Serializable]
	public class DTDCredentials
	{
		[XmlAttribute("platform")]
		public DTDPlatform Platform;

		[XmlAttribute("key")]
		public string Key;

		[XmlAttribute("secret")]
		public string Secret;

		public DTDCredentials()
		{
			this.Platform = DTDPlatform.Android;
			this.Key = string.Empty;
			this.Secret = string.Empty;
		}

		public DTDCredentials(DTDPlatform platform, string key, string secret)
		{
			this.Platform = platform;
			this.Key = key;
			this.Secret = secret;
		}
	}
}
