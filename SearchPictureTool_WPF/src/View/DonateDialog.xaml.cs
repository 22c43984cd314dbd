/*
 * Walks the user through a donation: a preset or custom amount, an optional nickname and message,
 * a server request for payment QR codes, and display of the code for the chosen payment method.
 * Once the code is shown, a timer asks the server every 3 seconds about the returned trade number.
 * When the payment is reported as paid, it opens the success dialog and closes this one. Four
 * storyboards from the window's resources switch between the preset and custom amount views and
 * between the options and QR views.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using ListView = System.Windows.Controls.ListView;
using Timer = System.Timers.Timer;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    ///     DonateDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DonateDialog
    {
        /// <summary>
        /// Looked up by key in Init; FindResource throws if a key is absent from the resources.
        /// </summary>
        private Storyboard showOtherPriceStoryboard;
        private Storyboard showRecommendPriceStoryboard;
        private Storyboard showDonateQRCodeStoryboard;
        private Storyboard showDonateOptionStoryboard;

        private double amount;
        private string nickName;
        private string message;

        /// <summary>
        /// Created on the first donation request and reused afterwards; its Elapsed handler is
        /// detached and re-attached on each request.
        /// </summary>
        private Timer aTimer;

        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// Taken from the Alipay part of the reply and used for polling whichever payment method is
        /// chosen.
        /// </summary>
        private string out_trade_no = string.Empty;

        public DonateDialog()
        {
            InitializeComponent();

            eventBus.Register(this);

            Init();
        }

        private void Init()
        {
            showOtherPriceStoryboard = (Storyboard)FindResource("ShowOtherPriceStoryboard");
            showRecommendPriceStoryboard = (Storyboard)FindResource("ShowRecommendPriceStoryboard");
            showDonateQRCodeStoryboard = (Storyboard)FindResource("ShowDonateQRCodeStoryboard");
            showDonateOptionStoryboard = (Storyboard)FindResource("ShowDonateOptionStoryboard");

            donatePriceListView.ItemsSource = DonateFollowList.donatePriceList;
            followListView.ItemsSource = DonateFollowList.followList;
        }

        // 订阅事件
        [EventSubscriberAttribute]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = true;
                await Task.Delay(1);
                Topmost = false;
            });
        }

        // 订阅事件
        [EventSubscriberAttribute]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = false;
            });
        }

        #region UI 事件

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                e.Handled = false;
            }
        }

        private void otherPriceButton_Click(object sender, RoutedEventArgs e)
        {
            // While the button reads the recommended-money text the custom amount view is
            // revealed; otherwise the preset list comes back.
            if (otherPriceButton.Content.ToString() == Utils.GetResource("Donate_Recommend_Money"))
                showOtherPriceStoryboard.Begin();
            else
                showRecommendPriceStoryboard.Begin();
        }

        private async void donateSupportButton_Click(object sender, RoutedEventArgs e)
        {
            donateLoadingCircle.Visibility = Visibility.Visible;

            // Full opacity on the preset list marks it as the active view, so its selection is
            // used; otherwise the custom numeric value is taken.
            amount = donatePriceListView.Opacity == 1 ? (double)donatePriceListView.SelectedItem : otherDonatePriceNumericUpDown.Value;

            nickName = nickNameTextBox.Text.Trim();

            message = messageTextBox.Text.Trim();

            // The amount is sent multiplied by 100, e.g. 6 becomes 600.
            DevoteModel devoteModel = await Communicator.GetDevoteQR(amount * 100, nickName, message);

            // A null reply or any code other than 200 hides the spinner and leaves the options
            // view showing.
            if (devoteModel == null || devoteModel.code != 200)
            {
                donateLoadingCircle.Visibility = Visibility.Hidden;

                return;
            }

            out_trade_no = devoteModel.data.ali_pay.out_trade_no;

            // If neither radio button is checked, the QR image keeps its previous source.
            if (alipayRadioButton.IsChecked == true)
            {
                donateQRImage.Source = QRUtil.CreateQR(180, devoteModel.data.ali_pay.qr_code_url,
                    System.Drawing.Color.Black, System.Drawing.Color.White, null, 15, 6);
            }
            else if (wechatRadioButton.IsChecked == true)
            {
                donateQRImage.Source = QRUtil.CreateQR(180, devoteModel.data.wx_pay.qr_code_url,
                    System.Drawing.Color.Black, System.Drawing.Color.White, null, 15, 6);
            }

            donateLoadingCircle.Visibility = Visibility.Hidden;

            showDonateQRCodeStoryboard.Begin();

            // Detaching before re-attaching keeps a repeated request from running the poll handler
            // twice per tick.
            if (aTimer != null)
            {
                aTimer.Elapsed -= DonateResultOnTimedEvent;
            }
            else
            {
                aTimer = new Timer();
            }

            aTimer.Elapsed += DonateResultOnTimedEvent;
            aTimer.Interval = 3000;
            aTimer.Enabled = true;
            aTimer.Start();
        }

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so the dialog swap goes through RunOnUIThread;
        /// the handler is detached first so later ticks stop acting.
        /// </summary>
        private async void DonateResultOnTimedEvent(object sender, ElapsedEventArgs e)
        {
            var result = await Communicator.GetDevoteResult(out_trade_no);

            if (result != null && result.code == 200 && result.data.isPayed)
            {
                aTimer.Elapsed -= DonateResultOnTimedEvent;

                Utils.RunOnUIThread(Dispatcher, () =>
                {
                    DonateSuccessDialog dialog = new DonateSuccessDialog(nickName, amount);
                    dialog.Show();
                    Close();
                });
            }
        }

        private void donateReturnButton_Click(object sender, RoutedEventArgs e)
        {
            // Detaching stops the poll from opening the success dialog after the user goes back to
            // the options.
            if (aTimer != null)
            {
                aTimer.Elapsed -= DonateResultOnTimedEvent;
            }

            showDonateOptionStoryboard.Begin();
        }

        private void followedButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void followListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Opens the selected follow entry's url with the system's default handler.
            Process.Start((followListView.SelectedItem as FollowListViewModel).url);
        }

        #endregion
    }
}
