/*
 * A single shared VIP-rights collection that starts empty; this class never fills it.
 */
using SearchPictureTool_WPF.ViewModel;
using System.Collections.ObjectModel;

namespace SearchPictureTool_WPF.Resource
{
    public class VipRight
    {
        public static ObservableCollection<VipRightViewModel> vipRightList = new ObservableCollection<VipRightViewModel>();
    }
}
