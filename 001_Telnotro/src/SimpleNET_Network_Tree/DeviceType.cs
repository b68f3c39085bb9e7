/*
 * Byte-backed enum with values 0 to 2, each carrying a StringValue attribute that repeats its
 * name.
 */
using System.Windows;

namespace SimpleNET_Network_Tree
{
    public enum DeviceType : byte
    {
        [StringValue("Collector")]
        Collector = 0x0,
        [StringValue("Repeater")]
        Repeater = 0x1,
        [StringValue("Endpoint")]
        Endpoint = 0x2
    }
}
