namespace Peldador.Loophole.NetFramework.Network
{
    /// <summary>
    /// Each member's name goes out as the HTTP verb.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST
    }
}
