namespace DalbeLia.Model
{
    /// <summary>
    /// One slide of a review or scoring show: a picture, or (isPicture false) a title slide that
    /// shows only title1 and title2 and has no picture.
    /// </summary>
    public class PictureForDisplay
    {
        public bool isPicture { get; set; }
        public string contestID { get; set; } = string.Empty;
        /// <summary>
        /// The picture's place in the show, from 1; -1 on title slides.
        /// </summary>
        public int pictureNumber { get; set; }
        public string picturePath { get; set; } = string.Empty;
        public string title1 { get; set; } = string.Empty;
        public string title2 { get; set; } = string.Empty;
        public Picture picture { get; set; }
    }
}
