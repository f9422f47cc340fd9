namespace DalbeLia
{
    /// <summary>
    /// Marks a page that Nav builds anew on every visit instead of keeping it for the next one.
    /// </summary>
    public interface IDoNotCache
    {
    }
}
