/// <summary>
/// The four states a controller toggle can take, with Idle the default (0).
/// </summary>
public enum ControllerToggleMode
{
    Idle,
    Highlighted,
    Selected,
    Disabled
}
