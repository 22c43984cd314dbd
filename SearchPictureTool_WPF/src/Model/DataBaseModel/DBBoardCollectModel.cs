/*
 * Database record for a collected board, keeping its id, name, cover URL and type plus an isdelete
 * flag.
 */
using System;

namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBBoardCollectModel:BaseModel
    {
        public int boardid { get; set; }

        public string name { get; set; }

        public string coverurl { get; set; }

        public string type { get; set; }

        public Boolean isdelete { get; set; }
    }
}
