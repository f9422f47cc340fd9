/*
 * Reads an image file's metadata through MetadataExtractor and copies five exposure-related tag
 * descriptions into a Metadata object. Each one stays an empty string when its tag is absent.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using MetadataExtractor;
using MetadataExtractor.Util;

namespace DalbeLia
{
    public class Metadata
    {
        public string ISO { get; set; } = String.Empty;
        public string ExposureTime { get; set; } = String.Empty;
        public string ExposureBias { get; set; } = String.Empty;
        public string Aperture { get; set; } = String.Empty;
        public string FocalLength { get; set; } = String.Empty;

        public static Metadata ExtractMetaData(string fPath)
        {
            Metadata md = new Metadata();

            // Tags are flattened by name across every directory the reader returns. A tag name
            // seen in an earlier directory keeps its first description, and later ones are
            // ignored.
            Dictionary<string, string> metadataDict = new Dictionary<string, string>();
            var directories = ImageMetadataReader.ReadMetadata(fPath);
            foreach (var directory in directories)
                foreach (var tag in directory.Tags)
                {
                    if (!metadataDict.ContainsKey(tag.Name))
                        metadataDict.Add(tag.Name, tag.Description);
                }

            if (metadataDict.ContainsKey("Exposure Time"))
                md.ExposureTime = metadataDict["Exposure Time"];
            if (metadataDict.ContainsKey("F-Number"))
                md.Aperture = metadataDict["F-Number"];
            if (metadataDict.ContainsKey("ISO Speed Ratings"))
                md.ISO = metadataDict["ISO Speed Ratings"];
            if (metadataDict.ContainsKey("Exposure Bias Value"))
                md.ExposureBias = metadataDict["Exposure Bias Value"];
            if (metadataDict.ContainsKey("Focal Length"))
                md.FocalLength = metadataDict["Focal Length"];

            // Every minus sign in the bias text is removed and a single one is put in front, so
            // "1-" would become "-1" while "-2" stays "-2".
            if (md.ExposureBias.Contains("-"))
                md.ExposureBias = "-" + md.ExposureBias.Replace("-", "");

            return md;

        }




    }
}
