/*
 * Lists the desktop widgets from WidgetListViewModel. When one is clicked, it navigates the
 * hosting frame to that widget's settings page, choosing the page from the clicked Border's Tag.
 */
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.View.DesktopWidget;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using ToolLibrary.Util;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// DesktopWidgetPage.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopWidgetPage : Page
    {
        /// <summary>
        /// Replaced on every Loaded with a fresh list from WidgetListViewModel.GetList.
        /// </summary>
        public ObservableCollection<WidgetListViewModel> widgetListViewModelList;

        public DesktopWidgetPage()
        {
            InitializeComponent();
        }

        //初始化
        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the page is shown anew, so the list and ItemsSource are
            // rebuilt each time.
            InitData();
        }

        /** 初始化数据 */
        private void InitData()
        {
            widgetListViewModelList = WidgetListViewModel.GetList();

            widgetListListView.ItemsSource = widgetListViewModelList;
        }

        //点击小工具列表中的任一小工具
        private void widgetBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            try
            {
                // The Tag text must match a WidgetType name exactly, e.g. "Saver". An unknown name
                // or a null Tag throws, and the empty catch swallows it, so the click then does
                // nothing.
                WidgetListViewModel.WidgetType widgetType = (WidgetListViewModel.WidgetType)Enum.Parse(typeof(WidgetListViewModel.WidgetType), border.Tag.ToString());
                // Each case builds a new settings page on every click. A parsed type with no case
                // here is ignored.
                switch (widgetType)
                {
                    //保护程序
                    case WidgetListViewModel.WidgetType.Saver:
                        NavigationService.GetNavigationService(this).Navigate(new SaverSettingPage());
                        break;

                    //时钟
                    case WidgetListViewModel.WidgetType.Desktop_Clock:
                        NavigationService.GetNavigationService(this).Navigate(new DesktopClockSettingPage());
                        break;

                    //人物
                    case WidgetListViewModel.WidgetType.Desktop_Peo:
                        NavigationService.GetNavigationService(this).Navigate(new DesktopPeoSettingPage());
                        break;

                    //护眼模式
                    case WidgetListViewModel.WidgetType.Rest:
                        NavigationService.GetNavigationService(this).Navigate(new DesktopRestSettingPage());
                        break;

                    //桌面交互
                    case WidgetListViewModel.WidgetType.Interaction_Desktop:
                        NavigationService.GetNavigationService(this).Navigate(new InteractionDesktopSettingPage());
                        break;
                    //倒计时
                    case WidgetListViewModel.WidgetType.Countdown:
                        NavigationService.GetNavigationService(this).Navigate(new CountdownSettingPage());
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
