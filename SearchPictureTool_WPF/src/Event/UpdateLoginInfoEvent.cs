namespace SearchPictureTool_WPF.Event
{
    public class UpdateLoginInfoEvent
    {
        /// <summary>
        /// 不是 vip 页面调用时候 额外处理
        /// </summary>
        public bool isUpdateFromVipReceive { get; set; } = false;
        /// <summary>
        /// Both flags default to false.
        /// </summary>
        public bool isPCOpeningMember { get; set; } = false;
    }
}
