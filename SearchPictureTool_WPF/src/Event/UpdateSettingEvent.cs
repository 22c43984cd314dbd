/*
 * Holds two payload classes. Each has a parameterless constructor that leaves its view-model field
 * null and one that stores the given view model.
 */
using SearchPictureTool_WPF.ViewModel;

namespace SearchPictureTool_WPF.Event
{
    public class UpdateSettingEvent
    {
        // 传空 为 轮播图
        public PlayerViewModel playerViewModel;
        public UpdateSettingEvent()
        {
        }
        public UpdateSettingEvent(PlayerViewModel playerViewModel)
        {
            this.playerViewModel = playerViewModel;
        }

    }

    /// <summary>
    /// Same pattern as UpdateSettingEvent, but holding a SettingViewModel in a public field.
    /// </summary>
    public class ReUpdateSettingEvent
    {
        public SettingViewModel settingViewModel;
        public ReUpdateSettingEvent() { }
        public ReUpdateSettingEvent(SettingViewModel settingViewModel )
        {
            this.settingViewModel = settingViewModel;
        }

    }
}
