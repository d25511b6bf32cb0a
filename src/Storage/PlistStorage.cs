/*
 * Holds string values under string keys in a dictionary that Load fills from a plist file and Save
 * writes back to it as XML. The file sits under the user's application-data folder, in a subfolder
 * named after the executable without its extension. Calls made between Load and Save change only
 * memory, so callers must Save to keep them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PlistCS;

namespace Peldador.Loophole.NetFramework.Storage
{
    /// <summary>
    /// Keeps string values in memory and in one plist file per running program.
    /// </summary>
    [ComVisible(true)]
    public class PlistStorage : IStorage
    {
        private const string FILE_NAME = "storage.plist";

        /// <summary>
        /// For example, an executable named loophole.exe gives
        /// ApplicationData\loophole\storage.plist.
        /// </summary>
        private string _mFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName),
            FILE_NAME);

        private Dictionary<string, object> _mValues = new Dictionary<string, object>();

        public void Load()
        {
            // No file yet, as on a first run, gives an empty storage.
            if (!File.Exists(_mFilePath))
            {
                // Replacing the dictionary also drops any values set before this Load.
                _mValues = new Dictionary<string, object>();
                return;
            }
            // The cast needs the plist root to be a dictionary; any other root throws
            // InvalidCastException.
            _mValues = (Dictionary<string, object>)Plist.readPlist(_mFilePath);
        }

        public void Save()
        {
            // Creates the subfolder first, since the first Save can find it missing.
            Directory.CreateDirectory(Path.GetDirectoryName(_mFilePath));
            Plist.writeXml(_mValues, _mFilePath);
        }

        public string GetValue(string keyName)
        {
            object value;
            if (_mValues.TryGetValue(keyName, out value))
            {
                return (string)value;
            }
            // A missing key gives null, not an empty string, which Program uses to pick its
            // first-run default.
            return null;
        }

        public void SetValue(string keyName, string value)
        {
            // Overwrites an existing key instead of throwing.
            _mValues[keyName] = value;
        }

        public bool KeyExists(string keyName)
        {
            return _mValues.ContainsKey(keyName);
        }

        public void RemoveValue(string keyName)
        {
            _mValues.Remove(keyName);
        }

        public int GetLength()
        {
            return _mValues.Count;
        }
    }
}
