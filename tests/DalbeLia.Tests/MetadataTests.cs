/*
 * Reads EXIF data from data/exif.jpg under the test run's base directory. It checks that ISO,
 * exposure time, aperture, bias and focal length come back as display strings with their units.
 */
using System;
using System.IO;
using Xunit;

namespace DalbeLia.Tests
{
    public class MetadataTests
    {
        [Fact]
        public void ExtractMetaDataReadsTheExposureFromExif()
        {
            Metadata md = Metadata.ExtractMetaData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "exif.jpg"));
            Assert.Equal("400", md.ISO);
            Assert.Equal("1/250 sec", md.ExposureTime);
            Assert.Equal("f/5.6", md.Aperture);
            Assert.Equal("-1/3 EV", md.ExposureBias);
            Assert.Equal("50 mm", md.FocalLength);
        }
    }
}
