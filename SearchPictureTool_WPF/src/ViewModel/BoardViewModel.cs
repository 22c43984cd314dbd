/*
 * Wraps a picture board from one of three sources (two search result models and a stored
 * collection record) as a bindable item with name, cover and count, and saves or removes it as a
 * favorite. Each constructor fills the same fields and sets a type tag. The id, name, cover and
 * tag are what get written when Iscollect is true. Name, Coverurl, Count and Iscollect raise
 * change notifications, while the lower-case fields are the backing store and can be set without
 * notifying.
 */
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using static SearchPictureTool_WPF.Model.DuitangBoardModel;
using static SearchPictureTool_WPF.Model.HuaBanBoardSearchModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.ViewModel
{
    public class BoardViewModel : BaseViewModel
    {
        /// <summary>
        /// The backing fields are public, so setting them directly skips OnPropertyChanged. The
        /// collect call reads name and coverurl straight from them.
        /// </summary>
        public int _id { get; set; }
        public String name { get; set; }
        public String coverurl { get; set; }
        public int count { get; set; }

        /// <summary>
        /// type has no notifying wrapper. Each constructor sets a fixed tag or copies the stored
        /// one, and it is saved with the favorite record.
        /// </summary>
        public String type { get; set; }
        public bool iscollect { get; set; }


        /// <summary>
        /// _Id raises no change notification, unlike the other wrappers.
        /// </summary>
        public int _Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        public String Coverurl
        {
            get
            {
                return coverurl;
            }
            set
            {
                coverurl = value;
                OnPropertyChanged("Coverurl");
            }
        }
        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
                OnPropertyChanged("Count");
            }
        }


        public bool Iscollect
        {
            get
            {
                return iscollect;
            }
            set
            {
                iscollect = value;
                OnPropertyChanged("Iscollect");
            }
        }

        public BoardViewModel() 
        {
        
        }

        // 将 Object_List 转换为 BoardViewModel 的构造函数

        public BoardViewModel(Model.DuitangBoardModel.Object_List duitangBoardModel)
        {
            // Matches any tag from '<' to the next '>', so "<b>Cat</b> pics" becomes "Cat pics"
            // after Replace and Trim.
            String removeBoldTag = @"<[^>]*>";
            this._Id = duitangBoardModel.id;
            this.Name = System.Text.RegularExpressions.Regex.Replace(duitangBoardModel.name, removeBoldTag, String.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Trim();
            this.Count = duitangBoardModel.count;
            // An empty covers list leaves Coverurl empty rather than indexing past the end.
            this.Coverurl = duitangBoardModel.covers.Count() > 0 ?
                duitangBoardModel.covers[0] : string.Empty;
            this.type = "jinxuanteji";
        }

        // 将 Board 类型转换为 BoardViewModel 的构造函数

        public BoardViewModel(Model.HuaBanBoardSearchModel.Board huabanBoardModel)
        {
            this._Id = huabanBoardModel.board_id;
            this.Name = huabanBoardModel.title.Trim();
            this.Count = 0;  // 收藏数量
            // The cover address is a fixed image host prefix plus the first pin's file key and a
            // "_fw320" suffix. With no pins it is empty.
            this.Coverurl = huabanBoardModel.pins.Count() > 0 ?
                "http://img.hb.aicdn.com/" + huabanBoardModel.pins[0].file.key + "_fw320"
                : string.Empty;
            this.type = "tuji";
        }

        // 将 DBBoardCollectModel 转换为 BoardViewModel 的构造函数

        public BoardViewModel(DBBoardCollectModel dBBoardCollectModel)
        {
            // Stored records hold no count. type comes back from the record, so a restored
            // favorite keeps its original tag.
            this._Id = dBBoardCollectModel.boardid;
            this.Name = dBBoardCollectModel.name;
            this.Count = 0;  // 收藏数量
            this.Coverurl = dBBoardCollectModel.coverurl;
            this.type = dBBoardCollectModel.type;
        }

        
        /// <summary>
        /// 收藏或取消收藏主题板块
        /// </summary>
        /// <returns></returns>
        public async Task<bool> UpdateOrInsertImageCollectByPhotoPath()
        {
            DBBoardCollectDao dBBoardCollectDao = new DBBoardCollectDao();
            return await Task.Run(async () =>
            {
                try
                {
                    // Iscollect is read as the wanted state, so it should already hold the new
                    // value before this is called. True upserts id, name, cover and type, and
                    // false deletes the record keyed by _Id.
                    if (this.Iscollect)
                    {
                        DBBoardCollectModel dBBoardCollectModel = new DBBoardCollectModel
                        {
                            boardid = this._Id,
                            name = this.name,
                            coverurl = this.coverurl,
                            type = this.type,
                        };
                        // Awaited, so true is returned only after the write finishes.
                        await dBBoardCollectDao.UpdateOrInsertModelListDBAsync(dBBoardCollectModel);
                    }
                    else
                    {
                        await dBBoardCollectDao.DeleteBoardCollectAsync(this._Id);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // Any exception from either DAO call ends up here as false, so the caller
                    // learns of a failed write only through the return value.
                    return false;
                }
            });
        }


    }
}
