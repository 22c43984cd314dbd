using System;

namespace DesktopWidget_WPF.Model.DataBaseModel
{
    /// <summary>
    /// 倒数日；sqlite-net assigns _Id on insert, so leave it 0 on new objects.
    /// </summary>
    public class DBCountDownModel : BaseModel
    {
        public string Title { get; set; }

        /// <summary>
        /// 是否显示在桌面上
        /// </summary>
        public bool IsEnable { get; set; }

        public CountdownMode Type { get; set; }

        public DateTime DateModeDateTime { get; set; }

        public CountdownRepeatMode TimeModeRepeatMode { get; set; }

        public DateTime TimeModeDateTime { get; set; }

        public double BackgroundOpacity { get; set; }

        public string FontColor { get; set; }

        public string BackgroundColor { get; set; }

        public double Size { get; set; }
    }
}
