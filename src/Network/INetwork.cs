/*
 * Declares a typed request call taking parameters as a NameValueCollection and returning a
 * NetworkResponse.
 */
using System.Collections.Specialized;

namespace Peldador.Loophole.NetFramework.Network
{
    public interface INetwork
    {
        NetworkResponse Run(string address, HttpMethod method, string encodingRepresentation, NameValueCollection parameters);
    }
}
