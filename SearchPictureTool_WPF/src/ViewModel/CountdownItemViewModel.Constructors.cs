/*
 * Builds countdown view models in three ways: a fresh item whose date and time both start at the
 * current moment, an item filled property by property from a database record, and a copy. The copy
 * goes through BuildModel and then the record constructor. It gets only the values that
 * constructor assigns, and anything else keeps its default.
 */
using DesktopWidget_WPF.Model.DataBaseModel;
using System;

namespace SearchPictureTool_WPF.ViewModel
{
    public partial class CountdownItemViewModel
    {
        /// <summary>
        /// 新的倒数日，日期和时刻从现在开始
        /// </summary>
        public CountdownItemViewModel()
        {
            this.DateModeDateTime = DateTime.Now;
            this.TimeModeDateTime = DateTime.Now;
        }

        /// <summary>
        /// 从数据库记录建立
        /// </summary>
        public CountdownItemViewModel(DBCountDownModel model)
        {
            this._Id = model._Id;
            this.Title = model.Title;
            this.IsEnable = model.IsEnable;
            this.Type = model.Type;
            this.DateModeDateTime = model.DateModeDateTime;
            this.TimeModeRepeatMode = model.TimeModeRepeatMode;
            this.TimeModeDateTime = model.TimeModeDateTime;
            this.BackgroundOpacity = model.BackgroundOpacity;
            this.FontColor = model.FontColor;
            this.BackgroundColor = model.BackgroundColor;
            this.Size = model.Size;
        }

        /// <summary>
        /// 副本：编辑对话框和桌面窗口各用自己的一份
        /// </summary>
        public CountdownItemViewModel(CountdownItemViewModel other) : this(other.BuildModel())
        {
        }
    }
}
