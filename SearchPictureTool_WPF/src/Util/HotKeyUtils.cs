/*
 * Turns hotkey text such as "Ctrl+Shift+S" into a WPF Key and a ModifierKeys value. The string
 * constructor sums Ctrl=1, Alt=2 and Shift=4 into a private code, and GetModifierKeys maps that
 * code to ModifierKeys flags, whose own values differ (Alt=1, Control=2).
 */
using NHotkey;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 热键工具类
    /// </summary>
    public class HotKeyUtils
    {
        /// <summary>
        /// 监听的按键
        /// </summary>
        public Key key;
        /// <summary>
        /// 功能按键 说明：（不同功能按键相加）
        /// <para>Alt = 1,</para>
        /// <para>Control = 2,</para>
        /// <para>Shift = 4,</para>
        ///  Windows = 8
        /// </summary>
        public ModifierKeys modifiers;
        /// <summary>
        /// 空构造函数
        /// </summary>
        public HotKeyUtils()
        {
        }
        /// <summary>
        /// 字符构造函数
        /// </summary>
        /// <param name="hotkeyString">字符串，如Ctrl+V</param>
        public HotKeyUtils(string hotkeyString)
        {
            // The flags count each modifier once, so "Ctrl+Ctrl+V" still gives 1.
            bool tctrl = false, talt = false, tshift = false;
            int modifierCount = 0;
            foreach (var keyString in hotkeyString.Split('+'))
            {
                //字母字符减去21即为对应的Key值
                if (keyString.Length == 1)
                {
                    // This holds for capital letters: 'V' is 86, minus 21 gives 65, which is Key.V
                    // in WPF. A later one-character part replaces an earlier one, parts such as
                    // "Win" or "F5" are ignored, and with no one-character part key stays
                    // Key.None.
                    this.key = (Key)(char.Parse(keyString) - 21);
                }
                if (keyString == "Ctrl" && !tctrl)
                {
                    tctrl = true;
                    modifierCount++;
                }
                if (keyString == "Alt" && !talt)
                {
                    talt = true;
                    modifierCount += 2;
                }
                if (keyString == "Shift" && !tshift)
                {
                    tshift = true;
                    modifierCount += 4;
                }
            }
            this.GetModifierKeys(modifierCount);
        }
        private void GetModifierKeys(int modifierCount)
        {
            // Example: "Ctrl+Shift+S" sums 1 + 4 = 5 and maps to Control | Shift; the sum never
            // exceeds 7, and ModifierKeys.Windows is never produced.
            switch (modifierCount)
            {
                case 0:
                    this.modifiers = ModifierKeys.None;
                    break;
                case 1:
                    this.modifiers = ModifierKeys.Control;
                    break;
                case 2:
                    this.modifiers = ModifierKeys.Alt;
                    break;
                case 3:
                    this.modifiers = ModifierKeys.Alt | ModifierKeys.Control;
                    break;
                case 4:
                    this.modifiers = ModifierKeys.Shift;
                    break;
                case 5:
                    this.modifiers = ModifierKeys.Control | ModifierKeys.Shift;
                    break;
                case 6:
                    this.modifiers = ModifierKeys.Alt | ModifierKeys.Shift;
                    break;
                case 7:
                    this.modifiers = ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift;
                    break;
                default:
                    break;
            }
        }
    }
}
