/*
 * Declares a COM-visible interface for storing string values under string keys, with parameterless
 * Load and Save plus get, set, exists, remove and length operations.
 */
namespace Peldador.Loophole.NetFramework.Storage
{
    /*
     * interface design akin too IsolatedStorageFile Class
     * https://docs.microsoft.com/en-us/dotnet/api/system.IO.isolatedstorage.isolatedstoragefile?view=netcore-3.1
     */
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IStorage
    {
        void Load();
        void Save();
        string GetValue(string keyName);
        void SetValue(string keyName, string value);
        /// <summary>
        /// The contract leaves GetValue's result for an absent key unstated, so callers can test
        /// first.
        /// </summary>
        bool KeyExists(string keyName);
        void RemoveValue(string keyName);
        int GetLength();
    }
}
