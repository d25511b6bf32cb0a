/*
 * Gives the script side two shell actions: ending the process and opening a web address.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Peldador.Loophole.NetFramework.Shell
{
    [ComVisible(true)]
    public class WindowsShell : IShell
    {
        public void Close()
        {
            // Exits the whole process at once with code 0, without ever returning to the caller.
            Environment.Exit(0);
        }

        public void OpenWebsite(string websiteAddress)
        {
            Uri websiteUri;
            if (!Uri.TryCreate(websiteAddress, UriKind.Absolute, out websiteUri)
                || (websiteUri.Scheme != Uri.UriSchemeHttp && websiteUri.Scheme != Uri.UriSchemeHttps))
            {
                return;
            }
            // Only absolute http or https addresses get this far; any other address is silently
            // ignored.
            Process.Start(websiteUri.AbsoluteUri);
        }
    }
}
