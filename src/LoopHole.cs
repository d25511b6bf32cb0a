/*
 * Two helpers for a hosted browser, neither keeping state, so they can be called in any order. One
 * rewrites a local file path as a file URL that goes through the loopback host's administrative
 * drive share. The other writes a per-executable browser emulation value under the local machine
 * registry.
 */
using System;
using Microsoft.Win32;

namespace Peldador.Loophole.NetFramework
{   
    public static class LoopHole
    {
        private const string PATH_FORMAT = "file://127.0.0.1/{0}$/{1}";
        private const string SOFTWARE_KEY = "SOFTWARE";
        private const string MICROSOFT_KEY = "Microsoft";
        private const string INTERNET_EXPLORER_KEY = "Internet Explorer";
        private const string MAIN_KEY = "Main";
        private const string FEATURE_CONTROL_KEY = "FeatureControl";
        private const string FEATURE_BROWSER_EMULATION = "FEATURE_BROWSER_EMULATION";
        private const int DRIVE_LETTER_INDEX = 1;

        public static string GetGamePath(string fullPath)
        {
            var uri = new Uri(fullPath);
            var driveLetter = '\0';
            string path = null;
            for (var i = DRIVE_LETTER_INDEX; i < uri.Segments.Length; i++)
            {
                var segment = uri.Segments[i];
                if (i == DRIVE_LETTER_INDEX)
                {
                    driveLetter = segment[0];
                    continue;
                }
                path += segment;
            }
            return String.Format(PATH_FORMAT, driveLetter, path);
        }

        public static void ConfigureInternetExplorerVersion(string executableName, InternetExplorerVersion internetExplorerVersion)
        {
            var is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
            // The view follows the operating system, so a 32-bit process on 64-bit Windows still
            // writes to the 64-bit hive instead of the redirected one.
            var registry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            var softwareKey = registry.OpenSubKey(SOFTWARE_KEY);
            // Only FeatureControl is opened writable, and every key on this path must already
            // exist; writing under the local machine hive also needs the right to change it.
            var featureControlKey = softwareKey.OpenSubKey(MICROSOFT_KEY).OpenSubKey(INTERNET_EXPLORER_KEY).OpenSubKey(MAIN_KEY).OpenSubKey(FEATURE_CONTROL_KEY, true);
            var browserEmulationKey = featureControlKey.OpenSubKey(FEATURE_BROWSER_EMULATION, true);
            if (browserEmulationKey == null)
            {
                // The handle from CreateSubKey is closed at once and the key is reopened writable,
                // so the code below uses the same kind of handle whether or not the key existed
                // before.
                featureControlKey.CreateSubKey(FEATURE_BROWSER_EMULATION).Close();
                browserEmulationKey = featureControlKey.OpenSubKey(FEATURE_BROWSER_EMULATION, true);
            }
            // The value is named after the executable, and its data is the version stored as a
            // DWORD.
            browserEmulationKey.SetValue(executableName, internetExplorerVersion, RegistryValueKind.DWord);
            browserEmulationKey.Close();
            featureControlKey.Close();
            softwareKey.Close();
            registry.Close();
        }
    }
}
