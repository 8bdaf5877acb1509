/// <summary>
/// What the client hands to the back office besides the analytics events: the device's push token.
/// </summary>
public static class BackOffice
{
    public static string PushToken { get; set; }
}
