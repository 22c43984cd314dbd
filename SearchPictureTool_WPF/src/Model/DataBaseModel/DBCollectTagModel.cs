/*
 * Database record for one collection tag, whose text is also what ToString returns.
 */
using System;

namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBCollectTagModel : BaseModel
    {
        public string collect_tag { get; set; }

        public Boolean isdelete { get; set; }

        public override string ToString()
        {
            return collect_tag;
        }
    }
}
