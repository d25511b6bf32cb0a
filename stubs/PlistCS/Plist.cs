// Stands in for the PlistCS library's Plist class, which no package registry serves. It holds only
// what PlistStorage calls and hands the work on to the plist-cil package.
using System.IO;
using Claunia.PropertyList;

namespace PlistCS
{
    public static class Plist
    {
        /// <summary>
        /// A plist dictionary comes back as a Dictionary of string keys and object values.
        /// </summary>
        public static object readPlist(string path)
        {
            return PropertyListParser.Parse(new FileInfo(path)).ToObject();
        }

        public static void writeXml(object value, string path)
        {
            PropertyListParser.SaveAsXml(NSObject.Wrap(value), new FileInfo(path));
        }
    }
}
