/*
 * Builds a WPF BitmapImage from a file path or URL, decoded at a given width.
 */
using System;
using System.Net.Cache;
using System.Windows.Media.Imaging;

namespace DesktopWidget_WPF.Util
{
    public class Utils
    {
        /// <summary>
        /// 按指定宽度解码图片（本地路径或网址）；isCache 为 true 时整图读入内存并使用网络缓存。
        /// 路径无效时返回 null。
        /// </summary>
        public static BitmapImage GetImgBitmapImage(string path, bool isCache, int decodePixelWidth)
        {
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                // Only the width is set, so the height keeps the image's aspect ratio. A width of
                // 0 decodes at full size.
                bitmapImage.DecodePixelWidth = decodePixelWidth;
                if (isCache)
                {
                    // OnLoad reads the whole image during EndInit, so the source isn't held open
                    // afterwards. The other branch uses IgnoreImageCache, so each call reads the
                    // source again instead of reusing an image already cached for that URI.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable);
                }
                else
                {
                    bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                }
                bitmapImage.EndInit();
                return bitmapImage;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
