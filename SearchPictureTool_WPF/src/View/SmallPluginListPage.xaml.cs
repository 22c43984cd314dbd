/*
 * Shows a scrollable page of light sites, small plugins or image-search entries, chosen by the
 * kind string given at construction, and loads them page by page from Communicator into a
 * collection bound to boardListView. GetSearchResultList requests the page at next_start, appends
 * view models one by one and then advances next_start. The isLoad flag is shared with the scroll
 * handlers so only one load runs at a time. A clicked item either opens its web address in the
 * default browser or, for native image-search plugins, asks for a picture and navigates to
 * SearchImageResultPage.
 */
using cn.bmob.io;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// SmallPluginListPage.xaml 的交互逻辑
    /// </summary>
    public partial class SmallPluginListPage : Page
    {
        EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// Bound to boardListView as its item source; the click handler looks items up here by
        /// RouteUrl.
        /// </summary>
        private ObservableCollection<H5SiteViewModel> h5SiteResultList = new ObservableCollection<H5SiteViewModel>();
        /// <summary>
        /// Offset of the next page to request; with limit 21 the first load asks for 0 and the
        /// second for 21.
        /// </summary>
        private int next_start = 0;
        private int limit = 21;
        /// <summary>
        /// True while a page load runs; new loads and scroll-triggered requests are ignored until
        /// ChangeLoadStatus(false) resets it.
        /// </summary>
        private bool isLoad = false;
        /// <summary>
        /// Checked before each item is appended; when true the running load stops adding and clears
        /// both flags.
        /// </summary>
        private bool isChange = false;//是否改变加载状态
        private string kind;
        /// <summary>
        /// With this constructor kind stays null, so a load would match no case and add nothing.
        /// </summary>
        public SmallPluginListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The first load is started here without being awaited, so the title is set while items
        /// are still arriving.
        /// </summary>
        public SmallPluginListPage(string kind,string title)
        {
            InitializeComponent();
            this.kind = kind;
            ClearSiteResuList();
            GetSearchResultList();
            titleTextBlock.Text = title;
        }

        /// <summary>
        /// 清空列表
        /// </summary>
        private void ClearSiteResuList()
        {
            // The ScrollViewer may not exist yet if the template has not been applied, hence the
            // null check.
            ScrollViewer sv = Utils.FindVisualChild<System.Windows.Controls.ScrollViewer>(boardListView);
            if(sv != null)
            {
                sv.ScrollToTop();
            }
            h5SiteResultList.Clear();
            boardListView.ListItemsSource = h5SiteResultList;
            // Resetting the offset makes the next load start again from the first page.
            next_start = 0;
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        private async void GetSearchResultList()
        {
            // Set before the first await so a second call made during the delay or the request
            // returns at once.
            if (isLoad) return;
            isLoad = true;

            await Task.Delay(200);
            BmobQuery bquery2 = new BmobQuery();
            // Every case follows the same pattern: fetch limit items from next_start, wrap each in
            // H5SiteViewModel, then advance the offset.
            switch (kind)
            {
                
                case "LightSite":
                    //获取轻站点列表
                    List<LightSiteModel> clist = await Communicator.GetLightSiteList(next_start, limit);
                    if (clist != null && clist.Count != 0)
                    {
                        foreach (LightSiteModel c in clist)
                        {
                            if (isChange)
                            {
                                ChangeLoadStatus(false);
                                // Returning here skips the offset increment, so the same page is
                                // requested again on the next load.
                                return;
                            }
                            h5SiteResultList.Add(new H5SiteViewModel(c));
                        }
                    }
                    // The offset advances by limit even when the page came back null or empty.
                    next_start += limit;
                    break;
                case "SmallPlugin":
                    //获取小插件列表
                    List<NewSmallPluginModel> nclist = await Communicator.GetNewSmallPluginList(next_start, limit);
                    if (nclist != null && nclist.Count != 0)
                    {
                        foreach (NewSmallPluginModel nc in nclist)
                        {
                            if (isChange)
                            {
                                ChangeLoadStatus(false);
                                return;
                            }
                            h5SiteResultList.Add(new H5SiteViewModel(nc));
                        }
                    }
                    next_start += limit;
                    break;
                case "SearchByImage":
                    //获取搜图列表
                    List<NewSmallPluginModel> siclist = await Communicator.GetNewSearchByImageList(next_start, limit);
                    if (siclist != null && siclist.Count != 0)
                    {
                        foreach (NewSmallPluginModel sic in siclist)
                        {
                            if (isChange)
                            {
                                ChangeLoadStatus(false);
                                return;
                            }
                            h5SiteResultList.Add(new H5SiteViewModel(sic));
                            // This short yield after each item lets the list draw image-search
                            // entries one at a time instead of all at once.
                            await Task.Delay(App.itemDelayTime);
                        }
                        
                    }
                    next_start += limit;
                    break;
                default:break;
            }
            
            // isLoad stays true through this pause, so scroll events raised while the new items
            // lay out are ignored.
            await Task.Delay(100);
            ChangeLoadStatus(false);
        }

        /// <summary>
        /// 改变加载状态
        /// </summary>
        /// <param name="status"></param>
        private void ChangeLoadStatus(bool status)
        {
            // Both flags always take the same value; every call shown passes false.
            isLoad = status;
            isChange = status;
        }

        /// <summary>
        /// 列表项被单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void siteListItemGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {   
            // The Grid's Tag carries the item's RouteUrl, which is used as the key to find the
            // matching view model.
            H5SiteViewModel cm = h5SiteResultList.First(x => x.RouteUrl == (sender as Grid).Tag.ToString());
            if (cm.RouteType != "native")
            {
                Uri routeUri;
                // Only absolute http or https addresses are handed to the shell; anything else is
                // silently ignored.
                if (Uri.TryCreate((sender as Grid).Tag.ToString(), UriKind.Absolute, out routeUri)
                    && (routeUri.Scheme == Uri.UriSchemeHttp || routeUri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(routeUri.AbsoluteUri);
                }
            }
            else
            {
                // Native items open nothing unless their group is SearchByImage.
                if (cm.PluginGroup == "SearchByImage")
                {
                    System.Windows.Forms.OpenFileDialog currentPicPathOpenfileDialog = new System.Windows.Forms.OpenFileDialog();
                    currentPicPathOpenfileDialog.Filter = Utils.GetResource("Attachment_Filter_IMG");
                    if (currentPicPathOpenfileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        foreach (var fileName in currentPicPathOpenfileDialog.FileNames)
                        {
                            if (System.IO.File.Exists(fileName))
                            {
                                string currentPicPath = fileName;
                                // The chosen picture path and the plugin's RouteUrl are passed on
                                // to the result page.
                                NavigationService.Navigate(new SearchImageResultPage(currentPicPath, cm.RouteUrl));
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 鼠标滚轮时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void boardListView_UC_ListScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {

            // The wheel case covers a viewer already at the very bottom, where ScrollChanged would
            // not fire again.
            if (isLoad) return;
            ScrollViewer _myScrollViewer = e.OriginalSource as ScrollViewer;
            //滚动到底部且没有正在加载
            if (_myScrollViewer.ScrollableHeight == _myScrollViewer.VerticalOffset)
            {
                GetSearchResultList();
            }
        }

        /// <summary>
        /// 滚动条滚动时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void boardListView_UC_ListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            if (isLoad) return;
            ScrollViewer _myScrollViewer = e.OriginalSource as ScrollViewer;
            //离底部app.loadingHeight距离 且没有正在加载
            double verticalOffset = _myScrollViewer.VerticalOffset;
            double scrollableHeight = _myScrollViewer.ScrollableHeight;
            // With ScrollableHeight 1000 and a loadingHeight of 100, offsets from 900 up to just
            // below 1000 trigger a load; exactly 1000 is left to the wheel handler.
            if (scrollableHeight - verticalOffset <= App.loadingHeight && scrollableHeight != verticalOffset)
            {
                GetSearchResultList();
            }
        }

        private void disclaimerButton_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
