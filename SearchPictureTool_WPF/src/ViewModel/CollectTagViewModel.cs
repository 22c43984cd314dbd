/*
 * Wraps a stored collect-tag record so the view can bind to it. Lowercase public auto-properties
 * hold the raw values, and the capitalised wrapper properties read and write them. Every wrapper
 * except _Id raises a change notification on set. The record-based constructor copies only a few
 * fields. The static helper builds a whole list of view models from a list of records by calling
 * that constructor.
 */
using System.Collections.ObjectModel;
using System.Windows;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Dao.DataBaseDao;

namespace SearchPictureTool_WPF.ViewModel
{
    public class CollectTagViewModel : BaseViewModel
    {
        /// <summary>
        /// These auto-properties are public backing values, so writing one directly, as the
        /// constructor does, changes the value without raising any change notification.
        /// </summary>
        public int _id { get; set; }

        public string collect_tag { get; set; }

        public bool isdelete { get; set; }

        public bool isedit { get; set; }
        
        public bool isselect { get; set; }

        public string imageurl { get; set; }

        public int imagecount { get; set; }
        
        
        /// <summary>
        /// Unlike the other wrappers, this setter raises no change notification, so a binding to
        /// _Id does not refresh when it is assigned after load.
        /// </summary>
        public int _Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Collect_tag
        {
            get { return collect_tag; }
            set { collect_tag = value;OnPropertyChanged("Collect_tag"); }
        }

        public bool Isdelete
        {
            get { return isdelete; }
            set { isdelete = value;OnPropertyChanged("Isdelete"); }
        }

        public bool Isedit
        {
            get { return isedit; }
            set { isedit = value;OnPropertyChanged("Isedit"); }
        }

        public bool Isselect
        {
            get { return isselect; }
            set { isselect = value; OnPropertyChanged("Isselect"); }
        }
        
        public string Imageurl
        {
            // Null and empty both come back as string.Empty, so bindings never receive null from
            // this property.
            get { if (!string.IsNullOrEmpty(imageurl))
                {
                    return imageurl;
                }
                return string.Empty;
            }
            set { imageurl = value;OnPropertyChanged("Imageurl"); }
        }

        public int Imagecount
        {
            get { return imagecount; }
            set { imagecount = value;OnPropertyChanged("Imagecount"); }
        }

        public CollectTagViewModel()
        {

        }
        /// <summary>
        /// Copies only id, tag text and delete flag from the record, and forces edit mode off;
        /// Isselect, Imageurl and Imagecount keep their defaults (false, null shown as empty, 0).
        /// </summary>
        public CollectTagViewModel(DBCollectTagModel dBCollectTagModel)
        {
            this._id = dBCollectTagModel._Id;
            this.collect_tag = dBCollectTagModel.collect_tag;
            this.isdelete = dBCollectTagModel.isdelete;
            this.isedit = false;
        }

        /// <summary>
        /// Builds a new collection with one view model per record, in the same order; an empty
        /// input gives an empty collection, and the input list must not be null because foreach
        /// reads it directly.
        /// </summary>
        public static ObservableCollection<CollectTagViewModel> CollectTagModelList2ViewModelList(ObservableCollection<DBCollectTagModel> list)
        {
            ObservableCollection<CollectTagViewModel> li = new ObservableCollection<CollectTagViewModel>();
            foreach (var item in list)
            {
                li.Add(new CollectTagViewModel(item));
            }
            return li;
        }
    }
    
}
