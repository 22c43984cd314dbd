/*
 * Builds a label naming the collected tag used as the wallpaper source by looking up the bound tag
 * id in the database.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    public class AutoChangeWallpaperSourceTBTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var task = Task.Run(async () =>
            {
                // A negative id means no tag is set, so the label is empty; an id with no matching
                // row is empty too.
                if ((int)value >= 0)
                {
                    Dao.DataBaseDao.DBCollectTagDao dao = new Dao.DataBaseDao.DBCollectTagDao();
                    var tags = await dao.QueryCollectTagByIdAsync((int)value);

                    if (tags != null)
                    {
                        return string.Format(Util.Utils.GetResource("Setting_Wallpaper_Source_Now"), tags.collect_tag);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            });
            // Blocks the calling thread until the lookup finishes. Running the query inside
            // Task.Run keeps its continuation off the UI thread, so waiting here does not
            // deadlock.
            return task.Result;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
