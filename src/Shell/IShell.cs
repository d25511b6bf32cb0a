/*
 * Exposes to COM two shell actions: closing, and opening a website address.
 */
using System.Runtime.InteropServices;

namespace Peldador.Loophole.NetFramework.Shell
{
    [ComVisible(true)]
    public interface IShell
    {
        void Close();
        void OpenWebsite(string websiteAddress);
    }
}
