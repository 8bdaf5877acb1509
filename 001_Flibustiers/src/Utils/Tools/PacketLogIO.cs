namespace Utils.Tools
{
    /// <summary>
    /// Which way a logged packet went: a call sent, its response, or a notification pushed by the
    /// server.
    /// </summary>
    public enum PacketLogIO
    {
        Call,
        Response,
        Notify
    }
}
