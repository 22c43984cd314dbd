namespace DesktopWidget_WPF.Model
{
    /// <summary>
    /// 倒数日的方式
    /// </summary>
    public enum CountdownMode
    {
        /// <summary>
        /// 数到某一天
        /// </summary>
        Date,
        /// <summary>
        /// 数到某一时刻
        /// </summary>
        Time,
    }

    /// <summary>
    /// 时刻方式的重复
    /// </summary>
    public enum CountdownRepeatMode
    {
        /// <summary>
        /// 只数一次
        /// </summary>
        Once,
        /// <summary>
        /// 每天重复
        /// </summary>
        Repeat,
    }
}
