/*
 * Models one card on the widget page, with its type, title, icon and an on/off state that notifies
 * bound views when set. Toggling the card's switch runs SwitchCommand, which writes the new IsOn
 * into the matching setting and turns the matching feature on or off. GetList refreshes every
 * card's IsOn from the saved settings and returns the shared static collection from
 * WidgetConstants, not a new copy.
 */
using DesktopWidget_WPF.Util;
using DesktopWidget_WPF.ViewModel;
using ScreenSaver_WPF.Util;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 小工具页的一张卡片
    /// </summary>
    public class WidgetListViewModel : BaseViewModel
    {
        public enum WidgetType
        {
            Saver,
            Desktop_Clock,
            Todo,
            Desktop_Peo,
            Rest,
            Countdown,
            Interaction_Desktop,
        }

        public WidgetType Type { get; set; }

        public string Title { get; set; }

        public Geometry IconPath { get; set; }

        private bool isOn;
        /// <summary>
        /// The setter raises the IsOn change notice on every assignment, even when the value is
        /// unchanged, so GetList's refresh always reaches any bound switch.
        /// </summary>
        public bool IsOn
        {
            get { return isOn; }
            set
            {
                isOn = value;
                OnPropertyChanged("IsOn");
            }
        }

        /// <summary>
        /// 点击卡片可以进入设置页
        /// </summary>
        public bool HasEntry { get; set; }

        /// <summary>
        /// 卡片上有开关
        /// </summary>
        public bool HasSwitch { get; set; } = true;

        private ICommand switchCommand;
        /// <summary>
        /// 开关被点击（IsOn 已由绑定改好）：保存设置并打开或关闭对应的小组件
        /// </summary>
        public ICommand SwitchCommand => switchCommand ?? (switchCommand = new CommandHandler(Switch));

        private void Switch()
        {
            // Each case acts on the IsOn value already set by the binding. Countdown and
            // Interaction_Desktop have no case here, so toggling them does nothing in this method.
            switch (Type)
            {
                case WidgetType.Saver:
                    SaversSettingHelper.IsSaverOn = IsOn;
                    if (IsOn)
                    {
                        // The saved selected index picks the start time from ScreenSaver_WPF's
                        // SaverStartTimeList, so turning the saver on applies the delay the user
                        // last chose.
                        ScreenSaveUtils.SetScreenSaveOn(ScreenSaver_WPF.Resource.Constants.SaverStartTimeList[SaversSettingHelper.SaverStartTimeListSelectedIndex]);
                    }
                    else
                    {
                        ScreenSaveUtils.SetScreenSaveOff();
                    }
                    break;
                case WidgetType.Desktop_Clock:
                    SetWidget("Clock");
                    break;
                case WidgetType.Todo:
                    SetWidget("Todo");
                    break;
                case WidgetType.Desktop_Peo:
                    SetWidget("Peo");
                    break;
                case WidgetType.Rest:
                    // Saves the Rest flag first, then starts or stops the usage monitor that App
                    // holds as a single shared instance.
                    DesktopWidgetSettingHelper.IsRestOn = IsOn;
                    if (IsOn)
                    {
                        App.usageMonitorHelper.StartMonitor();
                    }
                    else
                    {
                        App.usageMonitorHelper.StopMonitor();
                    }
                    break;
            }
        }

        private void SetWidget(string widgetType)
        {
            if (IsOn)
            {
                DesktopWidgetUtils.SetDesktopWidgetOn(widgetType, true);
            }
            else
            {
                DesktopWidgetUtils.SetDesktopWidgetOff(widgetType, true);
            }
        }

        /// <summary>
        /// 小工具列表，开关状态按当前设置刷新
        /// </summary>
        public static ObservableCollection<WidgetListViewModel> GetList()
        {
            // The items live in WidgetConstants, so every call changes and returns the same
            // objects. Views that already hold the list see the new states through IsOn's notice.
            foreach (var item in WidgetConstants.widgetList)
            {
                // Countdown has no case here, so its card keeps whatever IsOn value it already
                // had.
                switch (item.Type)
                {
                    case WidgetType.Saver:
                        item.IsOn = SaversSettingHelper.IsSaverOn;
                        break;
                    case WidgetType.Desktop_Clock:
                        item.IsOn = SaversSettingHelper.IsDesktopClockOn;
                        break;
                    case WidgetType.Todo:
                        item.IsOn = DesktopWidgetSettingHelper.IsTodoOn;
                        break;
                    case WidgetType.Desktop_Peo:
                        item.IsOn = DesktopWidgetSettingHelper.IsDesktopPeoOn;
                        break;
                    case WidgetType.Rest:
                        item.IsOn = DesktopWidgetSettingHelper.IsRestOn;
                        break;
                    case WidgetType.Interaction_Desktop:
                        item.IsOn = DesktopWidgetSettingHelper.IsInteractionDesktopOn;
                        break;
                }
            }
            return WidgetConstants.widgetList;
        }
    }
}
