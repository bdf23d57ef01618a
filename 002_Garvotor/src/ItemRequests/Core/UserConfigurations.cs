namespace ItemRequests.Core
{
    /// <summary>
    /// The logged user the item requests are seen from; set by ItemRequestModule.
    /// </summary>
    public static class UserConfigurations
    {
        public static string LoggedUserId { get; set; }
        public static string LoggedUsername { get; set; }
    }
}
