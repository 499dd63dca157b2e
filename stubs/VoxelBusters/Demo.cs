// Stands in for the VoxelBusters Native Plugins demo and utility types that src's demo scripts and
// GameServiceManager name: the disabled-feature demo base, the address-book contact, the GUI
// scroll view and the GetPrintableString string extension.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class AddressBookContact
    {
    }
}

namespace VoxelBusters.NativePlugins.Demo
{
    public class NPDisabledFeatureDemo : MonoBehaviour
    {
    }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView
    {
    }

    public static class StringExtensions
    {
        public static string GetPrintableString(this string _string)
        {
            return _string ?? "NULL";
        }
    }
}
