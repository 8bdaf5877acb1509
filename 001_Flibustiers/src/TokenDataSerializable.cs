/*
 * Mirrors TokenData's token, host and port in a [System.Serializable] class of public fields,
 * converting field by field in both directions.
 */
using BelneVo.Flibustiers.Common.Api;

[System.Serializable]
public class TokenDataSerializable
{
	public string Token;
	public string Host;
	public string Port;

	public static TokenDataSerializable FromTokenData(TokenData data)
	{
		return new TokenDataSerializable
		{
			Token = data.Token,
			Host = data.Host,
			Port = data.Port,
		};
	}

	public TokenData GetTokenData()
	{
		return new TokenData
		{
			Token = Token,
			Host = Host,
			Port = Port
		};
	}
}
