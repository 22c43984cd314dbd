using DesktopWidget_WPF.Util;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.View;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Linq;
using System.Windows;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 打开、关闭、刷新桌面小组件窗口（DesktopWidgetDialog）。
    /// widgetType："Clock"、"Todo"、"Peo"、"Emoticon"、"Countdown"；倒数日每一项一个窗口（ContentID 为其 _Id），
    /// 其他每种一个窗口。窗口的位置和锁定状态从 DBDesktopWidgetDao 恢复。
    /// isChangeSetting 为 true 时同时保存开关设置，并更新小工具列表里的开关。
    /// </summary>
    public class DesktopWidgetUtils
    {
        private static DBDesktopWidgetDao dBDesktopWidgetDao = new DBDesktopWidgetDao();

        /// <summary>
        /// flag matters only here when a Peo window is already open, to switch it to that person;
        /// otherwise it is handed to the new dialog.
        /// </summary>
        public static async void SetDesktopWidgetOn(string widgetType, bool isChangeSetting = false, string flag = "", object vm = null)
        {
            if (isChangeSetting)
            {
                SaveWidgetSetting(widgetType, true);
            }
            int contentID = GetContentID(vm);
            // Countdown windows are looked up by type and item _Id, so each item keeps its own
            // position; every other type is looked up by type alone.
            DBDesktopWidgetModel dBDesktopWidgetModel = contentID == -1
                ? await dBDesktopWidgetDao.GetDesktopWidgetInfo(widgetType)
                : await dBDesktopWidgetDao.GetDesktopWidgetInfo(widgetType, contentID);

            // 已经打开的不再打开第二个；人物窗口换成指定的人物
            if (App.desktopWidgetDialogList.Any(p => IsSameWidget(p, widgetType, contentID)))
            {
                if (widgetType == "Peo" && !string.IsNullOrEmpty(flag))
                {
                    Resource.ConstantsView._PeoFrame.Set(flag);
                }
                return;
            }

            // Each open widget pushes a new one down 60 more: with two already open, Y =
            // WorkArea.Top + 40 + 120.
            if (dBDesktopWidgetModel == null)
            {
                // 第一次打开：放在桌面右侧，未锁定，方便拖到想要的位置后锁定
                dBDesktopWidgetModel = new DBDesktopWidgetModel
                {
                    X = SystemParameters.WorkArea.Right - ScreenSaver_WPF.Util.SaversSettingHelper.DesktopClockClockSize - 40,
                    Y = SystemParameters.WorkArea.Top + 40 + 60 * App.desktopWidgetDialogList.Count,
                    IsLock = false,
                    WidgetType = widgetType,
                    ContentID = contentID,
                };
            }
            DesktopWidgetDialog desktopWidgetDialog = new DesktopWidgetDialog(dBDesktopWidgetModel, flag, vm);
            // After SetDesktopWidgetOff has already taken the dialog out of the list, this Remove
            // finds nothing and changes nothing.
            desktopWidgetDialog.Closed += (s, e) =>
            {
                App.desktopWidgetDialogList.Remove(desktopWidgetDialog);
                // 倒数日窗口关闭后停止它那一份的计时
                (vm as CountdownItemViewModel)?.StopTimer();
            };
            // Added before Show, so a later call for the same widget finds it and returns early.
            App.desktopWidgetDialogList.Add(desktopWidgetDialog);
            desktopWidgetDialog.Show();
        }

        public static void SetDesktopWidgetOff(string widgetType, bool isChangeSetting = false, object vm = null)
        {
            if (isChangeSetting)
            {
                SaveWidgetSetting(widgetType, false);
            }
            int contentID = GetContentID(vm);
            // 先移出列表，紧接着的 SetDesktopWidgetOn 就能打开新的窗口；窗口由它订阅的关闭事件关掉
            App.desktopWidgetDialogList.RemoveAll(p => IsSameWidget(p, widgetType, contentID));
            EventBus.SimpleEventBus.GetDefaultEventBus().Post(new CloseDesktopWidgetEvent { WidgetType = widgetType, vm = vm }, TimeSpan.Zero);
        }

        /// <summary>
        /// 内容变了：关闭打开着的窗口，再用新的内容打开（倒数日用一份副本）
        /// </summary>
        public static void SetDesktopWidgetUpdate(string widgetType, bool isChangeSetting, object vm)
        {
            int contentID = GetContentID(vm);
            if (!App.desktopWidgetDialogList.Any(p => IsSameWidget(p, widgetType, contentID)))
            {
                return;
            }
            // The saved on/off setting is left alone while closing; only the reopen below passes
            // isChangeSetting.
            SetDesktopWidgetOff(widgetType, false, vm);
            if (vm is CountdownItemViewModel countdownItemViewModel)
            {
                if (countdownItemViewModel.IsEnable)
                {
                    // The old window's Closed handler stops the old item's timer, so the new
                    // window gets a new instance built from it; a disabled item stays closed.
                    SetDesktopWidgetOn(widgetType, isChangeSetting, string.Empty, new CountdownItemViewModel(countdownItemViewModel));
                }
                return;
            }
            SetDesktopWidgetOn(widgetType, isChangeSetting, string.Empty, vm);
        }

        /// <summary>
        /// 倒数日窗口以该项的 _Id 区分，其他为 -1
        /// </summary>
        private static int GetContentID(object vm)
        {
            return vm is CountdownItemViewModel countdownItemViewModel ? countdownItemViewModel._Id : -1;
        }

        private static bool IsSameWidget(DesktopWidgetDialog dialog, string widgetType, int contentID)
        {
            // contentID -1 matches every window of that type, so closing Countdown without a vm
            // removes all countdown windows from the list.
            return dialog.desktopClockInfo.WidgetType == widgetType && (contentID == -1 || dialog.desktopClockInfo.ContentID == contentID);
        }

        /// <summary>
        /// 保存开关设置并更新小工具列表里的开关
        /// </summary>
        private static void SaveWidgetSetting(string widgetType, bool isOn)
        {
            WidgetListViewModel.WidgetType type;
            switch (widgetType)
            {
                case "Clock":
                    ScreenSaver_WPF.Util.SaversSettingHelper.IsDesktopClockOn = isOn;
                    type = WidgetListViewModel.WidgetType.Desktop_Clock;
                    break;
                case "Todo":
                    DesktopWidgetSettingHelper.IsTodoOn = isOn;
                    type = WidgetListViewModel.WidgetType.Todo;
                    break;
                case "Peo":
                    DesktopWidgetSettingHelper.IsDesktopPeoOn = isOn;
                    type = WidgetListViewModel.WidgetType.Desktop_Peo;
                    break;
                default:
                    return;
            }
            // Every list entry of that type is updated, not just the first.
            foreach (var item in Resource.WidgetConstants.widgetList.Where(p => p.Type == type))
            {
                item.IsOn = isOn;
            }
        }
    }
}
