// Stand-in for the iOSHapticFeedback plug-in: no haptic device here, so it is unsupported.
public class iOSHapticFeedback
{
    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

    public bool IsSupported() { return false; }
}
