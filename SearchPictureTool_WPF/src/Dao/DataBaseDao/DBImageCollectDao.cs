using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Dao.DataBaseDao
{
    /// <summary>
    /// 收藏表：图片按收藏标签（collect_tag_id）存放，一张图可在多个标签下各有一行；
    /// 动态壁纸收藏的标签为-2，播放列表的标签为-3
    /// </summary>
    public class DBImageCollectDao : DBBaseDao<DBImageCollectModel>
    {
        /// <summary>
        /// 播放列表的标签
        /// </summary>
        public const int PlayListTagId = -3;

        /// <summary>
        /// 根据收藏标签查询已收藏的图片，新收藏的在前，从第skip个起取take个（默认全部）
        /// </summary>
        /// <param name="collect_tag_id"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBImageCollectModel>> QueryImageCollectListDBByCollectTagAsync(int collect_tag_id, int skip = 0, int take = int.MaxValue)
        {
            // Filtering, ordering and paging all happen in SQL, so skip counts only collected rows
            // of this tag. For example, skip 20 and take 20 give the 21st to 40th most recent, and
            // the default take of int.MaxValue returns every remaining row.
            return new ObservableCollection<DBImageCollectModel>(await App._Connection.Table<DBImageCollectModel>().Where(v => v.collect_tag_id == collect_tag_id && v.iscollect == true).OrderByDescending(p => p.modify_time).Skip(skip).Take(take).ToListAsync());
        }

        /// <summary>
        /// 在收藏标签中随机取一张图，没有则返回null
        /// </summary>
        /// <param name="collect_tag_id"></param>
        /// <returns></returns>
        public static async Task<DBImageCollectModel> QueryRandomImageCollectListDBByCollectTagAsync(int collect_tag_id)
        {
            try
            {
                ObservableCollection<DBImageCollectModel> imageList = await QueryImageCollectListDBByCollectTagAsync(collect_tag_id);
                if (imageList.Count != 0)
                {
                    // The upper bound of Next is exclusive, so with 5 rows the index is 0 to 4.
                    return imageList[new Random().Next(0, imageList.Count)];
                }
                return null;
            }
            catch (Exception)
            {
                // Failure also returns null, so null does not prove the tag is empty.
                return null;
            }
        }

        /// <summary>
        /// 根据图片路径查询这张图所在的各个收藏（不含播放列表）
        /// </summary>
        /// <param name="photo_path"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBImageCollectModel>> QueryImageCollectListDBByPhotoPathAsync(string photo_path)
        {
            try
            {
                // Play list rows are left out so they never count as a collection of the picture.
                // The result is null on failure and empty when the picture is not collected.
                return new ObservableCollection<DBImageCollectModel>(await App._Connection.Table<DBImageCollectModel>().Where(v => v.photo_path == photo_path && v.iscollect == true && v.collect_tag_id != PlayListTagId).ToListAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 根据动态壁纸网络地址查询收藏（不含播放列表）
        /// </summary>
        /// <param name="lv_internetfilePath"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBImageCollectModel>> QueryImageCollectListDBByInternetfilePathAsync(string lv_internetfilePath)
        {
            try
            {
                return new ObservableCollection<DBImageCollectModel>(await App._Connection.Table<DBImageCollectModel>().Where(v => v.lv_internetfilePath == lv_internetfilePath && v.iscollect == true && v.collect_tag_id != PlayListTagId).ToListAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 查询收藏的动态壁纸，新收藏的在前，从第skip个起取take个
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public static async Task<ObservableCollection<DBImageCollectModel>> QueryImageCollectListDBGetLiveAsync(int skip = 0, int take = 40)
        {
            // The enum name is stored as text and held in a local, so the predicate compares
            // against a plain string.
            string live = CollectKind.LIVE.ToString();
            // collect_tag_id is not filtered, so live wallpapers from every tag come back, play
            // list rows included if they are marked collected.
            return new ObservableCollection<DBImageCollectModel>(await App._Connection.Table<DBImageCollectModel>().Where(v => v.item_type == live && v.iscollect == true).OrderByDescending(p => p.modify_time).Skip(skip).Take(take).ToListAsync());
        }

        /// <summary>
        /// 查询播放列表，新加入的在前；失败返回null
        /// </summary>
        /// <returns></returns>
        public async Task<ObservableCollection<DBImageCollectModel>> QueryImageCollectListDBGetPlayListAsync()
        {
            try
            {
                // iscollect is not checked, so every row under the play list tag counts as a play
                // list entry.
                return new ObservableCollection<DBImageCollectModel>(await App._Connection.Table<DBImageCollectModel>().Where(v => v.collect_tag_id == PlayListTagId).OrderByDescending(p => p.modify_time).ToListAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 加入播放列表：返回新记录的Id；img_id已在播放列表中返回-1，失败返回-2
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public async Task<int> AddPlayListDBAsync(DBImageCollectModel image)
        {
            try
            {
                string img_id = image.img_id;
                List<DBImageCollectModel> result = await App._Connection.Table<DBImageCollectModel>().Where(v => v.collect_tag_id == PlayListTagId && v.img_id == img_id).ToListAsync();
                // Duplicates in the play list are judged by img_id alone, not by path.
                if (result.Count != 0)
                {
                    return -1;
                }
                image.modify_time = DateTime.Now;
                // image is inserted with its own collect_tag_id, so the caller must set it to
                // PlayListTagId for the row to appear in the play list.
                await App._Connection.InsertAsync(image);
                return image._Id;
            }
            catch (Exception)
            {
                // -2 keeps a failure apart from the -1 already-present result.
                return -2;
            }
        }

        /// <summary>
        /// 收藏或取消收藏动态壁纸（按img_id即文件ID）：
        /// 收藏时更新已有记录（返回1）或插入（返回新Id），取消收藏时删除记录（返回删除条数），失败返回-1
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public async Task<int> UpdateOrInsertLiveModelListDBAsync(DBImageCollectModel image)
        {
            try
            {
                string live = CollectKind.LIVE.ToString();
                string img_id = image.img_id;
                if (!image.iscollect)
                {
                    // This removes every live row with this img_id across all tags, play list
                    // included. The count may be 0.
                    return await App._Connection.ExecuteAsync("delete from DBImageCollectModel where item_type = ? and img_id = ?", live, img_id);
                }
                // The lookup ignores collect_tag_id, so collecting a stored wallpaper again
                // overwrites that row, tag included, instead of adding one.
                List<DBImageCollectModel> result = await App._Connection.Table<DBImageCollectModel>().Where(v => v.item_type == live && v.img_id == img_id).ToListAsync();
                image.modify_time = DateTime.Now;
                if (result.Count != 0)
                {
                    image._Id = result[0]._Id;/*id要继续用原来的，否则会新增*/
                    return await App._Connection.UpdateAsync(image);
                }
                await App._Connection.InsertAsync(image);
                return image._Id;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 旧的收藏方式（一张图只在一个标签下）：按图片路径更新已有收藏（改到新标签）或插入；
        /// iscollect为false时删除这张图的全部收藏（不含播放列表）。失败返回-1
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public async Task<int> UpdateOrInsertModelListDBAsync_Old(DBImageCollectModel image)
        {
            try
            {
                string photo_path = image.photo_path;
                if (!image.iscollect)
                {
                    return await App._Connection.ExecuteAsync("delete from DBImageCollectModel where photo_path = ? and collect_tag_id <> ?", photo_path, PlayListTagId);
                }
                List<DBImageCollectModel> result = await App._Connection.Table<DBImageCollectModel>().Where(v => v.photo_path == photo_path && v.collect_tag_id != PlayListTagId).ToListAsync();
                image.modify_time = DateTime.Now;
                if (result.Count != 0)
                {
                    // Only the first matching row is updated. Any other rows for the same path
                    // stay as they are.
                    image._Id = result[0]._Id;
                    return await App._Connection.UpdateAsync(image);
                }
                await App._Connection.InsertAsync(image);
                return image._Id;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 把图片收藏到collect_tag_id标签下，或从该标签取消收藏（iscollect为false）。
        /// 返回更新条数、新Id或删除条数，失败返回-1
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public async Task<int> CollectOrCollectUnAsync(DBImageCollectModel image)
        {
            try
            {
                string photo_path = image.photo_path;
                int collect_tag_id = image.collect_tag_id;
                if (!image.iscollect)
                {
                    // Only the row under this tag is removed, and the picture stays collected
                    // under its other tags.
                    return await App._Connection.ExecuteAsync("delete from DBImageCollectModel where photo_path = ? and collect_tag_id = ?", photo_path, collect_tag_id);
                }
                // Path and tag together are the key, giving one row per picture per tag.
                List<DBImageCollectModel> result = await App._Connection.Table<DBImageCollectModel>().Where(v => v.photo_path == photo_path && v.collect_tag_id == collect_tag_id).ToListAsync();
                image.modify_time = DateTime.Now;
                if (result.Count != 0)
                {
                    image._Id = result[0]._Id;
                    return await App._Connection.UpdateAsync(image);
                }
                await App._Connection.InsertAsync(image);
                return image._Id;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 删除某标签下的全部记录（-3即清空播放列表），返回删除条数，失败返回-1
        /// </summary>
        /// <param name="collect_tag_id"></param>
        /// <returns></returns>
        public async Task<int> DeleteCollectImageByTagIDAsync(int collect_tag_id)
        {
            try
            {
                // This works for any tag, including -2 and -3. No matching rows returns 0, not -1.
                return await App._Connection.ExecuteAsync("delete from DBImageCollectModel where collect_tag_id = ?", collect_tag_id);
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
