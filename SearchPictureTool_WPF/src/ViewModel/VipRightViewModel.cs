namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 会员权益项（Resource.VipRight 的列表项）
    /// </summary>
    public class VipRightViewModel : BaseViewModel
    {
    }
}
