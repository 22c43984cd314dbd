// Stand-in for NHotkey.HotkeyEventArgs, which no registry serves: what a hot key handler is given
// (the program's handlers read nothing from it).
using System;

namespace NHotkey
{
    public class HotkeyEventArgs : EventArgs
    {
    }
}
