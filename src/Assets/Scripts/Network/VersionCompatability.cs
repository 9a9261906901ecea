namespace LanleVik.Utilities
{
    public enum VersionCompatability
    {
        Compatible,
        Notcompatible,
        VersionMalformed
    }

    /// <summary>
    /// A plug-in control's touch state, as the client sends it.
    /// </summary>
    public enum PluginTouchState
    {
        touch,
        release,
        during
    }

    public enum VirtualInOut
    {
        VirtualIn,
        VirtualOut
    }
}
