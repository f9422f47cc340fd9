namespace DalbeLia.Model
{
    /// <summary>
    /// A picture of a contest on the server, as listed for picture transfers.
    /// </summary>
    public class PictureDescription
    {
        public string PictureID { get; set; } = string.Empty;
        public string ContestID { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string PhotographerFirstName { get; set; } = string.Empty;
        public string PhotographerLastName { get; set; } = string.Empty;
    }
}
