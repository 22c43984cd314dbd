using EventBus;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using ScreenSaver_WPF.Util;
using Utils = SearchPictureTool_WPF.Util.Utils;
using SearchPictureTool_WPF.ViewModel;
using SearchPictureTool_WPF.Util;
using System.Windows.Media.Animation;
using SearchPictureTool_WPF.View.DesktopWidget;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// DesktopWidgetDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopWidgetDialog : Window
    {
        /// <summary>
        /// The window registers itself on this bus so its EventSubscriber methods receive close and
        /// resize events.
        /// </summary>
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public Model.DataBaseModel.DBDesktopWidgetModel desktopClockInfo;

        private DesktopWidgetViewModel desktopWidgetViewModel;

        /// <summary>
        /// Non-empty only when a caller passes one; for Peo it is forwarded to the shared frame and
        /// stops the empty-list auto-close.
        /// </summary>
        private string flag = string.Empty;

        /// <summary>
        /// For Countdown, a CountdownItemViewModel that acts as the frame's DataContext; its _Id
        /// identifies this window in close events.
        /// </summary>
        private object vm;

        /// <summary>
        /// Builds only the XAML; the model, view model and event-bus registration stay unset.
        /// </summary>
        public DesktopWidgetDialog()
        {
            InitializeComponent();
        }

        public DesktopWidgetDialog(Model.DataBaseModel.DBDesktopWidgetModel desktopClockInfo, string flag = "", object vm = null)
        {
            InitializeComponent();
            this.eventBus.Register(this);
            this.desktopClockInfo = desktopClockInfo;
            this.desktopWidgetViewModel = new DesktopWidgetViewModel(desktopClockInfo);
            this.window.DataContext = desktopWidgetViewModel;
            // The width comes from the shared clock-size setting; character and countdown windows
            // widen to their own size once loaded. The height follows the content through SizeToContent.
            this.window.Width = SaversSettingHelper.DesktopClockClockSize;
            this.flag = flag;
            this.vm = vm;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            eventBus.Register(this);
            // Both helpers take the native window handle, which WPF has created by the time Loaded
            // fires.
            Win32WindowHelper.HideAltTab(new WindowInteropHelper(this));
            Win32WindowHelper.SetAsDesktopChild(new WindowInteropHelper(this));
            this.frame.Source = null;

            if (desktopClockInfo.WidgetType == "Clock")
            {
                // One clock frame is shared by all clock windows; it is created on first use, and
                // each window then hands it its own model.
                if (Resource.ConstantsView._ClockWidgetFrame == null)
                {
                    Resource.ConstantsView._ClockWidgetFrame = new ClockWidgetFrame();
                }
                Resource.ConstantsView._ClockWidgetFrame.SetDBDesktopWidgetModel(desktopClockInfo);
                this.frame.Navigate(Resource.ConstantsView._ClockWidgetFrame);
            }
            else if (desktopClockInfo.WidgetType == "Todo")
            {
                this.frame.Navigate(Resource.ConstantsView._TodoFrame);
            }
            else if (desktopClockInfo.WidgetType == "Peo")
            {
                // If no characters are in use and no flag was given, the Peo widget setting is
                // switched off and the window closes.
                var peoList = await DesktopWidget_WPF.App.dBPeoDao.GetAllUsedListDBAsync();
                if (peoList == null || peoList.Count == 0)
                {
                    if (string.IsNullOrEmpty(this.flag))
                    {
                        DesktopWidgetUtils.SetDesktopWidgetOff("Peo",true);
                        this.Close();
                    }
                }

                this.frame.Navigate(Resource.ConstantsView._PeoFrame);
                if (!string.IsNullOrEmpty(this.flag))
                {
                    // The flag is only forwarded when one was given, so a plain open keeps the
                    // frame's current state.
                    Resource.ConstantsView._PeoFrame.Set(this.flag);
                }
                this.nextButton.Visibility = Visibility.Visible;
                this.peoSettingButton.Visibility = Visibility.Visible;
                // The popup edits the same view model the shared Peo frame uses, so changes apply
                // to the character on screen.
                this.peoSettingPopup.DataContext = Resource.ConstantsView._PeoFrame.peoFrameViewModel;
                // The character is drawn at its own size, so the window widens to fit a larger one.
                this.SetBinding(MinWidthProperty, new System.Windows.Data.Binding("Size") { Source = Resource.ConstantsView._PeoFrame.peoFrameViewModel });
                this.headerBorder.Style = this.FindResource("DesktopWidgetHeaderBorderStyle_3") as Style;
            }
            else if(desktopClockInfo.WidgetType == "Emoticon")
            {
                // Setting Topmost across a short await lifts the window above others once without
                // keeping it on top; Activate and Focus then give it input focus.
                Topmost = true;
                await Task.Delay(1);
                Topmost = false;
                Activate();
                Focus();
                this.frame.Navigate(Resource.ConstantsView._EmoticonPage);
                this.closeButton.Visibility = Visibility.Visible;
                this.headerBorder.Style = this.FindResource("DesktopWidgetHeaderBorderStyle_2") as Style;
                // Emoticon windows start unlocked, so they can be dragged, and Window_Deactivated
                // closes them when they lose focus.
                desktopWidgetViewModel.IsLock = false;
            }
            else if(desktopClockInfo.WidgetType == "Countdown")
            {
                // Without a countdown view model the frame is left empty and no timer starts.
                if (vm == null)
                {
                    return;
                }
                // Unlike the other types, each countdown window gets a fresh frame, because
                // several countdowns can be shown at once.
                DesktopWidget_WPF.View.Countdown.CountdownFrame countdownFrame = new DesktopWidget_WPF.View.Countdown.CountdownFrame();
                countdownFrame.DataContext = this.vm;
                // The countdown card is drawn at its own size, so the window widens to fit a larger one.
                this.MinWidth = (this.vm as CountdownItemViewModel).Size;
                (countdownFrame.DataContext as CountdownItemViewModel).RequestSwingStoryboard += countdownFrame.ViewModel_RequestSwingStoryboard;
                (this.vm as CountdownItemViewModel).StartTimer();
                this.frame.Navigate(countdownFrame);
            }
        }

        [EventSubscriber]
        public void HandleEvent(Event.SetWidget2DesktopEvent setWidget2DesktopEvent)
        {

        }

        /// <summary>
        /// A window closes only when the event's WidgetType matches its own. For Countdown the ids
        /// must also match: with windows for ids 3 and 5, an event carrying id 5 closes only the
        /// second.
        /// </summary>
        [EventSubscriber]
        public void CloseDesktopWidgetEventHandleEvent(Event.CloseDesktopWidgetEvent closeDesktopWidgetEvent)
        {
            // The checks and Close run through this window's dispatcher, because Close must run on
            // the window's own thread.
            Utils.RunOnUIThread(this.Dispatcher, () =>
            {
                if(this.desktopClockInfo == null || closeDesktopWidgetEvent == null)
                {
                    return;
                }

                if(closeDesktopWidgetEvent.WidgetType == "Countdown")
                {
                    if (closeDesktopWidgetEvent.WidgetType == this.desktopClockInfo.WidgetType && (closeDesktopWidgetEvent.vm as CountdownItemViewModel)._Id == (this.vm as CountdownItemViewModel)._Id)
                    {
                        this.Close();
                    }
                }
                else if (closeDesktopWidgetEvent.WidgetType == this.desktopClockInfo.WidgetType)
                {
                    if (this.desktopClockInfo.WidgetType == "Peo")
                    {
                        if(this.frame.Content is DesktopWidget_WPF.View.Peo.PeoFrame peoFrame)
                        {
                            // The Peo frame is a shared instance, so its auto-change timer is
                            // stopped before the window that shows it goes away.
                            peoFrame.autoChangeDesktopPeoEventTimer.Stop();
                        }
                    }
                    this.Close();
                }
            });
        }

        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Dragging is allowed only while unlocked; DragMove returns once the button is
            // released.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed && !desktopWidgetViewModel.IsLock)
            {
                DragMove();
                e.Handled = false;
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }

        /// <summary>
        /// Any state other than Normal is reset when the window loses focus, just as in
        /// window_StateChanged, so the widget never stays minimized or maximized.
        /// </summary>
        protected override void OnDeactivated(EventArgs e)
        {
            if (this.WindowState != WindowState.Normal)
            {
                this.WindowState = WindowState.Normal;
            }
            base.OnDeactivated(e);
        }

        private void window_StateChanged(object sender, EventArgs e)
        {
            // Undoes a minimize or maximize as soon as it happens.
            if (this.WindowState != WindowState.Normal)
            {
                this.WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// A clock window takes the new desktop clock size as its width.
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(Event.UpdateDesktopWidgetClockSizeEvent updateDesktopWidgetClockSizeEvent)
        {
            Utils.RunOnUIThread(this.Dispatcher, () =>
            {
                // Only clock windows follow the shared clock size; the other types keep the width
                // they already have.
                if (this.desktopClockInfo.WidgetType == "Clock")
                    this.window.Width = SaversSettingHelper.DesktopClockClockSize;
            });
        }

        private void lockButton_Click(object sender, RoutedEventArgs e)
        {
            // The lock state is toggled, and only locking calls Save; for Emoticon the locked
            // state also keeps the window on top.
            this.desktopWidgetViewModel.IsLock =
                !this.desktopWidgetViewModel.IsLock;
            if (this.desktopWidgetViewModel.IsLock)
            {
                this.desktopWidgetViewModel.Save();
            }
            if (this.desktopClockInfo.WidgetType == "Emoticon")
            {
                this.Topmost = this.desktopWidgetViewModel.IsLock;
            }
        }

        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
            // Only Peo windows act on this button, asking the hosted frame to move to another
            // character.
            if (this.desktopClockInfo.WidgetType == "Peo")
            {
                (this.frame.Content as DesktopWidget_WPF.View.Peo.PeoFrame).Change();
            }
        }

        private void peoSettingButton_Click(object sender, RoutedEventArgs e)
        {
            this.peoSettingPopup.IsOpen = true;
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.desktopClockInfo.WidgetType == "Clock")
            {
                Resource.WidgetConstants.widgetList.First(p => p.Type.Equals(ViewModel.WidgetListViewModel.WidgetType.Desktop_Clock)).IsOn = false;
            }
            else if (this.desktopClockInfo.WidgetType == "Todo")
            {
                Resource.WidgetConstants.widgetList.First(p => p.Type.Equals(ViewModel.WidgetListViewModel.WidgetType.Todo)).IsOn = false;
            }
            else if (this.desktopClockInfo.WidgetType == "Peo")
            {
                Resource.WidgetConstants.widgetList.First(p => p.Type.Equals(ViewModel.WidgetListViewModel.WidgetType.Desktop_Peo)).IsOn = false;
            }
            else if (this.desktopClockInfo.WidgetType == "Emoticon")
            {
                // The Emoticon page is shared, so its search results, keyword and search flag are
                // cleared for the next window; any exception there is ignored.
                try
                {
                    Resource.ConstantsView._EmoticonPage.emoticonViewModel.ImageList.Clear();
                    Resource.ConstantsView._EmoticonPage.emoticonViewModel.KeyWord = string.Empty;
                    Resource.ConstantsView._EmoticonPage.emoticonViewModel.IsSearch = false;
                }
                catch (Exception)
                {
                }
            }
            else if (this.desktopClockInfo.WidgetType == "Countdown")
            {
                if (this.vm == null)
                {
                    return;
                }
                // If the setting list holds an item with this id, that item is disabled and
                // SetUnset is called on it. Otherwise the window's own view model is disabled and
                // written to the database, and that call is not awaited.
                if (Resource.Constants.countdownSettingViewModel.CountdownItemList.Count(p => p._Id.Equals((this.vm as CountdownItemViewModel)._Id)) > 0)
                {
                    CountdownItemViewModel countdownItemViewModel = Resource.Constants.countdownSettingViewModel.CountdownItemList.First(p => p._Id.Equals((this.vm as CountdownItemViewModel)._Id));
                    countdownItemViewModel.IsEnable = false;
                    countdownItemViewModel.SetUnset();
                }
                else
                {
                    (this.vm as CountdownItemViewModel).IsEnable = false;
                    DesktopWidget_WPF.Model.DataBaseModel.DBCountDownModel dBCountDownModel = (this.vm as CountdownItemViewModel).BuildModel();
                    Resource.Constants.countdownSettingViewModel.dBCountDownDao.UpdateOrInsertModelListDBAsync(dBCountDownModel);
                }
            }
            // Every path reaches Close except a Countdown window with no view model.
            this.Close();
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // An unlocked Emoticon window closes as soon as it loses focus, after clearing the
            // shared page's search state; exceptions from the clearing or from Close are
            // swallowed.
            if (this.desktopClockInfo.WidgetType == "Emoticon" && !desktopWidgetViewModel.IsLock)
            {
                try
                {
					try
					{
                        Resource.ConstantsView._EmoticonPage.emoticonViewModel.ImageList.Clear();
                        Resource.ConstantsView._EmoticonPage.emoticonViewModel.KeyWord = string.Empty;
                        Resource.ConstantsView._EmoticonPage.emoticonViewModel.IsSearch = false;
                    }
					catch (Exception)
					{
					}
                    this.Close();
				}
				catch (Exception)
                {
                }
            }
        }
    }
}
