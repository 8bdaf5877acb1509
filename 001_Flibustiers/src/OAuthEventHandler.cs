/// <summary>
/// Callback reporting through one bool whether an OAuth step succeeded.
/// </summary>
public delegate void OAuthEventHandler(bool success);
