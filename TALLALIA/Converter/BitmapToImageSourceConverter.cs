using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;

namespace TALLALIA.Converter
{
    internal class BitmapToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Targets other than ImageSource get null.
            if (targetType == typeof(ImageSource))
            {
                // The value must be a System.Drawing.Bitmap; anything else reaches ToWpfBitmap as
                // null.
                return ToWpfBitmap(value as System.Drawing.Bitmap);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return targetType == typeof(ImageSource) &&
                   value is System.Drawing.Bitmap;
        }

        public static BitmapSource ToWpfBitmap(System.Drawing.Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Bmp);

                // Rewind after Save so the decoder reads from the start of the stream.
                stream.Position = 0;
                var result = new BitmapImage();
                result.BeginInit();

                // According to MSDN, "The default OnDemand cache option retains access to the stream until the image is needed."
                // Force the bitmap to load right now so we can dispose the stream.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                result.Freeze();
                return result;
            }
        }
    } // end class
} // end namespace
