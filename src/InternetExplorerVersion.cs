namespace Peldador.Loophole.NetFramework
{
    /// <summary>
    /// Each member's value is the FEATURE_BROWSER_EMULATION DWORD for that version.
    /// </summary>
    public enum InternetExplorerVersion
    {
        IE7 = 7000,
        IE8 = 8000,
        IE9 = 9000,
        IE10 = 10000,
        IE11 = 11000
    }
}
