using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace peltefen
{
    internal static class ChartColors
    {
        private static readonly Color[] palette =
        {
            Colors.SteelBlue, Colors.Orange, Colors.SeaGreen, Colors.Firebrick, Colors.MediumPurple,
            Colors.Goldenrod, Colors.Teal, Colors.IndianRed, Colors.OliveDrab, Colors.SlateGray,
            Colors.DodgerBlue, Colors.Chocolate
        };

        /// <summary>
        /// One gradient brush per legend, cycling through the palette. The list holds at least one
        /// brush per palette color, because the chart also picks brushes by point position when a
        /// point has no legend. Horizontal gradients run left to right, vertical ones top to bottom.
        /// </summary>
        internal static List<Brush> getGradientBrushes(int count, Orientation orientation)
        {
            Point end = orientation == Orientation.Horizontal ? new Point(1, 0.5) : new Point(0.5, 1);
            Point start = orientation == Orientation.Horizontal ? new Point(0, 0.5) : new Point(0.5, 0);
            List<Brush> brushes = new List<Brush>();
            for (int i = 0; i < Math.Max(count, palette.Length); i++)
            {
                Color c = palette[i % palette.Length];
                Color light = Color.FromArgb(c.A, (byte)((c.R + 255) / 2), (byte)((c.G + 255) / 2), (byte)((c.B + 255) / 2));
                LinearGradientBrush b = new LinearGradientBrush(light, c, start, end);
                b.Freeze();
                brushes.Add(b);
            }
            return brushes;
        }
    }
}
