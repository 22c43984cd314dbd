/*
 * Renders a text string as a QR code at error-correction level Q, with an optional centred logo
 * sized by percent and border, and turns the GDI bitmap into a WPF ImageSource.
 */
using System.Windows.Media;
using System.Runtime.InteropServices;
using QRCoder;

namespace SearchPictureTool_WPF.Util
{
    public class QRUtil
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(System.IntPtr hObject);
        public static ImageSource CreateQR(int pixelsPerModule,
        string info, System.Drawing.Color qrColor, System.Drawing.Color qrBackgroundColor,System.Drawing.Bitmap logo=null
            , int iconSizePercent = 15, int iconBorderWidth = 6)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(info, QRCodeGenerator.ECCLevel.Q);
            QRCode qrCode = new QRCode(qrCodeData);
            System.Drawing.Bitmap bmp = qrCode.GetGraphic(pixelsPerModule, qrColor, qrBackgroundColor,logo, iconSizePercent: iconSizePercent, iconBorderWidth: iconBorderWidth);
            // GetHbitmap creates a separate GDI handle that the garbage collector does not free.
            System.IntPtr hBitmap = bmp.GetHbitmap();
            try
            {
                var image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, System.IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                return image;
            }
            finally
            {
                // The finally deletes the handle and disposes the bitmap after the BitmapSource is
                // created, whether creation succeeded or threw.
                DeleteObject(hBitmap);
                bmp.Dispose();
            }
        }
    }
}
