/*
 * Backs the clock settings page for either the screen-saver clock or the desktop clock. The
 * constructor creates and binds one of two view models by mode, and the colour handlers write the
 * picked colour as a string into whichever one exists. Saved quote kinds are kept as one
 * comma-separated setting per mode. The constructor reselects them whenever the kind list changes,
 * and the selection handler writes the selection back.
 */
using ScreenSaver_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.DesktopWidget
{
    /// <summary>
    /// 时钟设置：mode 为 "Saver"（屏保时钟）或 "DesktopClock"（桌面时钟）
    /// </summary>
    public partial class ClockSettingFrame : Page
    {
        private readonly string mode;

        private readonly SaverClockSettingViewModel saverClockSettingViewModel;

        private readonly DesktopClockSettingViewModel desktopClockSettingViewModel;

        public ClockSettingFrame(string mode)
        {
            InitializeComponent();
            this.mode = mode;
            // Any mode other than "Saver" gives the desktop clock. Exactly one view model field is
            // set, and the colour handlers tell the modes apart by which one is non-null.
            if (mode == "Saver")
            {
                saverClockSettingViewModel = new SaverClockSettingViewModel();
                this.DataContext = saverClockSettingViewModel;
                // 屏保时钟铺满屏幕，没有大小设置
                clockSizeStackPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                desktopClockSettingViewModel = new DesktopClockSettingViewModel();
                this.DataContext = desktopClockSettingViewModel;
            }
            // 名言类型从服务器加载出来后，选中已保存的类型
            string[] savedTypes = (mode == "Saver" ? SaversSettingHelper.SaverSentenceTypeList : SaversSettingHelper.DesktopClockSentenceTypeList).Split(',');
            ((INotifyCollectionChanged)sentenceTypeListBox.Items).CollectionChanged += (s, e) =>
            {
                // savedTypes is captured once, so it stays the target even if the setting is
                // rewritten meanwhile. ToList takes the matches before any are added, and the
                // Contains check stops repeated changes from adding an item twice. Example: "a,b"
                // with items a and c selects only a.
                foreach (var item in sentenceTypeListBox.Items.Cast<SourceListKindViewModel>().Where(p => savedTypes.Contains(p.kindName) && !sentenceTypeListBox.SelectedItems.Contains(p)).ToList())
                {
                    sentenceTypeListBox.SelectedItems.Add(item);
                }
            };
        }

        private void clockColorListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!((sender as ListBox).SelectedItem is ThemeViewModel theme) || theme.color == null)
            {
                return;
            }
            if (saverClockSettingViewModel != null)
            {
                saverClockSettingViewModel.ClockColor = theme.color.ToString();
            }
            else
            {
                desktopClockSettingViewModel.ClockColor = theme.color.ToString();
            }
        }

        private void backgroundColorListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A theme without a colour is not skipped here, unlike in the clock colour handler; it
            // is stored as the transparent value instead.
            if (!((sender as ListBox).SelectedItem is ThemeViewModel theme))
            {
                return;
            }
            // 透明的一项没有颜色
            string color = theme.isTransparent || theme.color == null ? "#00000000" : theme.color.ToString();
            if (saverClockSettingViewModel != null)
            {
                saverClockSettingViewModel.BackgroundColor = color;
            }
            else
            {
                desktopClockSettingViewModel.BackgroundColor = color;
            }
        }

        /// <summary>
        /// 选中的名言类型以逗号分隔保存
        /// </summary>
        private void sentenceTypeListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty selection saves an empty string, which the constructor splits into one
            // empty name.
            string sentenceTypeList = string.Join(",", sentenceTypeListBox.SelectedItems.Cast<SourceListKindViewModel>().Select(p => p.kindName));
            if (mode == "Saver")
            {
                SaversSettingHelper.SaverSentenceTypeList = sentenceTypeList;
            }
            else
            {
                SaversSettingHelper.DesktopClockSentenceTypeList = sentenceTypeList;
            }
        }
    }
}
