namespace DalbeLia.Model
{
    /// <summary>
    /// A named setting the server hands to every client, e.g. "ClubImageScaledSize" = "700".
    /// </summary>
    public class StartupConstant
    {
        public string StartupConstantName { get; set; } = string.Empty;
        public string StartupConstantValue { get; set; } = string.Empty;
    }
}
