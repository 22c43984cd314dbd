/*
 * Row type for the person-image table that DBHelper creates and DBPeoDao queries.
 */
namespace DesktopWidget_WPF.Model.DataBaseModel
{
    /// <summary>
    /// 桌面人物图片；IsUsed 的人物轮流显示在桌面上
    /// </summary>
    public class DBPeoModel : BaseModel
    {
        public string FilePath { get; set; }

        public bool IsUsed { get; set; }
    }
}
