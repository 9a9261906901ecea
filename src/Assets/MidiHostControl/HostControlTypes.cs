namespace ForieroEngine.MIDIUnified.SysEx.HostControl
{
    // Strips are cast from their index (0-7); the master fader is 8.
    public enum TrackID
    {
        Undefined = int.MaxValue
    }

    // 2 is left free for an LED that flashes (MCU velocity 0x01).
    public enum SwitchState
    {
        SWITCH_RELEASED = 0,
        Off = SWITCH_RELEASED,
        SWITCH_PRESSED = 1,
        SWITCH_PRESSED_RELEASED = 3
    }

    public enum AutoMode
    {
        Off = 0,
        Read = 1,
        Touch = 2,
        Latch = 3,
        Write = 4,
        Trim = 5
    }

    public enum AudioChannel
    {
        All = 0,
        Left = 1,
        Right = 2
    }

    // The LED ring pattern, bits 4-5 of the ring value (MCU and HUI alike).
    public enum VPOTMode
    {
        SingleDot = 0
    }

    // 0 is clockwise.
    public enum VPOTDirection
    {
        COUNTER_CLOCKWISE = 1
    }

    public enum Transport
    {
        Play = 0,
        Stop = 1,
        Record = 2
    }

    // What the faders control: 0 is the track's volume (track mode); 1.. are the sends A, B, ...
    public enum SendMode
    {
        VOL = 0,
        Volume = VOL,
        Track = VOL,
        SendA = 1,
        SendB = 2,
        SendC = 3,
        SendD = 4,
        SendE = 5
    }
}
