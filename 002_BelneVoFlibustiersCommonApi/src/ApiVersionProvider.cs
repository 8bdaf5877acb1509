namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// The version of this API (IActionService and the notifications) that the client sends in
    /// ClientVersionRequest.ApiVersion.
    /// </summary>
    public static class ApiVersionProvider
    {
        public const string ApiVersion = "1.0";
    }
}
