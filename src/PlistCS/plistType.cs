/*
 * Declares an enumeration with three members, Auto, Binary and Xml, numbered zero to two.
 */
namespace PlistCS
{
    public enum plistType
    {
        Auto,
        Binary,
        Xml
    }
}
