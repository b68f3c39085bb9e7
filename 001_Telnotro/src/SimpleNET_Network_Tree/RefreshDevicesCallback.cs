/*
 * Declares an internal delegate that receives a list of SimpleNET_Device objects.
 */
using System.Collections.Generic;

namespace SimpleNET_Network_Tree
{
    internal delegate void RefreshDevicesCallback(List<SimpleNET_Device> devices);
}
