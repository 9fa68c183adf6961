// Stand-in for the commercial ChartDirector renderer (netchartdir.dll), which no registry serves.
// The parts a chart hands back: they keep what they are given for BaseChart.render to draw.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ChartDirector
{
    /// <summary>
    /// Axis, text boxes, layers and marks only store their settings in internal fields for
    /// BaseChart.render; several public setters below do nothing where ChartDirector applies them.
    /// </summary>
    public class Axis
    {
        internal double lo, hi = 1;
        internal bool fixedScale, right;
        internal int off, step = 1, width = 1;
        internal int[] col = { 0, 0, 0 };
        internal string[] labels;
        internal string font = "Arial";
        internal double fontSize = 8;
        internal TextBox title;
        internal List<Mark> marks = new List<Mark>();
        internal List<double[]> zones = new List<double[]>();

        public Mark addMark(double value, int color, string text)
        {
            var m = new Mark { v = value, color = color, text = text };
            marks.Add(m);
            return m;
        }
        public void addZone(double startValue, double endValue, int color) { zones.Add(new double[] { startValue, endValue, color }); }
        public void setAutoScale() { fixedScale = false; }
        public void setColors(int axisColor, int labelColor = 0, int titleColor = 0) { col = new[] { axisColor, labelColor, titleColor }; }
        public void setLabels(string[] text) { labels = text; }
        public void setLabelStep(int majorTickStep) { step = majorTickStep; }
        public void setLabelStyle(string font, double fontSize = 8) { this.font = font; this.fontSize = fontSize; }
        public void setLinearScale(double lowerLimit, double upperLimit) { lo = lowerLimit; hi = upperLimit; fixedScale = true; }
        /// <summary>
        /// The color is ignored, whereas ChartDirector's setTickColor sets the color of the axis
        /// ticks.
        /// </summary>
        public void setTickColor(int color) { }
        /// <summary>
        /// The spacing is ignored, whereas ChartDirector uses it to choose how densely major ticks
        /// are placed.
        /// </summary>
        public void setTickDensity(int majorTickSpacing) { }
        public void setWidth(int width) { this.width = width; }
        public TextBox setTitle(string text, string font = "Arial Bold", double fontSize = 8) { return title = new TextBox(text, font, fontSize, 0); }

        // Auto scale: the data's range widened to whole steps.
        internal void Fit(IEnumerable<double> vals)
        {
            if (!fixedScale)
            {
                var v = vals.Where(Chart.Ok).ToList();
                lo = v.Count > 0 ? v.Min() : 0;
                hi = v.Count > 0 ? v.Max() : 1;
            }
            if (!(hi > lo)) { lo -= 1; hi += 1; }
            if (fixedScale) return;
            double s = Step();
            lo = Math.Floor(lo / s) * s;
            hi = Math.Ceiling(hi / s) * s;
        }
        internal double Step()
        {
            double s = Math.Pow(10, Math.Floor(Math.Log10((hi - lo) / 5))), q = (hi - lo) / s;
            return q <= 10 ? s : q <= 20 ? 2 * s : 5 * s;
        }
        internal float Map(double v, float a, float b) { return (float)Math.Max(-1e5, Math.Min(1e5, a + (v - lo) / (hi - lo) * (b - a))); }
        internal IEnumerable<KeyValuePair<double, string>> Ticks()
        {
            if (labels != null)
            {
                for (int i = 0; i < labels.Length; i += Math.Max(step, 1)) yield return new KeyValuePair<double, string>(i, labels[i]);
                yield break;
            }
            double s = Step();
            for (long i = (long)Math.Ceiling(lo / s - 1e-9); i * s <= hi + s * 1e-9; i++) yield return new KeyValuePair<double, string>(i * s, (i * s).ToString("G6"));
        }
    }

    public class ColorAxis : Axis
    {
        /// <summary>
        /// Ignored here, so the gradient choice never reaches rendering, unlike ChartDirector.
        /// </summary>
        public void setColorGradient(bool isContinuous) { }
    }

    public class TextBox
    {
        internal string text, font;
        internal double size;
        internal int color, bg = Chart.Transparent;
        internal TextBox(string text, string font, double size, int color) { this.text = text; this.font = font; this.size = size; this.color = color; }
        public int getHeight() { using (var f = Chart.F(font, size)) return f.Height + 8; }
        public void setAlignment(int alignment) { }
        internal void Draw(Graphics g, float x, float y, float angle, float ax, float ay, int c) { using (var f = Chart.F(font, size)) Chart.Text(g, text, f, c, x, y, angle, ax, ay); }
    }

    public class LegendBox : TextBox
    {
        internal int x, y;
        internal bool vert;
        internal LegendBox(string text, string font, double size, int color) : base(text, font, size, color) { }
        public void setBackground(int color) { bg = color; }
    }

    public class LineLayer
    {
        internal char kind;
        internal Axis axis;
        internal int gap = -1;
        internal List<ChartDataSet> sets = new List<ChartDataSet>();
        readonly BaseChart c;
        internal LineLayer(BaseChart c, char kind) { this.c = c; this.kind = kind; axis = c.y; }
        public ChartDataSet addDataSet(double[] data, int color = -1, string name = null)
        {
            var d = new ChartDataSet { v = data, color = color, name = name };
            sets.Add(d);
            return d;
        }
        public void setGapColor(int lineColor) { gap = lineColor; }
        public void setUseYAxis(Axis a) { axis = a; }
        public void setUseYAxis2() { axis = c.y2; }
        internal IEnumerable<double> Values() { return sets.SelectMany(d => d.low == null ? d.v : d.v.Concat(d.low)).Concat(kind == 'b' ? new[] { 0.0 } : new double[0]); }
    }

    public class ChartDataSet
    {
        internal double[] v, low, xs;
        internal int color, symbol, size = 5;
        internal string name;
        public void setDataSymbol(int symbol, int size) { this.symbol = symbol; this.size = size; }
    }

    public class ContourLayer
    {
        internal double[] x, y, z;
        internal ColorAxis ca = new ColorAxis();
        public ColorAxis colorAxis() { return ca; }
        /// <summary>
        /// All arguments are ignored, so the color axis is not positioned as ChartDirector would
        /// place it.
        /// </summary>
        public void setColorAxis(int x, int y, int alignment, int length, int orientation) { }
        /// <summary>
        /// Ignored here, while ChartDirector switches contour smoothing with it.
        /// </summary>
        public void setSmoothInterpolation(bool b) { }
    }

    public class PlotArea
    {
        internal int x, y, w, h, bg = 0xffffff, hGrid = 0xc0c0c0, vGrid = Chart.Transparent;
        internal bool front;
        /// <summary>
        /// The layer argument is ignored; only the front flag is set.
        /// </summary>
        public void moveGridBefore(ContourLayer layer) { front = true; }
    }

    public class Mark
    {
        internal double v;
        internal int color, angle;
        internal string text;
        public void setAlignment(int alignment) { }
        public void setFontAngle(int angle) { this.angle = angle; }
    }
}
