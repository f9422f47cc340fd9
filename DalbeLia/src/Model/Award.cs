namespace DalbeLia.Model
{
    /// <summary>
    /// An award a contest can give. AwardValue ranks the awards: 1 is the highest.
    /// </summary>
    public class Award
    {
        public string AwardName { get; set; } = string.Empty;
        public int AwardValue { get; set; }
    }
}
