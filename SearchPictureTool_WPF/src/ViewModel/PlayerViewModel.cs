/*
 * Holds the state behind the bottom player bar. The playback switch, audio, interval and loop mode
 * are thin wrappers over SettingHelper, so every read goes to the stored settings and every write
 * saves at once. GetPlayList fills either the play list, with matching raw records in CollectList,
 * or the timed list. The timed list is paged by timingIndex, which is reset to 0 to start over.
 * Turning playback on or off posts AutoChangeWallpaperEvent.
 */
using EventBus;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 主窗口底部播放器：播放列表（PlayerList）与定时壁纸列表（TimingList）、自动切换状态、声音和循环模式
    /// </summary>
    public class PlayerViewModel : BaseViewModel
    {
        /// <summary>
        /// CirculateMode stores these names as strings, not the enum values.
        /// </summary>
        public enum circulateModeEnum
        {
            circulate,
            random
        }

        private DBImageCollectDao dBImageCollectDao = new DBImageCollectDao();

        /// <summary>
        /// 播放列表，与 CollectList 一一对应
        /// </summary>
        public ObservableCollection<PlayListViewModel> PlayListViewModelList { get; } = new ObservableCollection<PlayListViewModel>();

        /// <summary>
        /// Filled in the same loop and order as PlayListViewModelList, so index i in both refers to
        /// the same record.
        /// </summary>
        public ObservableCollection<DBImageCollectModel> CollectList { get; } = new ObservableCollection<DBImageCollectModel>();

        /// <summary>
        /// 定时壁纸列表，按 SettingHelper 中定时壁纸的类型、来源、主题和标签获取
        /// </summary>
        public ObservableCollection<PlayListViewModel> TimingListViewModelList { get; } = new ObservableCollection<PlayListViewModel>();

        /// <summary>
        /// 定时壁纸列表已获取的页数，置0后重新获取
        /// </summary>
        public int timingIndex { get; set; }

        /// <summary>
        /// 是否自动切换壁纸；开停都发 AutoChangeWallpaperEvent，App 据此开停换壁纸计时
        /// </summary>
        public bool IsPlay
        {
            get { return SettingHelper.AutoChangeWallpaper; }
            set
            {
                SettingHelper.AutoChangeWallpaper = value;
                OnPropertyChanged("IsPlay");
                // Posted on every set, even when the value does not change, with the current
                // interval as elapsed.
                SimpleEventBus.GetDefaultEventBus().Post(new AutoChangeWallpaperEvent { isOn = value, elapsed = SettingHelper.AutoChangeInterval }, TimeSpan.Zero);
            }
        }

        public bool IsPlayAudio
        {
            get { return SettingHelper.IsPlayAudio; }
            set { SettingHelper.IsPlayAudio = value; OnPropertyChanged("IsPlayAudio"); }
        }

        /// <summary>
        /// 切换间隔（秒）
        /// </summary>
        public int AutoChangeIntervalIndex
        {
            // Despite the name, this is the interval value itself, the same number IsPlay sends as
            // elapsed.
            get { return SettingHelper.AutoChangeInterval; }
            set { SettingHelper.AutoChangeInterval = value; OnPropertyChanged("AutoChangeIntervalIndex"); }
        }

        private bool isNextEnable = true;
        public bool IsNextEnable
        {
            get { return isNextEnable; }
            set { isNextEnable = value; OnPropertyChanged("IsNextEnable"); }
        }

        public string CirculateMode
        {
            // Defaults to "circulate" when the setting has never been written.
            get { return SettingHelper.Get<string>("CirculateMode", circulateModeEnum.circulate.ToString()); }
            set { SettingHelper.Set("CirculateMode", value); OnPropertyChanged("CirculateMode"); }
        }

        public void ChangeCirculateMode()
        {
            // Only an exact "circulate" turns into "random"; any other stored value, including an
            // unknown one, becomes "circulate".
            CirculateMode = CirculateMode == circulateModeEnum.circulate.ToString() ? circulateModeEnum.random.ToString() : circulateModeEnum.circulate.ToString();
        }

        /// <summary>
        /// 播放器栏从暂停开始切换时，切换的是播放列表；已在切换（如启动时同步间隔框）时保持原来的列表
        /// </summary>
        public void ChangeIsPlay(bool isPlay)
        {
            // The source changes only on an off-to-on switch. The IsPlay set that follows saves
            // the flag and posts the event.
            if (isPlay && !IsPlay)
                SettingHelper.PlayerListSource = "PlayerList";
            IsPlay = isPlay;
        }

        public async Task GetPlayList(string listSource)
        {
            // Any source other than "PlayerList" loads the timed list.
            if (listSource == "PlayerList")
            {
                ObservableCollection<DBImageCollectModel> playList = await dBImageCollectDao.QueryImageCollectListDBGetPlayListAsync();
                // Both lists are emptied before the null check, so a null result leaves them empty
                // rather than stale.
                PlayListViewModelList.Clear();
                CollectList.Clear();
                if (playList == null)
                {
                    return;
                }
                foreach (var item in playList)
                {
                    // 网络动态壁纸是否已收藏以收藏记录为准
                    if (item.lv_isInternetRes)
                    {
                        // This makes one extra query per network live item. The result overwrites
                        // iscollect on the record itself before the view model reads it.
                        var collectItems = await DBImageCollectDao.QueryImageCollectListDBByInternetfilePathAsync(item.lv_internetfilePath);
                        item.iscollect = collectItems != null && collectItems.Count > 0;
                    }
                    CollectList.Add(item);
                    PlayListViewModelList.Add(new PlayListViewModel(item));
                }
            }
            else
            {
                await GetTimingList();
            }
        }

        /// <summary>
        /// 网络来源按页追加，收藏与本地来源一次取完；timingIndex 为0时重新获取
        /// </summary>
        private async Task GetTimingList()
        {
            int kindIndex = SettingHelper.TimingWallpaperKindIndex;
            int sourceIndex = SettingHelper.TimingWallpaperSourceIndex;
            // With timingIndex 0 the list restarts. After the first call only the network source
            // (0) fetches more, because the collected and local sources load everything at once.
            // Example: sourceIndex 2 with timingIndex 1 returns with no change.
            if (timingIndex == 0)
            {
                TimingListViewModelList.Clear();
            }
            else if (sourceIndex != 0)
            {
                return;
            }
            List<PlayListViewModel> items = new List<PlayListViewModel>();
            // A stored theme equal to this serialized one-entry list, or an empty setting, sends
            // an empty theme string to the random-wallpaper request.
            string randomTheme = JsonConvert.SerializeObject(new List<string>() { Utils.GetResource("Public_Random") });
            switch (sourceIndex)
            {
                case 0:
                    if (kindIndex == 0)
                    {
                        string themes = SettingHelper.TimingWallpaperThemeName;
                        PcScreenModel pcScreenModel = await Communicator.GetPcRadomWallpaper(20, string.IsNullOrEmpty(themes) || themes == randomTheme ? "" : themes);
                        if (pcScreenModel != null && pcScreenModel.data != null)
                        {
                            items.AddRange(pcScreenModel.data.Select(p => new PlayListViewModel(p)));
                        }
                    }
                    else
                    {
                        // 热门、最新、最热依次为排序0、1、2，随机取其一后打乱
                        string[] sortThemes = { Utils.GetResource("Public_host"), Utils.GetResource("Public_Newest"), Utils.GetResource("Public_Hotest") };
                        // The theme setting is a JSON string array, and only its first entry is
                        // matched against the three sort labels. Example: a first entry equal to
                        // the Newest label gives sortType 1, while no match or no entries gives -1
                        // and a random sort of 0 to 2.
                        string[] themeNames = JsonConvert.DeserializeObject<string[]>(string.IsNullOrEmpty(SettingHelper.TimingWallpaperThemeName) ? "[]" : SettingHelper.TimingWallpaperThemeName);
                        int sortType = themeNames.Length > 0 ? Array.IndexOf(sortThemes, themeNames[0]) : -1;
                        bool isRandom = sortType == -1;
                        // timingIndex is passed as the page, so each call asks for the next page.
                        LiveWpListModel liveWpListModel = await Communicator.GetLiveWpList(1, string.Empty, isRandom ? new Random().Next(0, 3) : sortType, timingIndex);
                        if (liveWpListModel != null && liveWpListModel.data != null)
                        {
                            items.AddRange(liveWpListModel.data.Select(p => new PlayListViewModel(new LiveWallpaperListViewModel(p))));
                        }
                        if (isRandom)
                        {
                            // Shuffling by fresh GUIDs only mixes the items of this one page.
                            items = items.OrderBy(p => Guid.NewGuid()).ToList();
                        }
                    }
                    break;
                case 1:
                    if (kindIndex == 0)
                    {
                        // An unknown tag name adds nothing.
                        DBCollectTagModel tag = await new DBCollectTagDao().QueryCollectTagByTagNameAsync(SettingHelper.TimingWallpaperTagName);
                        if (tag != null)
                        {
                            var collectList = await DBImageCollectDao.QueryImageCollectListDBByCollectTagAsync(tag._Id);
                            items.AddRange(collectList.Select(p => new PlayListViewModel(p)));
                        }
                    }
                    else
                    {
                        // Asks for all collected live records by passing 0 and int.MaxValue as the
                        // range.
                        var liveList = await DBImageCollectDao.QueryImageCollectListDBGetLiveAsync(0, int.MaxValue);
                        items.AddRange(liveList.Select(p => new PlayListViewModel(p)));
                    }
                    break;
                default:
                    // Covers source 2 and any other value. Kind 0 loads local images, and every
                    // other kind loads local live wallpapers.
                    var localList = kindIndex == 0 ? await DBHelper._DBLocalResDao.QueryAllImageAsync() : await DBHelper._DBLocalResDao.QueryAllLiveAsync();
                    if (localList != null)
                    {
                        items.AddRange(localList.Select(p => new PlayListViewModel(p)));
                    }
                    break;
            }
            foreach (var item in items)
            {
                TimingListViewModelList.Add(item);
            }
            // Advanced even when nothing was fetched, so the next network call asks for the
            // following page.
            timingIndex++;
        }
    }
}
