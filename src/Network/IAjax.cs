/*
 * Exposes to COM a request call whose arguments and result are all strings.
 */
using System.Runtime.InteropServices;

namespace Peldador.Loophole.NetFramework.Network
{
    [ComVisible(true)]
    public interface IAjax
    {
        string Run(string address, string method, string encoding, string parametersJson);
    }
}
