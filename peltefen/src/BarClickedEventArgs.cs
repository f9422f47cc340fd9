using System;

namespace peltefen
{
    /// <summary>
    /// The clicked segment and the mouse position relative to the main window.
    /// </summary>
    public class BarClickedEventArgs : EventArgs
    {
        public BarClickedEventArgs(DataPoint dataPoint, double mouseX, double mouseY)
        {
            DataPoint = dataPoint;
            MouseX = mouseX;
            MouseY = mouseY;
        }
        public DataPoint DataPoint { get; private set; }
        public double MouseX { get; private set; }
        public double MouseY { get; private set; }
    }
}
