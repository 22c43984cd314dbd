/*
 * Binds the page to the single countdownSettingViewModel held in Resource.Constants and runs its
 * Init on each construction. Because of this, every instance of the page shares the same view
 * model.
 */
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;
using System.Windows.Controls;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Media.Animation;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// CountdownSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class CountdownSettingPage : Page
    {

        public CountdownSettingPage()
        {
            InitializeComponent();
            page.DataContext = Resource.Constants.countdownSettingViewModel;
            Resource.Constants.countdownSettingViewModel.Init();
        }
    }
}
