/*
 * Checks the string helpers. Pipe-separated lists split with padding trimmed and blank items
 * dropped, and join back into the same text. A list of award names becomes awards numbered from
 * one in list order. Email and phone strings are validated, and a formatted phone number is
 * reduced to its digits. An exception's expanded text keeps the inner exception's message and the
 * name of the method that threw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace DalbeLia.Tests
{
    public class ExtensionMethodsTests
    {
        [Fact]
        public void PipeListsRoundTripAndFeedAwardNames()
        {
            // Each item is trimmed and empty ones dropped, so " a | |b|" yields only a and b.
            Assert.Equal(new[] { "a", "b" }, " a | |b|".StringToArray());
            Assert.Empty(string.Empty.StringToArray());

            // An empty list split with Split('|') gives one blank item, which must not be written.
            var orgs = "".Split('|').ToList();
            orgs.Add("Club A");
            Assert.Equal("Club A", orgs.ArrayToString());

            string names = ExtensionMethods.ArrayToString(new List<string> { "Gold", "Silver" });
            Assert.Equal("Gold|Silver", names);
            // Joining and splitting again gives back the same list.
            Assert.Equal(new[] { "Gold", "Silver" }, names.StringToArray());

            var awards = Utils.AwardNamesStringToAwards(names);
            Assert.Equal(new[] { "Gold", "Silver" }, awards.Select(a => a.AwardName));
            // Each AwardValue is the name's position counted from one, so Gold is 1 and Silver 2.
            Assert.Equal(new[] { 1, 2 }, awards.Select(a => a.AwardValue));
        }

        [Fact]
        public void EmailAndPhoneValidation()
        {
            Assert.True("jane.doe@club.example.org".IsValidEmail());
            Assert.True("o'brien+contest@club.com".IsValidEmail());
            // A domain without a dot, a space, a pipe and a trailing newline each make the address
            // invalid, as does null.
            Assert.False("jane.doe@club".IsValidEmail());
            Assert.False("jane doe@club.com".IsValidEmail());
            Assert.False("jane|joe@club.com".IsValidEmail());
            Assert.False("jane@club.com\n".IsValidEmail());
            Assert.False(((string)null).IsValidEmail());

            // An empty phone number passes. Seven digits alone and letter O in place of zeros
            // fail, while ten digits pass with or without brackets and dashes, as does a
            // plus-prefixed number.
            Assert.True("".IsValidPhone());
            Assert.True("8887776666".IsValidPhone());
            Assert.True("(888) 777-6666".IsValidPhone());
            Assert.True("+44 20 7946 0958".IsValidPhone());
            Assert.False("777-6666".IsValidPhone());
            Assert.False("888-777-OOOO".IsValidPhone());
            Assert.Equal("8887776666", "(888) 777-6666".ToInternalFormat());
        }

        [Fact]
        public void ToExpandedStringIncludesInnerException()
        {
            Exception caught = null;
            try
            {
                try { throw new InvalidOperationException("inner failure"); }
                catch (Exception ex) { throw new ApplicationException("outer failure", ex); }
            }
            catch (Exception ex) { caught = ex; }

            string s = caught.ToExpandedString();
            Assert.Contains("outer failure", s);
            Assert.Contains("inner failure", s);
            // Besides both messages, the test method's name must appear in the text.
            Assert.Contains(nameof(ToExpandedStringIncludesInnerException), s);
        }
    }
}
