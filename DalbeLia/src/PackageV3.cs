namespace DalbeLia
{
    /// <summary>
    /// Loads a package saved under the older ".pcp" name. It holds the one package layout the
    /// program knows (a zip of the contest folder), so it goes through Package.LoadPackage.
    /// </summary>
    public static class PackageV3
    {
        public static void LoadPackageV3(string filePath)
        {
            Package.LoadPackage(filePath);
        }
    }
}
