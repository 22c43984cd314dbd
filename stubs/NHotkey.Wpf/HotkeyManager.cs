// Stand-in for NHotkey.Wpf.HotkeyManager, which no registry serves. Written from the program's
// calls: AddOrReplace registers a system-wide hot key under a name with the Win32 RegisterHotKey
// call on a message-only window (replacing the key that name had) and raises the handler when
// WM_HOTKEY arrives; Remove unregisters it. A key Windows refuses (taken by another program)
// throws Win32Exception.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Interop;

namespace NHotkey.Wpf
{
    public class HotkeyManager
    {
        private const int WM_HOTKEY = 0x0312;
        private const uint MOD_NOREPEAT = 0x4000;
        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

        private static HotkeyManager current;

        private readonly HwndSource source;
        private readonly Dictionary<string, int> idsByName = new Dictionary<string, int>();
        private readonly Dictionary<int, EventHandler<HotkeyEventArgs>> handlersById = new Dictionary<int, EventHandler<HotkeyEventArgs>>();
        private int lastId;

        /// <summary>
        /// Made on first use, on the calling (UI) thread, whose dispatcher then receives WM_HOTKEY.
        /// </summary>
        public static HotkeyManager Current => current ?? (current = new HotkeyManager());

        private HotkeyManager()
        {
            source = new HwndSource(new HwndSourceParameters("HotkeyManager")
            {
                ParentWindow = HWND_MESSAGE,
                WindowStyle = 0
            });
            source.AddHook(WndProc);
        }

        public void AddOrReplace(string name, Key key, ModifierKeys modifiers, EventHandler<HotkeyEventArgs> handler)
        {
            Remove(name);
            int id = ++lastId;
            // ModifierKeys Alt/Control/Shift/Windows have the values of MOD_ALT/CONTROL/SHIFT/WIN.
            uint fsModifiers = (uint)modifiers | MOD_NOREPEAT;
            uint vk = (uint)KeyInterop.VirtualKeyFromKey(key);
            if (!RegisterHotKey(source.Handle, id, fsModifiers, vk))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            idsByName[name] = id;
            handlersById[id] = handler;
        }

        public void Remove(string name)
        {
            if (idsByName.TryGetValue(name, out int id))
            {
                UnregisterHotKey(source.Handle, id);
                idsByName.Remove(name);
                handlersById.Remove(id);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HOTKEY && handlersById.TryGetValue(wParam.ToInt32(), out var handler))
            {
                handler?.Invoke(this, new HotkeyEventArgs());
            }
            return IntPtr.Zero;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
}
