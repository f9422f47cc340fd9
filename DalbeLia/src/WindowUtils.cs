/*
 * Sizes a window to fill either the primary display or, when asked and available, a second
 * display, and returns that display's size string. setWindowSizeAndPosition restores the window,
 * sets its bounds from Display.getDisplays, then maximises it. checkSecondMonitorSettings returns
 * an empty string when the preference is off, when only one display exists, or when the first two
 * displays agree on DPI factors and layout; otherwise it returns warning text.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using DalbeLia.Model;

namespace DalbeLia
{
    public class WindowUtils
    {
        public static string setWindowSizeAndPosition(Window win, bool useSecondMonitorForScoring)
        {
            // Restoring to Normal first lets the new bounds apply to the restored window.
            // Maximising at the end then fills the monitor those bounds place it on.
            win.WindowState = WindowState.Normal;
            string sizeString = String.Empty;
            Display display = null;
            Display display2 = null;
            var displays = Display.getDisplays();
            // First throws InvalidOperationException if no display reports isPrimary.
            display = displays.Where(d => d.isPrimary).First();
            sizeString = display.sizeString;
            if (displays.Length > 1 & useSecondMonitorForScoring)
            {
                // The first non-primary display in array order is used, even when three or more
                // displays exist.
                display2 = displays.Where(d => !d.isPrimary).First();
                sizeString = display2.sizeString;
                // The position is divided by the primary display's DPI factors, but width and
                // height are not. For example, an X of 1920 with a factor of 1.25 gives Left 1536.
                win.Left = display2.bounds.X / display.dpiWidthFactor;
                win.Top = display2.bounds.Y / display.dpiHeightFactor;
                win.Width = display2.bounds.Width;
                win.Height = display2.bounds.Height;
            }
            else
            {
                win.Left = display.bounds.X;
                win.Top = display.bounds.Y;
                win.Width = display.bounds.Width;
                win.Height = display.bounds.Height;
            }
            win.WindowState = WindowState.Maximized;

            return sizeString;
        }

        public static string checkSecondMonitorSettings()
        {
            string sReturn = String.Empty;
            if (DataService.ds.GetPrefs().UseSecondMonitorForScoring)
            {
                var displays = Display.getDisplays();
                // The checks compare displays[0] and displays[1] by array position, not by
                // isPrimary.
                if (displays.Length > 1)
                {
                    //check that dpifactors are equal
                    if (displays[0].dpiWidthFactor != displays[1].dpiWidthFactor || displays[0].dpiHeightFactor != displays[1].dpiHeightFactor)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("You are using a second monitor for display");
                        sb.AppendLine("and the display settings are incompatible.");
                        sb.AppendLine(String.Empty);
                        sb.AppendLine("Check your display settings and make sure that");
                        sb.AppendLine("the setting \"Change the size of text, apps and other items\"");
                        sb.AppendLine("is the same for both monitors");
                        sb.AppendLine(String.Empty);
                        sb.AppendLine("You may have to sign out and in again");
                        sb.AppendLine("for this to take effect.");

                        sReturn = sb.ToString();
                    }
                    else
                    {

                        // Runs only when the DPI factors match. The second display must start
                        // exactly where the first ends: a first display 1920 wide passes with the
                        // second at X 1920 and fails with it at X -1920, to its left.
                        if (displays[0].bounds.Width != displays[1].bounds.X)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.AppendLine("You are using a second monitor for display");
                            sb.AppendLine("and the display settings are incompatible.");
                            sb.AppendLine(String.Empty);
                            sb.AppendLine("Check your display settings and make sure that");
                            sb.AppendLine("the second monitor is positioned directly to the");
                            sb.AppendLine("right of the primary monitor and that the setting");
                            sb.AppendLine("\"Change the size of text, apps and other items\"");
                            sb.AppendLine("is the same for both monitors");
                            sb.AppendLine(String.Empty);
                            sb.AppendLine("You may have to sign out and in again");
                            sb.AppendLine("for this to take effect.");
                            sReturn = sb.ToString();
                        }

                    }

                }
            }
            return sReturn;
        }
    }
}
