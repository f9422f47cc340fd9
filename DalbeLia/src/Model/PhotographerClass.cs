namespace DalbeLia.Model
{
    /// <summary>
    /// One class (skill level) that an organization sorts its photographers into, kept in
    /// PhotographerClasses.json.
    /// </summary>
    public class PhotographerClass
    {
        public string OrgName { get; set; } = string.Empty;
        public string ClassName { get; set; } = string.Empty;
    }
}
