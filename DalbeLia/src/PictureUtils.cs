using System.IO;
using System.Windows.Media.Imaging;

namespace DalbeLia
{
    public static class PictureUtils
    {
        /// <summary>
        /// Reads the whole image into memory and closes the file, so it is not locked and can be
        /// replaced or deleted while the image is shown. The image is frozen, so it can be used
        /// from any thread. A missing or unreadable file throws.
        /// </summary>
        public static BitmapImage getBitMapImage(string filePath)
        {
            var bi = new BitmapImage();
            using (var fs = File.OpenRead(filePath))
            {
                bi.BeginInit();
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = fs;
                bi.EndInit();
            }
            bi.Freeze();
            return bi;
        }

        /// <summary>
        /// The picture's jpg, or null when it has none yet.
        /// </summary>
        public static BitmapImage getBitMapImage(string contestID, string pictureID)
        {
            string filePath = Utils.PicturePathJpg(contestID, pictureID);
            return File.Exists(filePath) ? getBitMapImage(filePath) : null;
        }
    }
}
