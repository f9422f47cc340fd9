/*
 * Checks that version strings compare part by part as numbers, so 1.10.0 sorts above 1.9.3 where a
 * plain string sort would put it below, and that ToString gives back the text passed to setString.
 */
using System.Linq;
using Xunit;

namespace DalbeLia.Tests
{
    public class ProgramVersionClassTests
    {
        [Fact]
        public void VersionsSortNumericallyAndGiveBackTheirString()
        {
            var versions = new[] { "1.9.3", "1.10.0", "1.2.0" }.Select(s =>
            {
                var v = new ProgramVersionClass();
                v.setString(s);
                return v;
            }).ToList();

            Assert.Equal(new[] { "1.10.0", "1.9.3", "1.2.0" }, versions.OrderByDescending(a => a).Select(a => a.ToString()));
        }
    }
}
