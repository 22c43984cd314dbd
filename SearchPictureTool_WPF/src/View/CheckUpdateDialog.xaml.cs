/*
 * Shows the update prompt for a CheckUpdateViewModel and runs the chosen update route: the Windows
 * Store page, an in-app download of an installer to the temp folder, or a cloud-drive link after
 * its extraction code is copied. Whenever the model's forced flag is set, each route that would
 * close the dialog shuts the whole application down instead. Download progress reaches the static
 * handlers at the bottom, which drive the shared static progressBarViewModel that the constructor
 * binds to the progress bar.
 */
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Diagnostics;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ToolLibrary.Util;
using EventBus;
using SearchPictureTool_WPF.Event;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// CheckUpdateDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CheckUpdateDialog : Window
    {
        /// <summary>
        /// Static, so one model is shared by every dialog instance and by the static download
        /// handlers below.
        /// </summary>
        public static ProgressBarViewModel progressBarViewModel = new ProgressBarViewModel();
        private CheckUpdateViewModel checkUpdateViewModel;
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public CheckUpdateDialog(CheckUpdateViewModel checkUpdateViewModel)
        {
            InitializeComponent();
            this.checkUpdateViewModel = checkUpdateViewModel;
            this.DataContext = this.checkUpdateViewModel;
            // Init runs on the shared model each time a dialog is built, before the model is bound
            // to the progress bar.
            progressBarViewModel.Init();
            this.progressBar.DataContext = progressBarViewModel;
            eventBus.Register(this);
        }

        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            // Pulsing Topmost on and off raises the window above others without leaving it pinned
            // on top.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = true;
                //避免Topmost生效时间过短使界面还是弹不出来
                await System.Threading.Tasks.Task.Delay(1);
                Topmost = false;
            });
        }

        [EventSubscriber]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = false;
            });
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // A forced update cannot be dismissed, so closing ends the process. Otherwise
            // DialogResult is set, which requires the window to have been opened with ShowDialog.
            if (checkUpdateViewModel.forced)
            {
                Application.Current.Shutdown();
                return;
            }
            DialogResult = false;
            Close();
        }

        private async void inAppUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            // The store route is taken only under UWP when pageDownloadUrl, lowercased, reads
            // "true". Otherwise a non-blank fileDownloadUrl starts an in-app download, and failing
            // that the cloud-drive link is opened.
            if (Appl.IsUWP && checkUpdateViewModel.pageDownloadUrl.ToLower() == "true")
            {
                System.Diagnostics.Process.Start("ms-windows-store://pdp/?productid=STORE_PRODUCT_ID");
                if (checkUpdateViewModel.forced)
                {
                    Application.Current.Shutdown();
                }
                else { 
                    Close();
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(checkUpdateViewModel.fileDownloadUrl))
                {
                    //开始本地升级
                    progressBarViewModel.ProgressBarVisibility = "Visible";
                    // Disabling the button keeps a second click from starting another download
                    // into the same update.exe.
                    inAppUpdateButton.IsEnabled = false;
                    NetWork.DownloadFile(checkUpdateViewModel.fileDownloadUrl, FolderPath.Temp + "\\update.exe", "Update", null);
                    await System.Threading.Tasks.Task.Delay(1);
                }
                else
                {
                    //不能本地升级，复制提取码，并跳转到网盘
                    if (!string.IsNullOrWhiteSpace(checkUpdateViewModel.extractionCode))
                    {
                        // The code is put on the clipboard and a tray balloon shows for 30000 ms
                        // so it can be pasted on the cloud-drive page.
                        Clipboard.SetText(checkUpdateViewModel.extractionCode);
                        App._NotifyIcon.BalloonTipTitle = Utils.GetResource("Public_AppName");
                        App._NotifyIcon.BalloonTipText = "提取码已复制";
                        App._NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                        App._NotifyIcon.ShowBalloonTip(30000);
                    }

                    // A failure to launch the link is ignored, so the dialog still closes or the
                    // app still exits below.
                    try
                    {
                        Process.Start(checkUpdateViewModel.cloudDownloadUrl);
                    }
                    catch (Exception)
                    {
                    }
                    if (checkUpdateViewModel.forced)
                    {
                        Application.Current.Shutdown();
                    }
                    else { 
                        Close();
                    }
                }
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //调用其DragMove()方法，实现拖拽（前题是必须捕获鼠标左键按下）
                this.DragMove();
                // DragMove throws unless the left button is down, hence the check; Handled stays
                // false so the event keeps routing.
                e.Handled = false;
            }
        }

        //下载完成（更新APP）
        public async static void CompletedForUpdate(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Progress is forced to 100 because ProgressChangedForUpdate only forwards multiples
            // of 5. After a 100 ms pause, a file whose GetFileSize exceeds 1000 is run as the
            // installer. A smaller file falls back to opening the "url" header of the sender,
            // which must be a WebClient.
            progressBarViewModel.DownloadProgressPercentage = 100;
            await System.Threading.Tasks.Task.Delay(100);
            if (Utils.GetFileSize(FolderPath.Temp + "\\update.exe") > 1000)
            {
                Process.Start(FolderPath.Temp + "\\update.exe");
            }
            else
            {
                Process.Start((sender as WebClient).Headers.Get("url"));
            }
            progressBarViewModel.ProgressBarVisibility = "Collapsed";
        }

        //下载中（更新APP）
        public static void ProgressChangedForUpdate(object sender, DownloadProgressChangedEventArgs e)
        {
            // Only multiples of 5 reach the model, e.g. 37 is dropped and 40 shown, limiting
            // binding updates to 21 values.
            if (e.ProgressPercentage % 5 == 0)
            {
                progressBarViewModel.DownloadProgressPercentage = e.ProgressPercentage;
            }
        }

        //打开商店
        private void appUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            // Same store route as the in-app button; when the condition fails the click does
            // nothing.
            if (Appl.IsUWP && checkUpdateViewModel.pageDownloadUrl.ToLower() == "true")
            {
                System.Diagnostics.Process.Start("ms-windows-store://pdp/?productid=STORE_PRODUCT_ID");
                if (checkUpdateViewModel.forced)
                {
                    Application.Current.Shutdown();
                }
                else
                {
                    Close();
                }
            }
        }

        //打开网盘
        private void outAppUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(checkUpdateViewModel.cloudDownloadUrl);
            }
            catch (Exception)
            {
            }
            if (checkUpdateViewModel.forced)
            {
                Application.Current.Shutdown();
            }
            else { 
                Close();
            }
        }
    }
}
