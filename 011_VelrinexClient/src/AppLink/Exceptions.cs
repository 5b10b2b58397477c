namespace Velrinex.Client.AppLink
{
    /// <summary>
    /// The codes the app link logs its errors under.
    /// </summary>
    public static class Exceptions
    {
        public const int EXCEPTION_BASE_CODE_CLIENT_APP_LINK_DISPATCHER = 1100;

        public const string PARAM_SUBSYSTEM_UI = "UI";
    }
}
