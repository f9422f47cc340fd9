namespace DalbeLia.Model
{
    /// <summary>
    /// One picture of a ContestPictureInfo. FileSize is 0 when the picture's file on the server
    /// is empty.
    /// </summary>
    public class PictureInfo
    {
        public int FileSize { get; set; }
    }
}
