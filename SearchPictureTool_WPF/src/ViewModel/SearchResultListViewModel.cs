/*
 * Wraps one search, feed, collection, download or history record as a bindable list item, mapping
 * each source's fields onto one shared set of image values. Each constructor copies its source's
 * title, identifiers, album data, dimensions and size. Most also load a thumbnail into Photo_path
 * through Utils.GetImgBitmapImage and keep the full-size address in real_photo_path, marking
 * missing values with empty strings or -1. Computed properties such as IsGIF, photo_pixel,
 * Photo_size, MD5FileName and IsShowMore derive display text and flags from those values when
 * read. The async methods copy the current values into database models for the collection and
 * history DAOs, and AddToPlayList also updates the player's shared lists on MainWindow.
 */
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.ApiModel;
using static SearchPictureTool_WPF.Model.ApiModel.ImageListModel;
using static SearchPictureTool_WPF.Model.ApiModel.PcScreen2Model;
using static SearchPictureTool_WPF.Model.ApiModel.PcScreenModel;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Model.DataBaseModel;
using static SearchPictureTool_WPF.Model.DuitangImgModel;
using static SearchPictureTool_WPF.Model.HuaBanModel;
using static SearchPictureTool_WPF.Model.JianDanModel;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using SearchPictureTool_WPF.Model.SearchByImageModel;
using static SearchPictureTool_WPF.Model.SoGouModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Media;
using SearchPictureTool_WPF.View;
using System.Windows;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// Lowercase members hold the raw values, and the constructors write most of them directly, so
    /// no change notifications fire while an item is built. The PascalCase wrappers below read the
    /// same values and raise OnPropertyChanged when they are set after construction.
    /// </summary>
    public class SearchResultListViewModel : BaseViewModel
    {
        /* Image ID */
        public string img_msg { get; set; }
        /// <summary>
        /// For sources without album data the constructors store empty strings and an album_count
        /// of -1; the Object_List and LogoWallpaperViewModel constructors store a count of 0
        /// instead.
        /// </summary>
        public string img_id { get; set; }
        public string album_id { get; set; }
        public string album_name { get; set; }
        public int album_count { get; set; }
        public int photo_width { get; set; }
        public int photo_height { get; set; }
        /// <summary>
        /// A photo_size of -1 marks an unknown size, which Photo_size shows as localized unknown
        /// text; 0 is not treated as unknown.
        /// </summary>
        public int photo_size { get; set; }
        /// <summary>
        /// Thumbnail shown in the list, usually loaded from a smaller address than real_photo_path.
        /// </summary>
        public ImageSource photo_path { get; set; }
        /// <summary>
        /// Full-size address that IsGIF, FileName, MD5FileName and every database save read. IsGIF
        /// and MD5FileName call string methods on it, so it must be set before they are read.
        /// </summary>
        public string real_photo_path { get; set; }
        /// <summary>
        /// Only the LogoWallpaperViewModel constructor sets this, to the same large URL as
        /// real_photo_path.
        /// </summary>
        public string reallocal_photo_path { get; set; }
        public bool iscollect { get; set; }
        public int collect_tag_id { get; set; }
        public DateTime modify_time { get; set; }
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool isselect { get; set; }
        /// <summary>
        /// 是否是图片库的图片
        /// </summary>
        public bool isimage { get; set; }
        /// <summary>
        /// Only the Object_List and huaban Pin constructors assign a SearchType; the others leave
        /// the enum's default value.
        /// </summary>
        public SearchType type { get; set; }
        /// <summary>
        /// These wrappers notify bindings, so a thumbnail or a size that is assigned after
        /// construction still refreshes the view.
        /// </summary>
        public int Photo_width
        {
            get { return photo_width; }
            set
            {
                photo_width = value;
                OnPropertyChanged("Photo_width");
            }
        }
        public int Photo_height
        {
            get { return photo_height; }
            set
            {
                photo_height = value;
                OnPropertyChanged("Photo_height");
            }
        }
        public ImageSource Photo_path
        {
            get { return photo_path; }
            set
            {
                photo_path = value;
                OnPropertyChanged("Photo_path");
            }
        }
        /// <summary>
        /// Returns "GIF" whenever IsGIF holds. Otherwise it returns width and height, such as
        /// 800x600, when isimage is true, and "0x0" for non-image entries like articles even if
        /// dimensions were stored.
        /// </summary>
        public string photo_pixel
        {
            get
            {
                if (!IsGIF)
                {
                    return isimage ? photo_width.ToString() + "x" + photo_height.ToString() : "0x0";
                }
                else
                {
                    return "GIF";
                }
            
            }
            set
            {
                photo_pixel = value;
                OnPropertyChanged("photo_pixel");
            }
        }
        /// <summary>
        /// Formats the stored size through Utils.GetImgSize unless it is -1, the unknown marker.
        /// The setter parses the text as a double and truncates it, so "2048.9" stores 2048.
        /// </summary>
        public string Photo_size
        {
            get
            {
                return photo_size != -1 ? Utils.GetImgSize(photo_size) : Utils.GetResource("Public_Unknown");
            }
            set
            {
                photo_size = (int)double.Parse(value);
                OnPropertyChanged("Photo_size");
            }
        }
        public String Reallocal_photo_path
        {
            get { return reallocal_photo_path; }
            set
            {
                reallocal_photo_path = value;
                OnPropertyChanged("Reallocal_photo_path");
            }
        }

        public bool Iscollect
        {
            get { return iscollect; }
            set
            {
                iscollect = value;
                OnPropertyChanged("Iscollect");
            }
        }
      
        /// <summary>
        /// Derived on each read from real_photo_path by Utils.GetFileName, which also receives the
        /// current IsGIF result.
        /// </summary>
        public string FileName
        {
            get
            {
                return Utils.GetFileName(real_photo_path, IsGIF);
            }
            set
            {
                FileName = value;
            }
        }
        public bool Isselect
        {
            get { return isselect; }
            set
            {
                isselect = value;
                OnPropertyChanged("Isselect");
            }
        }
        public bool Isimage
        {
            get { return isimage; }
            set
            {
                isimage = value;
                OnPropertyChanged("Isimage");
            }
        }

        /// <summary>
        /// Set only by the DBNewDownloadModel constructor.
        /// </summary>
        public bool IsDownload { get; set; }
        /// <summary>
        /// The getter always returns false. Assigning any value only raises the Ischange
        /// notification, which makes bindings on that name read it again.
        /// </summary>
        public bool Ischange { 
            get { return false; } 
            set
            {
                OnPropertyChanged("Ischange");
            }
        }

        /// <summary>
        /// True when ShowAdd is set or the item is an image; otherwise it follows IsLive. Example:
        /// with ShowAdd false and Isimage false, an item_type of "LIVE" gives true, while a null
        /// item_type gives false.
        /// </summary>
        public bool IsShowMore
        {
            get
            {
                if (!ShowAdd)
                {
                    if (!Isimage)
                        return IsLive;
                    return true;
                }
                return true;
            }
        }
        /* LiveViewPhoto ID */
        public string item_type { get; set; }
        /// <summary>
        /// 是否是网络资源
        /// </summary>
        public bool lv_isInternetRes { get; set; }
        /// <summary>
        /// Media-file values. The FeedItem constructor derives the internet path and file ID from a
        /// video URL, and the collection and download constructors restore all of them from stored
        /// records.
        /// </summary>
        public string lv_internetfilePath { get; set; }
        public string lv_fileID { get; set; }
        public string lv_filePath { get; set; }
        public string lv_fileName { get; set; }
        public string lv_thumbnailPath { get; set; }
        /// <summary>
        /// This single static DAO is shared by every instance and used by both collection save
        /// methods. The instance field dBImageCollectDao further down is a separate DAO that
        /// AddToPlayList uses.
        /// </summary>
        public static DBImageCollectDao DBImageCollectDaoService = new DBImageCollectDao();
        /// <summary>
        /// The checks run in order. The item is a GIF if real_photo_path contains ".gif" anywhere
        /// (case-sensitive), if the thumbnail's string form contains ".gif", or if the full path
        /// names none of .png, .jpg or .jpeg and the title contains "gif" in any case. Example: a
        /// path ending ".webp" with the title "Funny GIF" counts as a GIF. The setter only raises
        /// the notification.
        /// </summary>
        public bool IsGIF
        {
            get
            {
                if (real_photo_path.Contains(".gif"))
                {
                    return true;
                }
                else if (photo_path != null && photo_path.ToString().Contains(".gif"))
                {
                    return true;
                }
                else if (!real_photo_path.Contains(".png")
                    && !real_photo_path.Contains(".jpg")
                     && !real_photo_path.Contains(".jpeg")
                    && !string.IsNullOrEmpty(img_msg)
                    && img_msg.ToLower().Contains("gif"))
                {
                    return true;
                }
                return false;
            }
            set
            {
                OnPropertyChanged("IsGIF");
            }
        }

        /// <summary>
        /// Hashes real_photo_path with Utils.MD5 and appends an extension. The ".png" test runs
        /// first and matches ".png" anywhere in the path; otherwise the extension is ".gif" when
        /// IsGIF holds and ".jpg" for everything else. Example: "a.png?x.gif" gets ".png", and
        /// "b.webp" gets ".jpg" unless its title marks it as a GIF.
        /// </summary>
        public string MD5FileName
        {
            get
            {
                string md5 = SearchPictureTool_WPF.Util.Utils.MD5(real_photo_path);
                if (real_photo_path.IndexOf(".png") != -1)
                {
                    md5 += ".png";
                }
                else
                {
                    md5 += IsGIF ? ".gif" : ".jpg";
                }
                return md5;
            }
        }
        /// <summary>
        /// Compares item_type with the name of CollectKind.LIVE; a null item_type gives false.
        /// </summary>
        public bool IsLive
        {
            get
            {
                if (item_type != null)
                {
                    if (item_type == CollectKind.LIVE.ToString())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string backGroudColor { get; set; }
        /// <summary>
        /// Until a color is set, this returns the string form of the
        /// "image_list_loading_background" color resource; an empty string also counts as unset.
        /// </summary>
        public string BackGroudColor
        {
            get {
                if (!string.IsNullOrEmpty(backGroudColor))
                    return backGroudColor;
                else
                {
                    return Utils.FindColorInResource("image_list_loading_background").ToString();
                }
            }
            set
            {
                backGroudColor = value;
                OnPropertyChanged("BackGroudColor");
            }
        }

        /// <summary>
        /// ShowAdd feeds IsShowMore and is set per source. ShowDeleteCollect is set only for live
        /// collection records, and ShowDelete only for download records.
        /// </summary>
        public bool ShowAdd { get;  set; }
        public bool ShowDeleteCollect { get; set; }
        public bool ShowDelete { get; set; }

        /// <summary>
        /// Sets the background to white through the notifying wrapper, which replaces the loading
        /// color.
        /// </summary>
        internal void Method()
        {
            BackGroudColor = "#FFF";
        }

        /// <summary>
        /// Per-instance DAO that only AddToPlayList uses, for the playlist query and the insert.
        /// </summary>
        DBImageCollectDao dBImageCollectDao = new DBImageCollectDao();
        /// <summary>
        /// Leaves every value at its default. real_photo_path stays null until it is assigned, and
        /// IsGIF, FileName and MD5FileName need it set before they are read.
        /// </summary>
        public SearchResultListViewModel()
        {

        }

        /// <summary>
        /// The album may be null here, so the album fields fall back to empty and 0. The thumbnail
        /// loads from the unmodified path without passing this instance as vm. The full-size
        /// address has "gif_jpeg" rewritten to "gif", so IsGIF and MD5FileName see a GIF address.
        /// </summary>
        public SearchResultListViewModel(Object_List duitang)
        {
            img_id = duitang.id.ToString();
            img_msg = duitang.msg.TrimStart();
            album_id = duitang.album == null ? string.Empty : duitang.album.id.ToString();
            album_name = duitang.album == null ? string.Empty : duitang.album.name;
            album_count = duitang.album == null ? 0 : duitang.album.count;
            photo_width = duitang.photo.width;
            photo_height = duitang.photo.height;
            photo_size = duitang.photo.size;
            Photo_path = Utils.GetImgBitmapImage(duitang.photo.path, isScroll: true, vm: null);
            real_photo_path = duitang.photo.path.Replace("gif_jpeg", "gif");
            isimage = true;
            type = SearchType.DuiTang;
        }
        /// <summary>
        /// Only the first entry of pics is used, as both thumbnail and full-size address, so pics
        /// must hold at least one element. The dimensions are stored as 0, so photo_pixel shows
        /// "0x0".
        /// </summary>
        public SearchResultListViewModel(Comment jiandan)
        {
            img_id = jiandan.comment_ID;
            img_msg = string.Empty;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = 0;
            photo_height = 0;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(jiandan.pics[0], isScroll: true, vm: this);
            real_photo_path = jiandan.pics[0];
            isimage = true;
        }
        /// <summary>
        /// Only the encoded colon "%3A" in objurl is decoded; any other percent escapes stay as
        /// they are.
        /// </summary>
        public SearchResultListViewModel(Model.BaiduImgModel.Linkdata baidu)
        {
            img_id = baidu.di;
            img_msg = baidu.oriTitle.TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = baidu.width;
            photo_height = baidu.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(baidu.thumbnailUrl, isScroll: true, vm: this);
            real_photo_path = baidu.objurl.Replace("%3A", ":");
            isimage = true;
        }
        /// <summary>
        /// The thumbnail and the full-size address are the same URL, built by placing file.key
        /// after a fixed image host.
        /// </summary>
        public SearchResultListViewModel(Model.CaiJiModel.Pin caiji)
        {
            img_id = caiji.pin_id.ToString();
            img_msg = caiji.raw_text.TrimStart();
            album_id = caiji.board_id.ToString();
            album_name = caiji.board.title;
            album_count = caiji.board.pin_count;
            photo_width = caiji.file.width;
            photo_height = caiji.file.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(string.Format("http://img.hb.aicdn.com/{0}", caiji.file.key), isScroll: true, vm: this);
            real_photo_path = string.Format("http://img.hb.aicdn.com/{0}", caiji.file.key);
            isimage = true;
        }
        /// <summary>
        /// The ID is the MD5 of the thumbnail address. Width and height arrive as text, and
        /// int.Parse throws on non-numeric values.
        /// </summary>
        public SearchResultListViewModel(Model.QuarkImageModel.Data.Hit.ImageInfo.Item quark)
        {
            img_id = Utils.MD5(quark.img);
            img_msg = quark.title.TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = int.Parse(quark.width);
            photo_height = int.Parse(quark.height);
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(quark.img, isScroll: true, vm: this);
            real_photo_path = quark.bigPicUrl;
            isimage = true;
        }
        
        /// <summary>
        /// If converting size to int throws OverflowException, the size falls back to 0 rather than
        /// the -1 unknown marker, so Photo_size formats a zero size instead of showing the unknown
        /// text.
        /// </summary>
        public SearchResultListViewModel(Model.SoGouModel.Item sogou)
        {
            img_id = sogou.mf_id;
            img_msg = sogou.title.TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = sogou.width;
            photo_height = sogou.height;
            try
            {
                photo_size = (int)sogou.size;
            }
            catch (OverflowException)
            {
                photo_size = 0;
            }
            Photo_path = Utils.GetImgBitmapImage(sogou.thumbUrl, isScroll: true, vm: this);
            real_photo_path = sogou.oriPicUrl;
            isimage = true;
        }
        /// <summary>
        /// The title prefers the board's title and falls back to raw_text only when board is null.
        /// Both are trimmed at both ends, where most constructors trim only the start. The
        /// thumbnail and the full image come from the file's small and big URL helpers.
        /// </summary>
        public SearchResultListViewModel(Pin huaban)
        {
            img_id = huaban.pin_id.ToString();
            img_msg = huaban.board == null ? huaban.raw_text.Trim() : huaban.board.title.Trim();
            album_id = string.IsNullOrEmpty(huaban.board_id.ToString()) ? string.Empty : huaban.board_id.ToString();
            album_name = string.Empty;
            album_count = -1;
            photo_width = huaban.file.width;
            photo_height = huaban.file.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(huaban.file.GetSmallImgUrl(), isScroll: true, vm: this);
            real_photo_path = huaban.file.GetBigImgUrl();
            isimage = true;
            type = SearchType.HuaBan;
        }
        /// <summary>
        /// The title passes through Utils.FormatTitle before trimming, and int.Parse reads width
        /// and height from text.
        /// </summary>
        public SearchResultListViewModel(Model._360Model.List _360)
        {
            img_id = _360.id;
            img_msg = Utils.FormatTitle(_360.title).TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = int.Parse(_360.width);
            photo_height = int.Parse(_360.height);
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(_360.thumb, isScroll: true, vm: this);
            real_photo_path = _360.img;
            isimage = true;
        }
        /// <summary>
        /// contentSize is kept as the size, so Photo_size formats it unless it equals -1.
        /// </summary>
        public SearchResultListViewModel(Model.BingModel.Image bing)
        {
            img_id = bing.imageId;
            img_msg = bing.name;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = bing.width;
            photo_height = bing.height;
            photo_size = bing.contentSize;
            Photo_path = Utils.GetImgBitmapImage(bing.thumbnailUrl, isScroll: true, vm: this);
            real_photo_path = bing.contentUrl;
            isimage = true;
        }
        /// <summary>
        /// When the small URL contains "bdimg", the large URL is loaded as the thumbnail instead,
        /// and the same choice repeats in the objectId-based constructors below. Only this one and
        /// some API constructors set ShowAdd, which makes IsShowMore true.
        /// </summary>
        public SearchResultListViewModel(Model.Bmob.ComputerImageModel computer)
        {
            img_id = computer.objectId;
            img_msg = Utils.FormatTitle(computer.content).TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = computer.width;
            photo_height = computer.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(computer.smallImageUrl.IndexOf("bdimg") == -1 ? computer.smallImageUrl : computer.largeImageUrl, isScroll: true, vm: this);
            real_photo_path = computer.largeImageUrl;
            isimage = true;
            ShowAdd = true;
        }
        /// <summary>
        /// Uses the same small/large thumbnail choice as the computer image constructor, but
        /// ShowAdd stays false.
        /// </summary>
        public SearchResultListViewModel(Model.Bmob.PhoneWrapperModel phone)
        {
            img_id = phone.objectId;
            img_msg = Utils.FormatTitle(phone.content).TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = phone.width;
            photo_height = phone.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(phone.smallImageUrl.IndexOf("bdimg") == -1 ? phone.smallImageUrl : phone.largeImageUrl, isScroll: true, vm: this);
            real_photo_path = phone.largeImageUrl;
            isimage = true;
        }
        /// <summary>
        /// A single URL serves as both thumbnail and full image, and the dimensions are stored as
        /// 0.
        /// </summary>
        public SearchResultListViewModel(Model.Bmob.CoverModel cover)
        {
            img_id = cover.objectId;
            img_msg = string.Empty;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = 0;
            photo_height = 0;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(cover.imageUrl, isScroll: true, vm: this);
            real_photo_path = cover.imageUrl;
            isimage = true;
        }
        public SearchResultListViewModel(Model.Bmob.CoverImageModel cover)
        {
            img_id = cover.objectId;
            img_msg = Utils.FormatTitle(cover.content).TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = cover.width;
            photo_height = cover.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(cover.smallImageUrl.IndexOf("bdimg") == -1 ? cover.smallImageUrl : cover.largeImageUrl, isScroll: true, vm: this);
            real_photo_path = cover.largeImageUrl;
            isimage = true;
        }
        /// <summary>
        /// Keeps the reported size and enables ShowAdd.
        /// </summary>
        public SearchResultListViewModel(Model.ApiModel.ImageListModel.Datum image)
        {
            img_id = image.id.ToString();
            img_msg = string.Empty;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = image.width;
            photo_height = image.height;
            photo_size = image.size;
            Photo_path = Utils.GetImgBitmapImage(image.thumbUrl, isScroll: true, vm: this);
            real_photo_path = image.largeUrl;
            isimage = true;
            ShowAdd = true;
        }
        /// <summary>
        /// Explicitly sets ShowAdd to false and marks the size as unknown.
        /// </summary>
        public SearchResultListViewModel(Model.ApiModel.W image)
        {
            img_id = image.id.ToString();
            img_msg = string.Empty;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = image.width;
            photo_height = image.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(image.thumbUrl, isScroll: true, vm: this);
            real_photo_path = image.largeUrl;
            isimage = true;
            ShowAdd = false;
        }
        /// <summary>
        /// When the thumbnail URL contains either of the two host fragments, the large URL is
        /// loaded as the thumbnail instead; the reported size is kept.
        /// </summary>
        public SearchResultListViewModel(Model.ApiModel.PcScreen2Model.Content image)
        {
            img_id = image.id.ToString();
            img_msg = image.title;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = image.width;
            photo_height = image.height;
            photo_size = image.size;
            Photo_path = Utils.GetImgBitmapImage((image.thumbUrl.Contains("bdstatic") || image.thumbUrl.Contains("baidu"))
                ? image.largeUrl : image.thumbUrl, isScroll: true, vm: this);
            real_photo_path = image.largeUrl;
            isimage = true;
            ShowAdd = true;
         }
        public SearchResultListViewModel(Model.ApiModel.PcScreenModel.Datum image)
        {
            img_id = image.id.ToString();
            img_msg = string.Empty;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = image.width;
            photo_height = image.height;
            photo_size = image.size;
            Photo_path = Utils.GetImgBitmapImage(image.thumbUrl, isScroll: true, vm: this);
            real_photo_path = image.largeUrl;
            isimage = true;
        }
        /// <summary>
        /// photo_size is never assigned here, so it keeps the default 0, and Photo_size formats a
        /// zero size rather than the unknown text.
        /// </summary>
        public SearchResultListViewModel(PlayListViewModel image)
        {
            img_id = image.Img_id;
            img_msg = image.Title;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = 0;
            photo_height = 0;
            Photo_path = Utils.GetImgBitmapImage(image.ThumbPhoto_path, isScroll: true, vm: this);
            real_photo_path = image.Photo_path;
            isimage = true;
        }
        /// <summary>
        /// A non-empty coverUrl replaces both the thumbnail and the full-size address; otherwise
        /// thumbUrl and largeUrl are used. The thumbnail gets a width hint of 100.
        /// </summary>
        public SearchResultListViewModel(Model.ApiModel.FeedItem image)
        {
            img_id = image.id.ToString();
            img_msg = image.title;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = image.width;
            photo_height = image.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(string.IsNullOrEmpty(image.coverUrl) ? image.thumbUrl : image.coverUrl, isScroll: true, vm: this, scrollWidth: 100);
            real_photo_path = string.IsNullOrEmpty(image.coverUrl) ? image.largeUrl : image.coverUrl;
            isimage = true;
            // A video URL turns the item into an internet media entry whose file ID is the MD5 of
            // the video address.
            if (!string.IsNullOrEmpty(image.videoUrl))
            {
                lv_isInternetRes = true;
                lv_internetfilePath = image.videoUrl;
                lv_fileID = Utils.MD5(lv_internetfilePath);
                lv_thumbnailPath = image.source;
                // item_type is still null at this point, so IsLive is false and Isimage is set to
                // true.
                Isimage = !IsLive;
                lv_fileName = img_msg;
                // When the title has no dot, an extension is taken from the video URL. Anything
                // after the last '?' is dropped, then the text from the last '.' onward is
                // lowercased and appended. Example: the title "clip" with a URL ending
                // "abc.MP4?t=1" gives "clip.mp4".
                if (lv_fileName.IndexOf(".") == -1)
                {
                    int num = image.videoUrl.LastIndexOf('?');
                    string text = image.videoUrl;
                    if (num != -1)
                    {
                        text = image.videoUrl.Substring(0, num).ToLower();
                    }
                    int num2 = text.LastIndexOf('.');
                    if (num2 != -1)
                    {
                        text = text.Substring(num2, text.Length - num2).ToLower();
                        lv_fileName += text;
                    }
                }
                // The file name, with any appended extension, also becomes the title. Its file
                // type sets item_type, which IsLive and IsShowMore then read.
                img_msg = lv_fileName;
                item_type = AttachmentProvider.GetFileType(lv_fileName).ToString();
            }
        }
        public SearchResultListViewModel(Model.Bmob.TouXiangImageModel touxiang)
        {
            img_id = touxiang.objectId;
            img_msg = Utils.FormatTitle(touxiang.content).TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width =touxiang.width;
            photo_height = touxiang.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(touxiang.smallImageUrl.IndexOf("bdimg") == -1 ? touxiang.smallImageUrl : touxiang.largeImageUrl, isScroll: true, vm: this);
            real_photo_path = touxiang.largeImageUrl;
            isimage = true;
        }
        public SearchResultListViewModel(Model.Bmob.BiaoQingBaoImageModel biaoqingbao)
        {
            img_id = biaoqingbao.objectId;
            img_msg = Utils.FormatTitle(biaoqingbao.content).TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = biaoqingbao.width;
            photo_height = biaoqingbao.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(biaoqingbao.smallImageUrl.IndexOf("bdimg") == -1 ? biaoqingbao.smallImageUrl : biaoqingbao.largeImageUrl, isScroll: true, vm: this);
            real_photo_path = biaoqingbao.largeImageUrl;
            isimage = true;
        }
        public SearchResultListViewModel(Model.Bmob.UserActionImageModel userAction)
        {
            img_id = userAction.objectId;
            img_msg = Utils.FormatTitle(userAction.content).TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = userAction.width;
            photo_height = userAction.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(userAction.smallImageUrl.IndexOf("bdimg") == -1 ? userAction.smallImageUrl : userAction.largeImageUrl, isScroll: true, vm: this);
            real_photo_path = userAction.largeImageUrl;
            isimage = true;
        }
        /* Image From SearchByImage */
        public SearchResultListViewModel(Model.SearchByImageModel.SearchByImageSoGouModel.Item sogou)
        {
            img_id = sogou.mf_id;
            img_msg = sogou.markedTitle.TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = int.Parse(sogou.width);
            photo_height = int.Parse(sogou.height);
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(sogou.thumbUrl, isScroll: true, vm: this);
            real_photo_path = sogou.ori_pic_url;
            isimage = true;
        }
        /// <summary>
        /// smallSrc is loaded as the thumbnail and src is kept as the full image.
        /// </summary>
        public SearchResultListViewModel(Model.SearchByImageModel.SearchByImage360Model.List _360)
        {
            img_id = _360.id;
            img_msg = Utils.FormatTitle(_360.title).TrimStart();
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = _360.width;
            photo_height = _360.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(_360.smallSrc, isScroll: true, vm: this);
            real_photo_path = _360.src;
            isimage = true;
        }
        public SearchResultListViewModel(SearchByImageBingModel.Visuallysimilarimage bing)
        {
            img_id = bing.imageId;
            img_msg = bing.name;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = bing.width;
            photo_height = bing.height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(bing.thumbnailUrl, isScroll: true, vm: this);
            real_photo_path = bing.contentUrl;
            isimage = true;
        }
        public SearchResultListViewModel(Model.SearchByImageModel.SearchByImageIQDBModel iqdb)
        {
            // The ID is the MD5 of imgsrc, which also serves as both thumbnail and full-size
            // address.
            img_id = Utils.MD5(iqdb.imgsrc);
            // The similarity and source values are formatted into localized templates. The size is
            // unknown.
            img_msg = string.Format(Utils.GetResource("IQDB_Similarity"), iqdb.similarity);
            album_id = string.Empty;
            album_name = string.Format(Utils.GetResource("IQDB_Source"), iqdb.source);
            album_count = -1;
            photo_width = 0;
            photo_height = 0;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(iqdb.imgsrc, isScroll: true, vm: this);
            real_photo_path = iqdb.imgsrc;
            isimage = true;
        }

        /*ImageArticle*/
        public SearchResultListViewModel(Model.Bmob.ImageArticleModel imageArticle)
        {
            // Articles get fixed 300x168 dimensions, a wider thumbnail hint of 400 and isimage
            // false. photo_pixel therefore shows "0x0" unless IsGIF matches, and real_photo_path
            // holds routeUrl rather than an image address.
            img_id = imageArticle.objectId;
            img_msg = imageArticle.content;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = 300;
            photo_height = 168;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(imageArticle.iamgeUrl, isScroll: true, vm: this, scrollWidth: 400);
            real_photo_path = imageArticle.routeUrl;
            isimage = false;
        }

        /// <summary>
        /// Copies the carousel item's dimensions and addresses and uses the same thumbnail hint of
        /// 400.
        /// </summary>
        public SearchResultListViewModel(CarouselImageViewModel image)
        {
            img_id = image.id.ToString();
            img_msg = image.content;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = image.photo_width;
            photo_height = image.photo_height;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(image.source, isScroll: true, vm: this, scrollWidth: 400);
            real_photo_path = image.real_photo_path;
            isimage = true;
        }
        /*DataBase Model*/
        public SearchResultListViewModel(DBImageCollectModel image)
        {
            // Restores a collected record, and its photo_path serves as both the thumbnail source
            // and real_photo_path. item_type is assigned before Isimage, so IsLive reflects the
            // stored kind: live items get Isimage false plus ShowDeleteCollect, and all others get
            // Isimage true. ShowAdd is always enabled.
            img_msg = image.img_msg;
            img_id = image.img_id;
            album_id = image.album_id;
            album_name = image.album_name;
            album_count = image.album_count;
            photo_width = image.photo_width;
            photo_height = image.photo_height;
            photo_size = image.photo_size;
            iscollect = image.iscollect;
            collect_tag_id = image.collect_tag_id;
            Photo_path = Utils.GetImgBitmapImage(image.photo_path, isScroll: true, vm: this);
            real_photo_path = image.photo_path;
            modify_time = image.modify_time;
            item_type = image.item_type;
            lv_isInternetRes = image.lv_isInternetRes;
            lv_internetfilePath = image.lv_internetfilePath;
            lv_fileID = image.lv_fileID;
            lv_filePath = image.lv_filePath;
            lv_fileName = image.lv_fileName;
            lv_thumbnailPath = image.lv_thumbnailPath;
            Isimage = !IsLive;
            ShowAdd = true;
            if (IsLive)
            {
                ShowDeleteCollect = true;
            }
        }
        /* Download*/
        public SearchResultListViewModel(DBNewDownloadModel image)
        {
            // Download records always start with Isimage false, IsDownload true and ShowDelete
            // true, and iscollect and collect_tag_id are not restored. ShowAdd is disabled only
            // for live items that are not internet resources.
            img_msg = image.img_msg;
            img_id = image.img_id;
            album_id = image.album_id;
            album_name = image.album_name;
            album_count = image.album_count;
            photo_width = image.photo_width;
            photo_height = image.photo_height;
            photo_size = image.photo_size;
            Photo_path = Utils.GetImgBitmapImage(image.photo_path, isScroll: true, vm: this);
            real_photo_path = image.photo_path;
            modify_time = image.modify_time;
            item_type = image.item_type;
            lv_isInternetRes = image.lv_isInternetRes;
            lv_internetfilePath = image.lv_internetfilePath;
            lv_fileID = image.lv_fileID;
            lv_filePath = image.lv_filePath;
            lv_fileName = image.lv_fileName;
            lv_thumbnailPath = image.lv_thumbnailPath;
            Isimage = false;
            IsDownload = true;
            if (item_type == CollectKind.LIVE.ToString() && !lv_isInternetRes)
            {
                ShowAdd = false;
            }
            else
            {
                ShowAdd = true;
            }
            ShowDelete = true;
        }
        public SearchResultListViewModel(DBImageHistoryModel image)
        {
            // History records restore only the shared image fields, not the lv_ media fields,
            // item_type or the collection state, and they always enable ShowAdd.
            img_msg = image.img_msg;
            img_id = image.img_id;
            album_id = image.album_id;
            album_name = image.album_name;
            album_count = image.album_count;
            photo_width = image.photo_width;
            photo_height = image.photo_height;
            photo_size = image.photo_size;
            Photo_path = Utils.GetImgBitmapImage(image.photo_path, isScroll: true, vm: this);
            real_photo_path = image.photo_path;
            modify_time = image.modify_time;
            isimage = true;
            ShowAdd = true;
        }
        /* ImgWebView */
        public SearchResultListViewModel(ImageFeatureItemModel image, bool isNeedPhoto_path = false)
        {
            // The thumbnail is loaded only when isNeedPhoto_path is true. Otherwise Photo_path
            // stays null and IsGIF skips its thumbnail check.
            img_id = image.id.ToString();
            img_msg = image.detailInfo;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = -1;
            photo_width = image.width;
            photo_height = image.height;
            photo_size = -1;
            real_photo_path = image.largeUrl;
            isimage = true;
            if (isNeedPhoto_path)
            {
                Photo_path = Utils.GetImgBitmapImage(image.thumbUrl, isScroll: true, vm: null, scrollWidth: 100);
            }
        }
        public SearchResultListViewModel(Model.Mblog weiboimage,string pic_ids)
        {
            // pic_ids names this single picture. The post's mid becomes album_id, and album_count
            // is the number of picture ids in the post. The thumbnail and the full image use the
            // same id under a fixed host with different size path segments.
            img_id = pic_ids;
            img_msg = weiboimage.text.TrimStart();
            album_id = weiboimage.mid;
            album_name = string.Empty;
            album_count = weiboimage.pic_ids.Length;
            photo_width = 0;
            photo_height = 0;
            photo_size = -1;
            Photo_path = Utils.GetImgBitmapImage(string.Format("http://wx2.sinaimg.cn/bmiddle/{0}", pic_ids), isScroll: true, vm: null);
            real_photo_path = string.Format("http://wx2.sinaimg.cn/large/{0}", pic_ids);
            isimage = true;
        }
        /* LogoWallpaper */
        public SearchResultListViewModel(LogoWallpaperViewModel source)
        {
            img_id = source.ID.ToString();
            // The title falls back from Title to DetailInfo to an empty string, trimming the
            // start.
            img_msg = source.Title!=null? source.Title.TrimStart() : source.DetailInfo != null ? source.DetailInfo.TrimStart() :string.Empty;
            album_id = string.Empty;
            album_name = string.Empty;
            album_count = 0;
            photo_width = source.Width;
            photo_height = source.Height;
            photo_size = source.Size;
            // The source's already-loaded thumbnail is reused, and the large URL goes to both
            // Reallocal_photo_path and real_photo_path.
            Photo_path = source.ThumbUrlBI;
            Reallocal_photo_path = source.LargeUrl;
            real_photo_path = source.LargeUrl;
            isimage = true;
        }

        /// <summary>
        /// Runs on the thread pool and copies the current values into a DBImageCollectModel, saving
        /// the full-size address as photo_path, then awaits the older update-or-insert DAO call.
        /// Any exception gives false instead of propagating. item_type and the lv_ fields are not
        /// part of the saved model.
        /// </summary>
        public async Task<bool> UpdateOrInsertImageCollectByPhotoPath_Old()
        {
            return await Task.Run(async () =>
            {
                try
                {
                    DBImageCollectModel dbImageCollectModel = new DBImageCollectModel
                    {
                        img_msg = img_msg,
                        img_id = img_id,
                        album_id = album_id,
                        album_name = album_name,
                        album_count = album_count,
                        photo_width = photo_width,
                        photo_height = photo_height,
                        photo_size = photo_size,
                        photo_path = real_photo_path,
                        iscollect = iscollect,
                        collect_tag_id = collect_tag_id
                    };
                    await DBImageCollectDaoService.UpdateOrInsertModelListDBAsync_Old(dbImageCollectModel);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Builds the same snapshot as the _Old method but passes it to CollectOrCollectUnAsync.
        /// iscollect and collect_tag_id are saved as they stand, so callers set them first.
        /// </summary>
        public async Task<bool> UpdateOrInsertImageCollectByPhotoPath()
        {
            return await Task.Run(async () =>
            {
                try
                {
                    DBImageCollectModel dbImageCollectModel = new DBImageCollectModel
                    {
                        img_msg = img_msg,
                        img_id = img_id,
                        album_id = album_id,
                        album_name = album_name,
                        album_count = album_count,
                        photo_width = photo_width,
                        photo_height = photo_height,
                        photo_size = photo_size,
                        photo_path = real_photo_path,
                        iscollect = iscollect,
                        collect_tag_id = collect_tag_id
                    };
                    await DBImageCollectDaoService.CollectOrCollectUnAsync(dbImageCollectModel);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// On the thread pool, saves a history record tagged with imageHistoryType through the
        /// static DBImageHistoryDao call; any exception gives false. Collection state and the lv_
        /// fields are not included.
        /// </summary>
        public async Task<bool> UpdateOrInsertImageHistoryByPhotoPath(ImageHistoryType imageHistoryType)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    DBImageHistoryModel dbImageCollectModel = new DBImageHistoryModel
                    {
                        img_msg = img_msg,
                        img_id = img_id,
                        album_id = album_id,
                        album_name = album_name,
                        album_count = album_count,
                        photo_width = photo_width,
                        photo_height = photo_height,
                        photo_size = photo_size,
                        photo_path = real_photo_path,
                        imageHistoryType= imageHistoryType
                    };
                    await DBImageHistoryDao.UpdateOrInsertModelListDBAsync(dbImageCollectModel);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Returns -1 when the playlist limit is reached, 1 after a successful insert, and 0 for a
        /// duplicate or any other failure. The limit is 100 entries while IsVipRunning and 20
        /// otherwise, and a null query result skips the check. Example: a free user with 19 entries
        /// may add a 20th, and the next call is refused.
        /// </summary>
        public async Task<int> AddToPlayList()
        {
            ObservableCollection<DBImageCollectModel> imageCollectModelsplaylist = await dBImageCollectDao.QueryImageCollectListDBGetPlayListAsync();
            if (imageCollectModelsplaylist != null)
            {
                if (MainWindow.loginSuccessfulViewModel.IsVipRunning && imageCollectModelsplaylist.Count >= 100)
                {
                    Utils.SendToast(Utils.GetResource("Play_List_Limit_All"));
                    return -1;//超过限制，不能收藏
                }
                else if (!MainWindow.loginSuccessfulViewModel.IsVipRunning && imageCollectModelsplaylist.Count >= 20)
                {
                    Utils.SendToast(Utils.GetResource("Play_List_Limit_Free"));
                    return -1;//超过限制，不能收藏
                }
            }
            DBImageCollectModel playItem = new DBImageCollectModel();
            playItem.item_type = CollectKind.PLAYLIST.ToString();
            playItem.lv_internetfilePath = lv_internetfilePath;
            playItem.lv_isInternetRes = lv_isInternetRes;
            // Live items save the thumbnail's string form as photo_path, and other items save
            // real_photo_path. The record is tagged as a playlist entry through item_type and
            // DBImageCollectDao.PlayListTagId.
            playItem.photo_path = item_type == CollectKind.LIVE.ToString() ? Photo_path.ToString() : real_photo_path;
            playItem.img_msg = img_msg;
            playItem.lv_fileName = lv_fileName;
            playItem.lv_fileID = lv_fileID;
            playItem.img_id = img_id;
            playItem.iscollect = true;
            playItem.album_id = album_id;
            playItem.album_name = album_name;
            playItem.album_count = album_count;
            playItem.photo_width = photo_width;
            playItem.photo_height = photo_height;
            playItem.photo_size = photo_size;
            playItem.collect_tag_id = DBImageCollectDao.PlayListTagId;
            int result = await dBImageCollectDao.AddPlayListDBAsync(playItem);
            // A non-negative DAO result counts as success, and -1 means the entry already exists.
            // Any other negative value returns 0 without a toast.
            if (result >= 0)
            {
                // New entries go to index 0 of both player lists.
                MainWindow.playerViewModel.PlayListViewModelList.Insert(0, new PlayListViewModel(playItem));
                // The PlayListViewModel is built while iscollect is true. The flag is cleared
                // afterwards if no collected record shares lv_internetfilePath, before the same
                // playItem goes into CollectList.
                var collectItems = await DBImageCollectDao.QueryImageCollectListDBByInternetfilePathAsync(lv_internetfilePath);
                if (collectItems == null || collectItems.Count == 0)
                {
                    playItem.iscollect = false;
                }
                MainWindow.playerViewModel.CollectList.Insert(0, playItem);
                Utils.SendToast(Utils.GetResource("Play_List_Add_Success"));
                return 1;//新增成功
            }
            else if (result == -1)
            {
                Utils.SendToast(Utils.GetResource("Play_List_Add_Duplicate"));
                return 0;//重复数据
            }
            return 0;//新增失败
        }
    }
}
