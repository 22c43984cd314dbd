/*
 * Base row type for SQLite-net tables. It holds an auto-incremented integer key, a modification
 * time, and a cached local UTC-offset string that is kept out of the table.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class BaseModel
    {
        [PrimaryKey]
        [AutoIncrement]
        public int _Id { get; set; }
        public DateTime modify_time { get; set; }
        private string timeZoneString;
        [Ignore]
        protected string TimeZoneString
        {
            get
            {
                if (string.IsNullOrWhiteSpace(timeZoneString))
                {
                    // Computed once per instance and then reused. For example, at UTC+8 the value
                    // is "+08".
                    timeZoneString = DateTime.Now.ToString("zz");
                }
                return timeZoneString;
            }
        }
    }
}
