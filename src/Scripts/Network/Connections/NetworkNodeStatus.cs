namespace BraraRio
{
    public enum NetworkNodeStatus
    {
        Closed,
        Connected
    }

    /// <summary>
    /// Values of LanleVikMessage.CommandType.
    /// </summary>
    public static class CommandType
    {
        /// <summary>
        /// A command for the DAW.
        /// </summary>
        public const int TASK = 0;
    }
}
