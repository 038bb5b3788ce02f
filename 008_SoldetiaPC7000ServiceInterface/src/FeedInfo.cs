namespace Soldetia.PC7000.Service.Interface
{
    using Shared.Common;

    /// <summary>
    /// Text for the feed unit the PLC reports, for messages and the log.
    /// </summary>
    public static class FeedInfo
    {
        public static string GetInfo(FeedType feedType) => $"{feedType.GetDescription()} ({(int)feedType})";
    }
}
