/*
 * Builds a text label for an image's colour profile from a file path or raw bytes. The path
 * overload reads the whole file and passes the bytes to the byte overload. That overload first
 * scans the raw bytes for a "desc" marker and copies the name after it. Only if that gives an
 * empty string does it walk the Bitmap's property items, reading the item with Id 34675 and
 * otherwise the item with Id 40961. RemoveNulls strips NUL characters from intermediate and final
 * strings. Any exception inside the byte overload yields "Unknown".
 */
using System;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Imaging;

namespace DalbeLia
{
    public class ImageMetadata
    {
        #region ColorSpace
        public static string ColorSpace(string ImagePath)
        {
            // The read sits outside any try block, so a missing or unreadable file throws to the
            // caller instead of returning "Unknown".
            var b = File.ReadAllBytes(ImagePath);
            return ColorSpace(b);                    
        }
        
        public static string ColorSpace(byte[] ImageBytes)
        {

            try
            {
                string sProfile = "";

                MemoryStream ms = new MemoryStream(ImageBytes);
                ms.Position = 0;

                // The Bitmap is built only to reach PropertyItems; bytes it cannot decode throw
                // here and end in "Unknown".
                Bitmap b = new Bitmap(ms);

                PropertyItem[] propertyItems = b.PropertyItems;

                int i1 = 0;
                string s1 = "";
                int i2 = 0;
                // The marker is 11 bytes: "desc" followed by seven zero bytes.
                byte[] bICC = Encoding.ASCII.GetBytes("desc" + (char)0 + (char)0 + (char)0 + (char)0 + (char)0 + (char)0 + (char)0);

                //scan the file for the magic characters if found parse the ICC data at that position - FAST
                int iIDOffset = -1;

                int i = 0;
                // The upper bound keeps i + i0 inside the array; an array shorter than the marker
                // skips the loop and leaves iIDOffset at -1.
                for (i = 0; i <= ImageBytes.Length - bICC.Length; i++)
                {
                    bool b1 = true;

                    for (int i0 = 0; i0 < bICC.Length; i0++)
                    {
                        if (ImageBytes[i + i0] != bICC[i0])
                        {
                            b1 = false;
                            break;
                        }
                    }

                    if (b1)
                    {
                        iIDOffset = i;
                        break;
                    }
                }

                if (iIDOffset == -1)
                {
                    // could not find the offset                     
                }
                else
                {
                    char[] c2 = new char[51];

                    for (i = 0; i < c2.Length; i++)
                    {
                        c2[i] = Convert.ToChar(ImageBytes[iIDOffset + i]);
                    }

                    // The byte at offset 11 after the marker is used as a length. For example, a
                    // value of 5 copies offsets 12 through 16.
                    for (i = 12; i <= 11 + Convert.ToInt32(c2[11]); i++)
                    {
                        sProfile = sProfile + c2[i].ToString();
                    }
                }

                // Property items are consulted only when the raw scan produced no text.
                if (sProfile == "")
                {
                    foreach (var p in propertyItems)
                    {
                        //1st go find the most accurate ICC profile on board
                        if (p.Id == 34675)
                        {
                            // At most the first 1024 bytes of the property value are turned into
                            // characters.
                            int iLimit = p.Len;
                            if (p.Len > 1024)
                                    iLimit = 1024;

                            i1 = 0;
                            for (i1 = 0; i1 < iLimit; i1++)
                            {
                                s1 = s1 + (Convert.ToChar(p.Value[i1])).ToString();
                            }

                            //here the ICC parsing MAGIC begins
                            i2 = (s1.IndexOf("desc" + (char)0 + (char)0 + (char)0 + (char)0 + (char)0 + (char)0 + (char)0, 0)) + 1;
                            string r2 = null;

                            // IndexOf returns -1 when the marker is absent, so the +1 above makes
                            // 0 mean "not found".
                            if (i2 > 0)
                            {
                                r2 = s1.Substring(i2 - 1);
                                i2 = (s1.IndexOf("desc" + (char)0 + (char)0 + (char)0 + (char)0 + (char)0 + (char)0 + (char)0, 0)) + 1;

                                // RemoveNulls deletes every NUL in one pass, so this loop body
                                // runs at most once.
                                while ((r2.IndexOf("" + (char)0 + (char)0, 0, StringComparison.Ordinal)) + 1 != 0)
                                {
                                    r2 = RemoveNulls(r2);
                                }

                                // Once all NULs are removed, IndexOf returns -1 and i2 becomes 0,
                                // so the next line takes the substring from index 1.
                                i2 = (r2.IndexOf(((char)0).ToString(), 0)) + 1;

                                sProfile = r2.Substring(i2 + 2 - 1);
                            }
                            else
                            {
                                sProfile = "No ColorSpace setting";
                            }

                        }

                        // This item only fills sProfile if nothing has set it yet. A later 34675
                        // item can still overwrite it.
                        if (p.Id == 40961 & sProfile == "")
                        {
                            if (p.Value[0] == 1)
                            {
                                sProfile = "sRGB Tagged";
                            }
                        }
                    }


                    if (sProfile == "")
                    {
                        sProfile = "Untagged";
                    }

                }

                String sFileLoc = String.Empty;
                string s2 = RemoveNulls(sProfile);
                if (!String.IsNullOrEmpty(sFileLoc))
                    s2 = s2 + " {" + sFileLoc + ")";

                return s2;
            }
            catch (Exception e2)
            {
                string s3 = e2.Message;
                return "Unknown";
            }
        }

        ///<summary>
        ///   Clean up the Image profile string removing non text characters
        ///</summary>
        private static string RemoveNulls(string in_string)
        {
            // A pattern of a single NUL character matches each NUL separately.
            Regex r = new Regex(((Char)0).ToString());

            string s = r.Replace(in_string, System.String.Empty);

            return s;
        }

        #endregion
    }
}
