using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Util;
using static SearchPictureTool_WPF.Model.ScreenOption;

namespace SearchPictureTool_WPF.Model
{
    /// <summary>
    /// 动态壁纸设置：由设置生成，转成 JSON 经管道发给动态壁纸进程（LiveWallpaper_Core），
    /// 字段名与它的 LiveWallpaperOptions 一致，枚举按数字发送
    /// </summary>
    public class LiveWallpaperOptions
    {
        /// <summary>
        /// 播放声音的屏幕，"-1" 表示不播放
        /// </summary>
        public string AudioScreen { get; set; }

        /// <summary>
        /// 音量(0-100)
        /// </summary>
        public int AudioVolume { get; set; }

        /// <summary>
        /// 资源管理器崩溃后自动恢复
        /// </summary>
        public bool AutoRestartWhenExplorerCrash { get; set; }

        /// <summary>
        /// 一个屏幕一项
        /// </summary>
        public List<ScreenOption> ScreenOptions { get; set; } = new List<ScreenOption>();

        /// <summary>
        /// 一个屏幕上有应用最大化时是否影响所有屏幕
        /// </summary>
        public bool AppMaximizedEffectAllScreen { get; set; }

        /// <summary>
        /// 按设置生成：每个显示器一项，最大化时的动作取 ActionWhenMaximizedIndex（0 暂停，其他继续播放），
        /// 开声音时声音放在第一个屏幕，音量取 AudioVolume
        /// </summary>
        public void BuildSetOptions()
        {
            // The list is rebuilt from the monitors present at each call, so entries from an
            // earlier call are dropped. Each screen is keyed by its device name.
            ScreenOptions = System.Windows.Forms.Screen.AllScreens.Select(m => new ScreenOption()
            {
                Screen = m.DeviceName,
                WhenAppMaximized = SettingHelper.ActionWhenMaximizedIndex == 0 ? ActionWhenMaximized.Pause : ActionWhenMaximized.Play
            }).ToList();
            // The Count check guards the [0] index. With no monitors listed, AudioScreen becomes
            // "-1", the same as audio off.
            AudioScreen = SettingHelper.IsPlayAudio && ScreenOptions.Count > 0 ? ScreenOptions[0].Screen : "-1";
            AudioVolume = SettingHelper.AudioVolume;
            AutoRestartWhenExplorerCrash = SettingHelper.AutoRestartWhenExplorerCrash;
        }

        /// <summary>
        /// 发给动态壁纸进程；没在运行时消息排队，等它连上再读
        /// </summary>
        public void UpdateSetOptions()
        {
            // The whole object is serialised, so every public property is sent as a field.
            // Renaming one changes the JSON key the other process reads.
            PipeUtil.PipeSend(JsonConvert.SerializeObject(this));
        }
    }
}
