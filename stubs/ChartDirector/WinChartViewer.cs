// Stand-in for the commercial ChartDirector renderer (netchartdir.dll), which no registry serves.
// WinChartViewer is a PictureBox that shows the chart set on it.
using System.Windows.Forms;

namespace ChartDirector
{
    public enum WinChartSizeMode { Stretch, StretchImage, WinChartSizeExpand, StretchChart, FitRatioWithBounds }

    public class WinChartViewer : PictureBox
    {
        BaseChart chart;
        public BaseChart Chart
        {
            get { return chart; }
            set { chart = value; var old = Image; Image = value == null ? null : value.render(); if (old != null) old.Dispose(); }
        }
        public string ImageMap { get; set; }
        public WinChartSizeMode ChartSizeMode { get; set; }
        public Cursor HotSpotCursor { get; set; }
        public int AutoPopDelay { get; set; }
        public int InitialDelay { get; set; }
        public int ReshowDelay { get; set; }
    }
}

namespace netchartdir { internal class Marker { } }
