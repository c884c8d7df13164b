// Stand-in for the HASP dongle (a device): no key is present here, so every login is refused,
// whatever it is given; a logout is accepted.
internal static partial class Module1
{
    /// <summary>The status the dongle's driver gives when no key answers.</summary>
    internal const int HaspNoKeyFound = -1;

    internal static int HaspLogIn(int code1, int service, int code2, int code3, int code4, int code5, int code6, int code7)
    {
        return HaspNoKeyFound;
    }

    internal static int HaspLogOut(int protectType)
    {
        return 0;
    }
}
