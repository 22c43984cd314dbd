/*
 * Gathers shared string constants and static view-model instances. Every const except the
 * window-class regex takes its own identifier as value through nameof. The static fields are
 * created once during the class's static initialization and are public and writable, so every
 * reader shares whatever object they currently hold.
 */
using ScreenSaver_WPF.ViewModel;
using SearchPictureTool_WPF.ViewModel;
using System.Collections.Generic;

namespace SearchPictureTool_WPF.Resource
{
    public class Constants
    {
        /// <summary>
        /// 控件可见
        /// </summary>
        public const string Visible = nameof(Visible);

        /// <summary>
        /// 控件折叠
        /// </summary>
        public const string Collapsed = nameof(Collapsed);
        /// <summary>
        /// Visible, Collapsed and Hidden match the member names of WPF's Visibility enum, so they
        /// can be parsed into it or compared with its ToString text.
        /// </summary>
        public const string Hidden = nameof(Hidden);

        /// <summary>
        /// nameof yields "True" and "False", the same text bool.ToString returns, so these compare
        /// equal to a formatted bool.
        /// </summary>
        public const string True = nameof(True);
        public const string False = nameof(False);

        /// <summary>
        /// 以图搜图
        /// </summary>
        public const string SearchByImage = nameof(SearchByImage);

        /// <summary>
        /// 搞笑
        /// </summary>
        public const string Funny = nameof(Funny);

        public const string Error = nameof(Error);

        /// <summary>
        /// 安装解压目录下如果有这个文件才生效
        /// </summary>
        public const string Design = nameof(Design);

        /// <summary>
        /// 微信PC的最大版本
        /// </summary>
        public const string WeChatMainWndForPC = nameof(WeChatMainWndForPC);

        /// <summary>
        /// 微信PC的最大版本_新版正则表达式
        /// </summary>
        public const string WeChatMainWndForPC_NEW_REG = @"^Qt\d+QWindowIcon$";

        /// <summary>
        /// 桌面封面
        /// </summary>
        public static List<string> DefaultCoverUrl = new List<string> { "https://image.picture-app.example/upload_4c01fe8be3efb1e7004dc553bd56b0f4.png"
        };

        /// <summary>
        /// 全局幻灯片的时钟专用View.ViewModel
        /// </summary>
        public static ClockViewModel saverClockViewModel = new ClockViewModel(true);

        /// <summary>
        /// 全局桌面挂件的时钟专用View.ViewModel
        /// </summary>
        public static ClockViewModel desktopClockClockViewModel = new ClockViewModel(true);

        /// <summary>
        /// Holds the object GetInstance returned at static initialization, whereas the two clock
        /// models above are each created with new and so are distinct objects.
        /// </summary>
        public static LocalResPageViewModel localResPageViewModel = LocalResPageViewModel.GetInstance();

        public static InteractionDesktopSettingViewModel interactionDesktopSettingViewModel = InteractionDesktopSettingViewModel.GetInstance();

        public static CountdownSettingViewModel countdownSettingViewModel = CountdownSettingViewModel.GetInstance();
    }
}
