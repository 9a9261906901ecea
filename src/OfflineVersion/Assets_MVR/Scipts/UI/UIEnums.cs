namespace LanleVik.UI
{
    /// <summary>
    /// The login panel's windows, in the order of its panels.
    /// </summary>
    public enum LoginPanelWindows
    {
        LogIn,
        AccountInfo
    }

    public enum DrumpadArrowType
    {
    }
}
