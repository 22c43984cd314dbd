/*
 * Shows the user's own image and video files as wallpaper tiles, backed by rows in the local
 * resource database. LocalResPageViewModel is a shared single instance whose display list mixes
 * LocalAddViewModel tiles with LocalResViewModel entries. LocalAddViewModel adds picked files to
 * the database and the list. Each LocalResViewModel rebuilds a missing thumbnail, flags a vanished
 * file with InvalidationVisibility, and can delete itself, open the file, set it as a static or
 * live wallpaper, or join the player play list. DelInvalidLocalRes removes entries whose files are
 * gone from both the database and the list.
 */
using DesktopWidget_WPF.ViewModel;
using Microsoft.WindowsAPICodePack.Shell;
using QRCoder;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    public class LocalResViewModel : BaseViewModel
    {
        private LocalResType localResType { get; set; }
        public LocalResType LocalResType
        {
            get { return localResType; }
            set
            {
                localResType = value;
                OnPropertyChanged("LocalResType");
            }
        }
        private string fileID { get; set; }
        public string FileID
        {
            get { return fileID; }
            set
            {
                fileID = value;
                OnPropertyChanged("FileID");
            }
        }
        private string filePath { get; set; }
        public string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                OnPropertyChanged("FilePath");
            }
        }
        private string fileName { get; set; }
        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value;
                OnPropertyChanged("FileName");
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
            }
        }
        public ImageSource thumbnail { get; set; }
        public ImageSource Thumbnail
        {
            get { return thumbnail; }
            set
            {
                thumbnail = value;
                OnPropertyChanged("Thumbnail");
            }
        }

        /// <summary>
        /// Visible when the file at FilePath is missing; each command below checks the file again
        /// and updates this.
        /// </summary>
        public Visibility invalidationVisibility { get; set; } = Visibility.Collapsed;
        public Visibility InvalidationVisibility
        {
            get { return invalidationVisibility; }
            set
            {
                invalidationVisibility = value;
                OnPropertyChanged("InvalidationVisibility");
            }
        }

        private ICommand deleteResCommand;
        public ICommand DeleteResCommand
        {
            get => deleteResCommand ?? (deleteResCommand = new CommandHandler(() => DeleteRes()));
        }
        /// <summary>
        /// Deletes the database row by FileID, then removes this entry from the shared page list.
        /// </summary>
        private void DeleteRes()
        {
            DBHelper._DBLocalResDao.DeleteResByFileID(FileID);
            Constants.localResPageViewModel.LocalResDisplayList.Remove(this);
        }

        private ICommand setWallpaperCommand;
        public ICommand WallpaperClickCommand
        {
            get => setWallpaperCommand ?? (setWallpaperCommand = new CommandHandler(() => WallpaperClick()));
        }
        /// <summary>
        /// Opens the file with its default application. Despite the names, WallpaperClickCommand
        /// runs this method and SetWallpaperCommand runs SetWallpaper.
        /// </summary>
        private async void WallpaperClick()
        {
            if (!File.Exists(FilePath))
            {
                Utils.SendToast(Utils.GetResource("Live_Wallpaper_File_Not_Exist"));
                InvalidationVisibility = Visibility.Visible;
                return;
            }
            InvalidationVisibility = Visibility.Collapsed;
            Process.Start(FilePath);

        }

        private ICommand wallpaperClickCommand;
        public ICommand SetWallpaperCommand
        {
            get => wallpaperClickCommand ?? (wallpaperClickCommand = new CommandHandler(() => SetWallpaper()));
        }

        private async void SetWallpaper()
        {
            if (!File.Exists(FilePath))
            {
                Utils.SendToast(Utils.GetResource("Live_Wallpaper_File_Not_Exist"));
                InvalidationVisibility = Visibility.Visible;
                return;
            }
            InvalidationVisibility = Visibility.Collapsed;
            // Images become the static desktop wallpaper; every other type goes to the live
            // wallpaper, with notification off.
            if (LocalResType == LocalResType.IMAGE)
            {
                await DesktopWallpaperUtil.SetDesktopWallpaper(FilePath);
            }
            else
            {
                await LiveWallpaperUtil.SetLiveWallpaperAsync(FilePath, FileID, false);
            }
        }

        private ICommand addToPlayListCommand;
        public ICommand AddToPlayListCommand
        {
            get => addToPlayListCommand ?? (addToPlayListCommand = new CommandHandler(() => AddToPlayList()));
        }

        private DBImageCollectDao dBImageCollectDao = new DBImageCollectDao();
        /// <summary>
        /// Returns -1 when the file is missing or the list is full, 1 when added, and 0 for a
        /// duplicate or any other DAO failure.
        /// </summary>
        private async Task<int> AddToPlayList()
        {
            if (!File.Exists(FilePath))
            {
                Utils.SendToast(Utils.GetResource("Live_Wallpaper_File_Not_Exist"));
                InvalidationVisibility = Visibility.Visible;
                return -1;
            }
            InvalidationVisibility = Visibility.Collapsed;
            ObservableCollection<DBImageCollectModel> playList = await dBImageCollectDao.QueryImageCollectListDBGetPlayListAsync();
            if (playList != null)
            {
                // The limit is 100 items with running VIP and 20 without; for example, a free user
                // with 20 items is refused.
                if (MainWindow.loginSuccessfulViewModel.IsVipRunning && playList.Count >= 100)
                {
                    Utils.SendToast(Utils.GetResource("Play_List_Limit_All"));
                    return -1;
                }
                else if (!MainWindow.loginSuccessfulViewModel.IsVipRunning && playList.Count >= 20)
                {
                    Utils.SendToast(Utils.GetResource("Play_List_Limit_Free"));
                    return -1;
                }
            }
            DBImageCollectModel playItem = new DBImageCollectModel(this);
            int respValue = await dBImageCollectDao.AddPlayListDBAsync(playItem);
            if (respValue >= 0)
            {
                // New entries go to the top of the player's play list.
                MainWindow.playerViewModel.PlayListViewModelList.Insert(0, new PlayListViewModel(playItem));
                Utils.SendToast(Utils.GetResource("Play_List_Add_Success"));
                return 1;
            }
            else if (respValue == -1)
            {
                Utils.SendToast(Utils.GetResource("Play_List_Add_Duplicate"));
                return 0;
            }
            else
            {
                return 0;
            }
        }

        public LocalResViewModel() { }

        /// <summary>
        /// Copies the database record and marks the entry invalid when the file is gone.
        /// </summary>
        public LocalResViewModel(DBLocalResModel dBLocalResModel)
        {
            this.LocalResType = dBLocalResModel.localResType;
            this.FileID = dBLocalResModel.fileID;
            this.FilePath = dBLocalResModel.filePath;
            this.FileName = dBLocalResModel.fileName;
            this.ThumbnailPath = dBLocalResModel.thumbnailPath;
            if (!File.Exists(this.FilePath))
            {
                InvalidationVisibility = Visibility.Visible;
            }
            // With no thumbnail on disk but the file present, the shell's large thumbnail is saved
            // as a BMP at ThumbnailPath. Save errors are ignored, so the image load below still
            // runs.
            if (!File.Exists(this.ThumbnailPath) && File.Exists(this.FilePath))
            {
                System.Drawing.Bitmap ThumbnailBitmap = ShellFile.FromFilePath(filePath).Thumbnail.LargeBitmap;
                try
                {
                    ThumbnailBitmap.Save(this.ThumbnailPath, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                catch (Exception e)
                {
                }
            }
            // Loads the thumbnail at a size of 270 for display.
            this.Thumbnail = Utils.GetImgBitmapImage(this.ThumbnailPath,true,null, 270);
        }

    }

    public class LocalAddViewModel : BaseViewModel
    {
        /// <summary>
        /// Resource type this add tile belongs to; it selects the file filter and decides which new
        /// files appear in the current list.
        /// </summary>
        public LocalResType ResListType;
        private ICommand addResCommand;
        public ICommand AddResCommand
        {
            get => addResCommand ?? (addResCommand = new CommandHandler(() => AddRes()));
        }

        private void AddRes()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Multiselect = true;
            // The filter comes from a resource key built from the type, for example
            // "Attachment_Filter_Local_Res_IMAGE" for IMAGE.
            openFileDialog.Filter = Utils.GetResource("Attachment_Filter_Local_Res_" + ResListType.ToString());
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (var file in openFileDialog.FileNames)
                {
                    if (File.Exists(file.ToString()))
                    {
                        var filePath = file.ToString();
                        // The type is judged from the file name after the last backslash.
                        AttachmentKind type = AttachmentProvider.GetFileType(file.ToString().Split('\\').Last());
                        if (type == AttachmentKind.VIDEO || type == AttachmentKind.IMAGE)
                        {
                            DBLocalResModel dBLocalResModel = new DBLocalResModel(filePath);
                            // Every picked image or video is saved, but only files of the current
                            // list's type are shown. They are inserted at position 1, leaving
                            // position 0 in place.
                            DBHelper._DBLocalResDao.UpdateOrInsertModelListDBAsync(dBLocalResModel);
                            if (dBLocalResModel.localResType == ResListType)
                            {
                                Constants.localResPageViewModel.LocalResDisplayList.Insert(1, new LocalResViewModel(dBLocalResModel));
                            }
                        }
                        else
                        {
                            // Any other type gets a toast, posted with a 1 s delay.
                            EventBus.SimpleEventBus.GetDefaultEventBus().Post(new Event.ToastEvent() { ToastText = Utils.GetResource("Attachment_type_Limit_Local_Res") }, new TimeSpan(0, 0, 1));
                        }
                    }
                }             
            }
        }
        public LocalAddViewModel() { }
    }

    public class LocalResPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Lazily created single instance, the same one the item view models reach through
        /// Constants.
        /// </summary>
        private static LocalResPageViewModel uniqueInstance;
        public static LocalResPageViewModel GetInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new LocalResPageViewModel();
            }
            return uniqueInstance;
        }

        /// <summary>
        /// Holds both LocalAddViewModel and LocalResViewModel objects, so readers filter by type.
        /// </summary>
        public ObservableCollection<object> LocalResDisplayList { get; set; } = new ObservableCollection<object>();
        /// <summary>
        /// Returns true when there was nothing to check or the pass completed, and false if any
        /// step threw.
        /// </summary>
        public async Task<bool> DelInvalidLocalRes()
        {
            try
            {
                if (LocalResDisplayList.Where(p => !(p is LocalAddViewModel)).Count() == 0)
                {
                    return true;
                }
                // Iterates a copy made with ToList, so removing items from the live collection
                // doesn't break the loop.
                foreach (var item in LocalResDisplayList.Where(p => !(p is LocalAddViewModel)).ToList())
                {
                    LocalResViewModel itemRes = item as LocalResViewModel; 
                    if (itemRes!=null&&!File.Exists(itemRes.FilePath))
                    {
                        await DBHelper._DBLocalResDao.DeleteResByFileID(itemRes.FileID);
                        Constants.localResPageViewModel.LocalResDisplayList.Remove(itemRes);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        public LocalResPageViewModel()
        {
        }

    }
}
