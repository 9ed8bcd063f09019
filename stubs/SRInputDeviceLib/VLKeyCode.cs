// Stand-in for the input framework's key codes and their names.
using System;
using System.Linq;

namespace SRInputDeviceLib
{
    /// <summary>
    /// The framework's key codes: the same names and values as the engine's.
    /// </summary>
    public enum VLKeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304,
        LeftControl = 306,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse6 = 329,
    }

    public static class SRVLKeyName
    {
        /// <summary>
        /// One name a key, in VLKeyCode's value order: "pcvr_" and the key's name in lower case.
        /// </summary>
        public static readonly string[] pcKeyName = Enum.GetValues<VLKeyCode>()
            .Select(key => "pcvr_" + key.ToString().ToLowerInvariant()).ToArray();
    }
}
