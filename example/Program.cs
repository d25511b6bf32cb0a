using System;

namespace Peldador.Loophole.NetFramework.Example
{
    /// <summary>
    /// Does a game launcher's part and its page script's part, without the embedded browser.
    /// Arguments: the game's index.html full path, an address to post to, and the parameters JSON.
    /// </summary>
    public static class Program
    {
        private const string LAUNCHES_KEY = "launches";
        private const string NO_LAUNCHES = "0";

        public static void Main(string[] args)
        {
            var gamePath = args[0];
            var address = args[1];
            var parametersJson = args[2];
            // The launcher's part: the emulated browser version for this executable, and the
            // address the browser opens.
            LoopHole.ConfigureInternetExplorerVersion(AppDomain.CurrentDomain.FriendlyName, InternetExplorerVersion.IE11);
            Console.WriteLine(LoopHole.GetGamePath(gamePath));

            // The page script's part, through the bridge it gets as window.external.
            var bridge = new NetFrameworkBridge();
            bridge.Storage.Load();
            var launches = Int32.Parse(bridge.Storage.GetValue(LAUNCHES_KEY) ?? NO_LAUNCHES) + 1;
            bridge.Storage.SetValue(LAUNCHES_KEY, launches.ToString());
            bridge.Storage.Save();
            Console.WriteLine("launches: " + launches);
            Console.WriteLine(bridge.Ajax.Run(address, "POST", "utf-8", parametersJson));
            bridge.Shell.Close();
        }
    }
}
