// Stand-in for WinRT Windows.System.UserProfile.UserProfilePersonalizationSettings, which no registry
// serves for net48. Written from the program's call: TrySetWallpaperImageAsync sets the desktop
// wallpaper to the file through SystemParametersInfo(SPI_SETDESKWALLPAPER) and answers whether
// Windows took it.
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Windows.Storage;

namespace Windows.System.UserProfile
{
    public class UserProfilePersonalizationSettings
    {
        private const uint SPI_SETDESKWALLPAPER = 0x0014;
        private const uint SPIF_UPDATEINIFILE = 0x01;
        private const uint SPIF_SENDCHANGE = 0x02;

        private static UserProfilePersonalizationSettings current;

        private UserProfilePersonalizationSettings()
        {
        }

        public static UserProfilePersonalizationSettings Current =>
            current ?? (current = new UserProfilePersonalizationSettings());

        public Task<bool> TrySetWallpaperImageAsync(StorageFile imageFile)
        {
            return Task.Run(() => SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, imageFile.Path, SPIF_UPDATEINIFILE | SPIF_SENDCHANGE));
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, string pvParam, uint fWinIni);
    }
}
