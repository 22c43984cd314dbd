using SQLite;
using System;

namespace DesktopWidget_WPF.Model.DataBaseModel
{
    /// <summary>
    /// 数据库记录的基类；sqlite-net assigns _Id on insert, so leave it 0 on new objects.
    /// </summary>
    public class BaseModel
    {
        [PrimaryKey]
        [AutoIncrement]
        public int _Id { get; set; }

        public DateTime modify_time { get; set; }
    }
}
