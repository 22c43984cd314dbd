/*
 * Backs the person settings page. PeoList fills 30 records at a time, newest first, from DBPeoDao;
 * UsedPeoList is reloaded in full; and the rotation choice is written straight through to
 * DesktopWidgetSettingHelper. Each PeoItemViewModel wraps one DBPeoModel and saves it when its use
 * flag is toggled.
 */
using DesktopWidget_WPF.Model.DataBaseModel;
using DesktopWidget_WPF.Util;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DesktopWidget_WPF.ViewModel
{
    /// <summary>
    /// 桌面人物设置页：全部人物（分页加载）、正在使用的人物、从本地添加、自动切换间隔
    /// </summary>
    public class DesktopPeoSettingPageViewModel : BaseViewModel
    {
        private const int PageSize = 30;

        /// <summary>
        /// 正在加载，期间不再开始新的加载
        /// </summary>
        public bool isLoad = false;

        public ObservableCollection<PeoItemViewModel> PeoList { get; } = new ObservableCollection<PeoItemViewModel>();

        public ObservableCollection<PeoItemViewModel> UsedPeoList { get; } = new ObservableCollection<PeoItemViewModel>();

        /// <summary>
        /// There is one label per CirculateMinuteList entry in the same order, so a selected index
        /// here equals DesktopPeoCirculateIndex. An entry of 0 gets the no-switch label.
        /// </summary>
        public List<string> CirculateList { get; } = PeoFrameViewModel.CirculateMinuteList.Select(p => p == 0 ? "不自动切换" : "每" + p + "分钟切换").ToList();

        public int PeoCirculateIndex
        {
            get => DesktopWidgetSettingHelper.DesktopPeoCirculateIndex;
            set
            {
                // The setting's setter raises StaticPropertyChanged, which makes a loaded PeoFrame
                // restart its timer with the new interval.
                DesktopWidgetSettingHelper.DesktopPeoCirculateIndex = value;
                OnPropertyChanged("PeoCirculateIndex");
            }
        }

        private ICommand localAddCommand;
        public ICommand LocalAddCommand => localAddCommand ?? (localAddCommand = new CommandHandler(LocalAdd));

        /// <summary>
        /// 重新从第一页加载
        /// </summary>
        public void Init()
        {
            // Clearing first makes LoadData start again at offset 0.
            PeoList.Clear();
            LoadData();
        }

        /// <summary>
        /// 加载下一页
        /// </summary>
        public async void LoadData()
        {
            if (isLoad)
            {
                return;
            }
            isLoad = true;
            // PeoList.Count is the offset: after two pages it is 60, so the next query skips 60
            // and takes 30. An empty page adds nothing and leaves the offset unchanged.
            List<DBPeoModel> list = await App.dBPeoDao.GetModelListDBAsync(PeoList.Count, PageSize);
            foreach (var item in list)
            {
                PeoList.Add(new PeoItemViewModel(item));
            }
            isLoad = false;
        }

        /// <summary>
        /// 加载正在使用的人物
        /// </summary>
        public async void LoadUsedData()
        {
            List<DBPeoModel> list = await App.dBPeoDao.GetAllUsedListDBAsync();
            // The list is cleared only after the query returns, so the old list stays visible
            // while it runs.
            UsedPeoList.Clear();
            foreach (var item in list)
            {
                UsedPeoList.Add(new PeoItemViewModel(item));
            }
        }

        /// <summary>
        /// 从本地选择图片添加为人物，添加后即使用
        /// </summary>
        private async void LocalAdd()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                Filter = "图片|*.png;*.gif;*.jpg;*.jpeg;*.bmp",
            };
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }
            foreach (string file in openFileDialog.FileNames)
            {
                DBPeoModel model = new DBPeoModel { FilePath = file, IsUsed = true };
                // Each file is saved as a new used record. A result of -1 means the save failed,
                // and that file is left out of PeoList. UsedPeoList is not updated here.
                if (await App.dBPeoDao.UpdateOrInsertModelListDBAsync(model) >= 0)
                {
                    // Inserted at the top to match the newest-first order of the paged list.
                    PeoList.Insert(0, new PeoItemViewModel(model));
                }
            }
        }
    }

    /// <summary>
    /// 一个人物；UseCommand 切换是否使用并保存
    /// </summary>
    public class PeoItemViewModel : BaseViewModel
    {
        private readonly DBPeoModel model;

        public string FilePath => model.FilePath;

        public bool IsUsed
        {
            get { return model.IsUsed; }
            set
            {
                model.IsUsed = value;
                OnPropertyChanged("IsUsed");
            }
        }

        private ICommand useCommand;
        public ICommand UseCommand => useCommand ?? (useCommand = new CommandHandler(Use));

        public PeoItemViewModel(DBPeoModel model)
        {
            this.model = model;
        }

        private async void Use()
        {
            // The flag flips and notifies before the save. The save stamps a new modify_time, and
            // if it fails the in-memory flag stays changed.
            IsUsed = !IsUsed;
            await App.dBPeoDao.UpdateOrInsertModelListDBAsync(model);
        }
    }
}
