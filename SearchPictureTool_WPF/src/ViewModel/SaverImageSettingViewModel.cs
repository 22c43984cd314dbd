/*
 * Holds the screen-saver image settings. The start-time and change-interval selections are indexes
 * into shared constant lists, and each is persisted through SaversSettingHelper. The constructor
 * first copies the stored indexes into the view model. It then starts an unawaited fetch of the
 * screen-saver theme config, which fills ImageTypeList and afterwards calls the registered
 * callback. The view can use that callback to restore its previous selection once the list has
 * items.
 */
using ScreenSaver_WPF.Resource;
using ScreenSaver_WPF.Util;
using SearchPictureTool_WPF.Resource;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static ScreenSaver_WPF.Util.SaversSettingHelper;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Util;
using static ScreenSaver_WPF.Resource.Constants;

namespace SearchPictureTool_WPF.ViewModel
{
    public class SaverImageSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing store for ImageTypeList. Assigning it directly raises no property change.
        /// </summary>
        public ObservableCollection<SourceListKindViewModel> imageTypeList { get; set; } = new ObservableCollection<SourceListKindViewModel>();
        public ObservableCollection<SourceListKindViewModel> ImageTypeList { get => imageTypeList; set
            {
                imageTypeList = value;
                OnPropertyChanged("ImageTypeList");
            }
        }

        /// <summary>
        /// 屏保开始时间列表
        /// </summary>
        public List<int> SaverStartTimeList { get; } = ScreenSaver_WPF.Resource.Constants.SaverStartTimeList;
        /// 屏保开始时间列表索引
        private int saverStartTimeListSelectedIndex { get; set; }
        public int SaverStartTimeListSelectedIndex
        {
            get => saverStartTimeListSelectedIndex;
            set
            {
                saverStartTimeListSelectedIndex = value;
                // Writes to the setting only when the index differs. So when the constructor seeds
                // the value from the setting itself, nothing is written back.
                if (SaversSettingHelper.SaverStartTimeListSelectedIndex != saverStartTimeListSelectedIndex)
                {
                    SaversSettingHelper.SaverStartTimeListSelectedIndex = saverStartTimeListSelectedIndex;
                }
                OnPropertyChanged("SaverStartTimeListSelectedIndex");
            }
        }
        /// <summary>
        /// 屏保间隔时间列表
        /// </summary>
        public List<string> SaverChangeIntervalList { get; } = ScreenSaver_WPF.Resource.Constants.SaverChangeIntervalList;
        /// <summary>
        /// 屏保间隔时间列表索引
        /// </summary>
        private int saverChangeIntervalListSelectedIndex { get; set; }
        public int SaverChangeIntervalListSelectedIndex
        {
            get => saverChangeIntervalListSelectedIndex;
            set
            {
                saverChangeIntervalListSelectedIndex = value;
                if (SaversSettingHelper.SaverChangeIntervalListSelectedIndex != saverChangeIntervalListSelectedIndex)
                {
                    SaversSettingHelper.SaverChangeIntervalListSelectedIndex = saverChangeIntervalListSelectedIndex;
                }
                OnPropertyChanged("SaverChangeIntervalListSelectedIndex");
            }
        }

        public SaverImageSettingViewModel()
        {
            // Seeding through the public setters raises notifications and makes the comparisons
            // above find equal values.
            SaverStartTimeListSelectedIndex = SaversSettingHelper.SaverStartTimeListSelectedIndex;
            SaverChangeIntervalListSelectedIndex = SaversSettingHelper.SaverChangeIntervalListSelectedIndex;
            InitData();
        }

        private async void InitData()
        {
            var config = await Communicator.GetQueryConfig(QueryConfigKey.stsq_pc_screen_safe_theme_config);
            if (config != null)
            {
                if (config.code == 200)
                {
                    var themConfig = JsonConvert.DeserializeObject<SaverThemeConfigModel[]>(config.data);
                    foreach (var item in themConfig)
                    {
                        ImageTypeList.Add(new SourceListKindViewModel(){ 
                            kindName = item.name ,
                            imageUrl = item.imageUrl //作用：可以加载图片
                        });
                    }

                    //数据加载完成后 再设置上次选中的值
                    if (imageTypeListViewLoadCallback != null)
                    {
                        // The callback fires only if it was registered before the fetch finished
                        // and the response had code 200. Registering later means onLoad is never
                        // called for this load.
                        imageTypeListViewLoadCallback.onLoad();
                    }
                }
            }
        }

        /// <summary>
        /// Holds only one callback; each SetChangeSaverCallback_Image call replaces the previous
        /// one.
        /// </summary>
        private ImageTypeListViewLoadCallback imageTypeListViewLoadCallback;
        public void SetChangeSaverCallback_Image(ImageTypeListViewLoadCallback imageTypeListViewLoadCallback)
        {
            this.imageTypeListViewLoadCallback = imageTypeListViewLoadCallback;
        }
        public interface ImageTypeListViewLoadCallback
        {
            void onLoad();
        }
    }
}
