// Stand-in for NHotkey.HotkeyEventArgs, which no registry serves: what a hot key handler is given,
// the name the key was registered under and whether the handler dealt with it.
using System;

namespace NHotkey
{
    public class HotkeyEventArgs : EventArgs
    {
        public HotkeyEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Handled { get; set; }
    }
}
