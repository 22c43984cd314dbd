/*
 * Lists the interactive desktop items fetched from a remote query config and drives setting one of
 * them as the live wallpaper. The shared settings view model holds the item list, the on/off
 * switch stored in DesktopWidgetSettingHelper, and the detail page that items navigate to. Each
 * item steps through SetStatus: InteractionSetClick checks VIP rights, then either starts at once
 * or downloads a zip with the item itself as download callback. Completed calls ExtractZip, which
 * unpacks into a per-item cache folder and calls DoStartInteractionDesktop. That method hands the
 * entry point to LiveWallpaperUtil and polls for the wallpaper process to reach Done or SetFailed.
 */
using DesktopWidget_WPF.Util;
using DesktopWidget_WPF.ViewModel;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using AttachmentKind = DesktopWidget_WPF.Resource.AttachmentKind;
using Utils = SearchPictureTool_WPF.Util.Utils;

namespace SearchPictureTool_WPF.ViewModel
{
    public class InteractionDesktopSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Lazily created single instance; every caller of GetInstance shares the same list, switch
        /// and detail page.
        /// </summary>
        private static InteractionDesktopSettingViewModel uniqueInstance;
        public static InteractionDesktopSettingViewModel GetInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new InteractionDesktopSettingViewModel();
            }
            return uniqueInstance;
        }

        private ObservableCollection<InteractionDesktopViewModel> interactionList { get; set; } = new ObservableCollection<InteractionDesktopViewModel>();
        public ObservableCollection<InteractionDesktopViewModel> InteractionList
        {
            get { return interactionList; }
            set
            {
                interactionList = value;
                OnPropertyChanged("InteractionList");
            }
        }

        /// <summary>
        /// Reused detail page: item clicks create it once and afterwards only swap its view model
        /// and rebind it.
        /// </summary>
        public InteractionDesktopDetailPage NavInteractionDesktopDetailPage { get; set; }

        /// <summary>
        /// No backing field here, so the switch always reflects whatever DesktopWidgetSettingHelper
        /// currently stores.
        /// </summary>
        public bool IsInteractionDesktopOn
        {
            get { return DesktopWidgetSettingHelper.IsInteractionDesktopOn; }
            set
            {
                DesktopWidgetSettingHelper.IsInteractionDesktopOn = value;
                OnPropertyChanged("IsInteractionDesktopOn");
            }
        }
        private ICommand interactionCheckBoxClickCommand;
        public ICommand InteractionCheckBoxClickCommand
        {
            get => interactionCheckBoxClickCommand ?? (interactionCheckBoxClickCommand = new CommandHandler(() => InteractionCheckBoxClick()));
        }
        /// <summary>
        /// Acts only when the switch reads off: it kills the running live wallpaper and puts the
        /// detail page's item back to Null, the only status from which InteractionSetClick will
        /// start again.
        /// </summary>
        private void InteractionCheckBoxClick()
        {
            if (!IsInteractionDesktopOn)
            {
                LiveWallpaperUtil.CloseLiveWallpaperByKill();
                if (NavInteractionDesktopDetailPage != null && NavInteractionDesktopDetailPage.vmInteractionDesktopViewModel != null)
                {
                    NavInteractionDesktopDetailPage.vmInteractionDesktopViewModel._SetStatus = InteractionDesktopViewModel.SetStatus.Null;
                }
            }
        }

        public InteractionDesktopSettingViewModel()
        {
        }
        /// <summary>
        /// Fetches only while the list is empty, so later calls keep the loaded items; after a
        /// failed fetch the list stays empty and the next call tries again.
        /// </summary>
        public async void Init()
        {
            if (InteractionList.Count == 0)
            {
                BaseQueryConfigModel interactionDesktopBase = await Communicator.GetQueryConfig(QueryConfigKey.stsq_pc_desktop_exe_config);
                // A null response or any code other than 200 counts as no network.
                if (interactionDesktopBase != null && interactionDesktopBase.code == 200)
                {
                    // The data string is JSON for the whole list; members marked JsonIgnore are
                    // computed or UI-only and are not filled from it.
                    InteractionList = JsonConvert.DeserializeObject<ObservableCollection<InteractionDesktopViewModel>>(interactionDesktopBase.data);
                }
                else
                {
                    Utils.SendToast(Utils.GetResource("No_Network"));
                }
            }
        }

    }

    public class InteractionDesktopViewModel : BaseViewModel, NetWork.DownloadCallback
    {
        /// <summary>
        /// Shared event bus used to switch off auto wallpaper change and to post toasts.
        /// </summary>
        private EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
        private string name { get; set; }
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        private string description { get; set; }
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }
        private bool isVIP { get; set; }
        public bool IsVIP
        {
            get { return isVIP; }
            set
            {
                isVIP = value;
                OnPropertyChanged("IsVIP");
            }
        }
        private bool isVIPForever { get; set; }
        public bool IsVIPForever
        {
            get { return isVIPForever; }
            set
            {
                isVIPForever = value;
                OnPropertyChanged("IsVIPForever");
            }
        }
        private AttachmentKind type { get; set; }
        public AttachmentKind Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }
        private string fileID { get; set; }
        /// <summary>
        /// Derived from the download address: the MD5 of InternetfilePath, computed on first read
        /// and cached. The local folder and zip names are built from it.
        /// </summary>
        [JsonIgnore]
        public string FileID
        {
            get
            {
                if (string.IsNullOrEmpty(fileID))
                {
                    fileID = Utils.MD5(InternetfilePath);
                }
                return fileID;
            }
        }
        private string thumbnailPath { get; set; }
        public string ThumbnailPath
        {
            get { return thumbnailPath; }
            set
            {
                thumbnailPath = value;
                OnPropertyChanged("ThumbnailPath");
                OnPropertyChanged("ThumbUrlBI");
            }
        }
        private string internetfilePath { get; set; }
        public string InternetfilePath
        {
            get { return internetfilePath; }
            set
            {
                internetfilePath = value;
                OnPropertyChanged("InternetfilePath");
            }
        }
        private string entryPoint { get; set; }=string.Empty;
        public string EntryPoint
        {
            get { return entryPoint; }
            set
            {
                entryPoint = value;
                OnPropertyChanged("EntryPoint");
            }
        }

        /// <summary>
        /// Extraction folder, LiveWallpaperCache\&lt;Type&gt;\&lt;FileID&gt;; for example FileID
        /// "abc" gives LiveWallpaperCache\&lt;Type&gt;\abc.
        /// </summary>
        [JsonIgnore] 
        public string LocalDirectoryPath
        {
            get
            {
                if (!string.IsNullOrEmpty(this.FileID) )
                {
                    return System.IO.Path.Combine(FolderPath.LiveWallpaperCache, Type.ToString(),FileID);
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// File inside the extraction folder that is handed to the live wallpaper; its existence is
        /// what marks an item as already installed.
        /// </summary>
        [JsonIgnore]
        public string LocalEntryPointFilePath
        {
            get
            {
                if (!string.IsNullOrEmpty(LocalDirectoryPath))
                {
                    return System.IO.Path.Combine(LocalDirectoryPath, EntryPoint);
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// One shared download folder per Type, named DownloadOriginal, next to the per-item
        /// extraction folders.
        /// </summary>
        [JsonIgnore]
        public string LocalZipSaveDirectoryPath
        {
            get
            {
                return System.IO.Path.Combine(FolderPath.LiveWallpaperCache, Type.ToString(), "DownloadOriginal");
            }
        }
        /// <summary>
        /// Downloaded archive, for example LiveWallpaperCache\&lt;Type&gt;\DownloadOriginal\abc.zip
        /// when FileID is "abc".
        /// </summary>
        [JsonIgnore]
        public string LocalZipSaveFilePath
        {
            get
            {
                if (!string.IsNullOrEmpty(FileID))
                {
                    return System.IO.Path.Combine(LocalZipSaveDirectoryPath, FileID+".zip");
                }
                return string.Empty;
            }
        }

        private System.Windows.Media.Imaging.BitmapImage thumbUrlBI { get; set; }
        /// <summary>
        /// Loaded once, at a width of 480, from the first non-empty ThumbnailPath and then cached.
        /// </summary>
        [JsonIgnore]
        public System.Windows.Media.Imaging.BitmapImage ThumbUrlBI
        {
            get
            {
                if (thumbUrlBI == null && !string.IsNullOrEmpty(ThumbnailPath))
                {
                    thumbUrlBI = DesktopWidget_WPF.Util.Utils.GetImgBitmapImage(ThumbnailPath,true, 480);
                }
                return thumbUrlBI;
            }
        }
       
        private SetStatus _setStatus { get; set; }
        [JsonIgnore]
        public SetStatus _SetStatus
        {
            get { return _setStatus; }
            set
            {
                _setStatus = value;
                OnPropertyChanged("_SetStatus");
            }
        }
        /// <summary>
        /// Progress of setting one item: Null is idle, and the Download, Unzip and Set steps end in
        /// Done or in one of the Failed values.
        /// </summary>
        public enum SetStatus
        {
            Null ,
            Download ,
            Unzip ,
            Set ,
            Done ,
            DownloadFailed ,
            UnzipFailed,
            SetFailed
        }
        private int downloadProgressPercentage { get; set; }
        [JsonIgnore]
        public int DownloadProgressPercentage
        {
            get { return downloadProgressPercentage; }
            set
            {
                downloadProgressPercentage = value;
                OnPropertyChanged("DownloadProgressPercentage");
            }
        }
        private ICommand interactionSetClickCommand;
        [JsonIgnore]
        public ICommand InteractionSetClickCommand
        {
            get => interactionSetClickCommand ?? (interactionSetClickCommand = new CommandHandler(() => InteractionSetClick()));
        }
        /// <summary>
        /// Ignored unless the item is idle (Null), so repeated clicks can't start a second download
        /// or setup.
        /// </summary>
        private async void InteractionSetClick()
        {
            if (_SetStatus!= InteractionDesktopViewModel.SetStatus.Null)
            {
                return;
            }
            // A VIP item needs a logged-in user with running VIP; a forever-VIP item also needs
            // the user to hold forever VIP. Otherwise the user is sent to login or VIP and nothing
            // is set.
            if (IsVIP)
            {
                if (MainWindow.loginSuccessfulViewModel == null || !MainWindow.loginSuccessfulViewModel.IsLogin || !MainWindow.loginSuccessfulViewModel.IsVipRunning)
                {
                    await GoLoginOrVip();
                    return;
                }
                else if (IsVIPForever && !MainWindow.loginSuccessfulViewModel.IsVIPForever)
                {
                    await GoLoginOrVip();
                    return;
                }
            }
            // Local resources and items whose entry point is already extracted skip the download.
            if (this.Type== AttachmentKind.LOCALRESOURCE|| System.IO.File.Exists(LocalEntryPointFilePath))
            {
                DoStartInteractionDesktop();
                return;
            }
            if (!System.IO.Directory.Exists(LocalZipSaveDirectoryPath))
            {
                System.IO.Directory.CreateDirectory(LocalZipSaveDirectoryPath);
            }
            // The download runs with this item as the callback, so ProgressChanged and Completed
            // come back here; the status changes to Download once the call returns.
            NetWork.DownloadFile(InternetfilePath, LocalZipSaveFilePath, "InteractionDesktopViewModel", this);
            _SetStatus = InteractionDesktopViewModel.SetStatus.Download;
        }



        /// <summary>
        /// Shows the VIP or forever-VIP message and waits 500 ms. The modal login window opens only
        /// for a user who is not logged in; a logged-in non-VIP user sees only the message.
        /// </summary>
        private async System.Threading.Tasks.Task GoLoginOrVip()
        {
            if (IsVIPForever)
            {
                Utils.SendToast(Utils.GetResource("VIP_Forever_Resource"));
            }
            else
            {
                Utils.SendToast(Utils.GetResource("VIP_Resource"));
            }
            await System.Threading.Tasks.Task.Delay(500);
            if (MainWindow.loginSuccessfulViewModel == null || !MainWindow.loginSuccessfulViewModel.IsLogin)
            {
                new WebViewWindow(DrawerItemType.Login.ToString()) { Owner = App._MainWindow }.ShowDialog();
            }
        }


        /// <summary>
        /// Publishes progress only on multiples of 5, such as 5, 10 or 15, which limits how often
        /// the bound UI is notified.
        /// </summary>
        public void ProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage % 5 == 0)
            {
                DownloadProgressPercentage = e.ProgressPercentage;
            }
        }
        /// <summary>
        /// Download finished; extraction starts from here.
        /// </summary>
        public async void Completed(object sender, AsyncCompletedEventArgs e)
        {
            ExtractZip();
        }
        /// <summary>
        /// Returns true when setup was started and false when extraction threw. An entry point that
        /// already exists skips extraction.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExtractZip()
        {
           
            if (System.IO.File.Exists(LocalEntryPointFilePath))
            {
                DoStartInteractionDesktop();
                return true;
            }
            try
            {
                // Clears any earlier extraction first, because ExtractToDirectory throws when a
                // file it writes already exists.
                if (System.IO.Directory.Exists(LocalDirectoryPath))
                {
                    System.IO.Directory.Delete(LocalDirectoryPath, true);
                }
                System.IO.Compression.ZipFile.ExtractToDirectory(LocalZipSaveFilePath, LocalDirectoryPath);
                _SetStatus= InteractionDesktopViewModel.SetStatus.Unzip;
                await System.Threading.Tasks.Task.Delay(2000);
                DoStartInteractionDesktop();
                return true;
            }
            catch (System.Exception e)
            {

                // Any extraction error is shown as a toast and leaves the item in UnzipFailed.
                Utils.SendToast(e.Message);
                _SetStatus = InteractionDesktopViewModel.SetStatus.UnzipFailed;
                return false;
            }
            
        }



        /// <summary>
        /// Moves the item through Set and ends in Done, SetFailed, or Null if the user cancels.
        /// </summary>
        private async void DoStartInteractionDesktop()
        {
            _SetStatus = InteractionDesktopViewModel.SetStatus.Set;
            await System.Threading.Tasks.Task.Delay(2000);
            // A live wallpaper or automatic wallpaper change conflicts with this, so the user must
            // confirm turning them off.
            if (SettingHelper.IsLiveWallpaperOpen || SettingHelper.AutoChangeWallpaper)
            {
                bool? r= new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Interaction_Desktop_Cancel_Other"), MessageBoxButton.OKCancel) { Owner =App._MainWindow }.ShowDialog();
                // Only an explicit false result cancels; true or null continues.
                if (r ==false)
                {
                    _SetStatus= InteractionDesktopViewModel.SetStatus.Null;
                    return;
                }
                SettingHelper.IsLiveWallpaperOpen = false;
                SettingHelper.AutoChangeWallpaper = false;
                LiveWallpaperUtil.CloseLiveWallpaperByKill();
                // Tells listeners that automatic change is now off, passing the current interval
                // with it.
                eventBus.Post(new Event.AutoChangeWallpaperEvent() { isOn = SettingHelper.AutoChangeWallpaper, elapsed = SettingHelper.AutoChangeInterval }, TimeSpan.Zero);
            }
            bool isNotifyLiveWallpaper = true;
            if (this.Type== AttachmentKind.LOCALRESOURCE)
            {
                // Local resources play straight from their stored path and are never downloaded or
                // extracted.
                LiveWallpaperUtil.SetLiveWallpaperAsync(this.InternetfilePath, fileID, isNotifyLiveWallpaper);
            }
            else
            {
                if (!System.IO.File.Exists(LocalEntryPointFilePath))
                {
                    eventBus.Post(new Event.ToastEvent() { ToastText = Utils.GetResource("Interaction_Desktop_SetStatus_Local_EntryPoint_NotExist") }, TimeSpan.Zero);
                    _SetStatus = InteractionDesktopViewModel.SetStatus.SetFailed;
                    return;
                }
                LiveWallpaperUtil.SetLiveWallpaperAsync(LocalEntryPointFilePath, fileID, isNotifyLiveWallpaper);
            }
            
            // Polls every 2 s, at most 5 times (about 10 s), for the LiveWallpaper_Core process.
            // Once it appears, waits another 2 s and reports Done; otherwise SetFailed.
            for (int i = 0; i < 5; i++)
            {
                await System.Threading.Tasks.Task.Delay(2000);
                if (System.Diagnostics.Process.GetProcessesByName("LiveWallpaper_Core").Count()>0)
                {
                    await System.Threading.Tasks.Task.Delay(2000);
                    _SetStatus = InteractionDesktopViewModel.SetStatus.Done;
                    return;
                }
            }
            _SetStatus = InteractionDesktopViewModel.SetStatus.SetFailed;
        }

        private ICommand interactionClickCommand;
        [JsonIgnore]
        public ICommand InteractionClickCommand
        {
            get => interactionClickCommand ?? (interactionClickCommand = new CommandHandler(() => InteractionClick()));
        }

        /// <summary>
        /// Works out the status to show first: Done when the switch is on and the stored entry
        /// point path equals this item's, else Null. Then opens or refreshes the shared detail page
        /// for this item.
        /// </summary>
        private void InteractionClick()
        {
            if (Constants.interactionDesktopSettingViewModel.IsInteractionDesktopOn && DesktopWidgetSettingHelper.InteractionDesktopLocalEntryPointFilePath == LocalEntryPointFilePath)
            {
                _SetStatus = InteractionDesktopViewModel.SetStatus.Done;
            }
            else
            {
                _SetStatus = InteractionDesktopViewModel.SetStatus.Null;
            }
            object f = App._MainWindow.mainFrame.Content;
            InteractionDesktopSettingPage p = f as InteractionDesktopSettingPage;
            // From the settings page, the detail page is created once or rebound to this item,
            // then navigated to on the page's UI thread.
            if (p != null)
            {
                Utils.RunOnUIThread(p.Dispatcher, () => {
                    if (Constants.interactionDesktopSettingViewModel.NavInteractionDesktopDetailPage == null)
                    {
                        Constants.interactionDesktopSettingViewModel.NavInteractionDesktopDetailPage = new InteractionDesktopDetailPage(this);
                    }
                    else
                    {
                        Constants.interactionDesktopSettingViewModel.NavInteractionDesktopDetailPage.vmInteractionDesktopViewModel = this;
                        Constants.interactionDesktopSettingViewModel.NavInteractionDesktopDetailPage.InitBinding();
                    }
                    NavigationService.GetNavigationService(p).Navigate(Constants.interactionDesktopSettingViewModel.NavInteractionDesktopDetailPage);
                });
            }
            else if(App._MainWindow.mainFrame.Content is InteractionDesktopDetailPage)
            {
                if (Constants.interactionDesktopSettingViewModel.NavInteractionDesktopDetailPage != null)
                {
                    Constants.interactionDesktopSettingViewModel.NavInteractionDesktopDetailPage.vmInteractionDesktopViewModel = this;
                    Constants.interactionDesktopSettingViewModel.NavInteractionDesktopDetailPage.InitBinding();
                }
            }
           
        }
        public InteractionDesktopViewModel() { }
    }
}
