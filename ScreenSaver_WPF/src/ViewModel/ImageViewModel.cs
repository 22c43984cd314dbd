/*
 * Supplies the picture for the image saver. GetImage asks the server for a random wallpaper
 * matching the stored theme setting and replaces ImageUrl only when an address comes back.
 * DownloadImage saves the current address into the configured download folder. Neither is awaited
 * by callers: GetImage is async void, and the download is started without waiting for it.
 */
using ScreenSaver_WPF.General;
using ScreenSaver_WPF.Util;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace ScreenSaver_WPF.ViewModel
{
    /// <summary>
    /// 图片屏保的ViewModel：按设置的主题（ImageThemeName）取随机图片，可下载当前图片
    /// </summary>
    public class ImageViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 当前图片地址
        /// </summary>
        public string ImageUrl { get; private set; }

        /// <summary>
        /// 取下一张图片，取不到时保留当前的
        /// </summary>
        public async void GetImage()
        {
            string imageUrl = await Communicator.GetRandomWallpaper(SaversSettingHelper.ImageThemeName);
            if (!string.IsNullOrEmpty(imageUrl))
            {
                ImageUrl = imageUrl;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ImageUrl"));
            }
        }

        /// <summary>
        /// 把当前图片下载到每日图片下载路径（SaverDefaultDownloadLocation，由主程序设置）
        /// </summary>
        public void DownloadImage()
        {
            // Without a current image or a download folder there is nothing to save, so the method
            // returns without doing anything.
            if (string.IsNullOrEmpty(ImageUrl) || string.IsNullOrEmpty(SaversSettingHelper.SaverDefaultDownloadLocation))
            {
                return;
            }
            // The file name is built from the image address by Utils.GetFileName; the download
            // runs in the background, and its result is not checked.
            new WebClient().DownloadFileAsync(new Uri(ImageUrl), Path.Combine(SaversSettingHelper.SaverDefaultDownloadLocation, Utils.GetFileName(ImageUrl, false)));
        }
    }
}
