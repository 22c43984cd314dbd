/*
 * Checks how HotKeyUtils splits a "+"-joined hot key string into one Key and combined ModifierKeys
 * flags. Modifiers may come in any order and repeat, as in "Shift+Ctrl+Ctrl+V". A lone key gives
 * ModifierKeys.None, and a string of modifiers only leaves the key at Key.None.
 */
using System.Windows.Input;
using SearchPictureTool_WPF.Util;
using Xunit;

namespace Tests.SearchPictureTool
{
    public class HotKeyUtilsTests
    {
        /// <summary>MainWindow registers the emoticon hot key from this parse only when both key and modifiers are set.</summary>
        [Theory]
        [InlineData("Ctrl+Alt+E", Key.E, ModifierKeys.Control | ModifierKeys.Alt)]
        [InlineData("Shift+Ctrl+Ctrl+V", Key.V, ModifierKeys.Control | ModifierKeys.Shift)]
        [InlineData("Ctrl+Alt+Shift+Z", Key.Z, ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift)]
        [InlineData("Alt+A", Key.A, ModifierKeys.Alt)]
        [InlineData("Q", Key.Q, ModifierKeys.None)]
        [InlineData("Ctrl+Alt", Key.None, ModifierKeys.Control | ModifierKeys.Alt)]
        public void ParsesKeyAndModifiers(string hotkeyString, Key key, ModifierKeys modifiers)
        {
            HotKeyUtils hotKey = new HotKeyUtils(hotkeyString);

            Assert.Equal(key, hotKey.key);
            Assert.Equal(modifiers, hotKey.modifiers);
        }
    }
}
