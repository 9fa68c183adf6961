// Stand-in for the commercial ChartDirector renderer (netchartdir.dll), which no registry serves.
// It keeps what it is given and draws it plainly with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace ChartDirector
{
    public class Chart
    {
        public const double NoValue = 1.7E+308;
        public const int Transparent = unchecked((int)0xFF000000), CircleSymbol = 7, DotLine = 0x202,
            Left = 4, Right = 6, TopLeft = 7, TopLeft2 = 10, TopRight2 = 12;
        // The stand-in is unlicensed whatever code it gets: nothing is checked or unlocked.
        public static void setLicenseCode(string code) { }
        /// <summary>
        /// ChartDirector returns a brushed-metal pattern colour, but this stub gives plain grey.
        /// </summary>
        public static int brushedSilverColor() { return 0xC0C0C0; }

        internal static bool Ok(double v) { return v != NoValue && !double.IsNaN(v) && !double.IsInfinity(v); }
        internal static Color C(int c) { return Color.FromArgb(255 - ((c >> 24) & 255), (c >> 16) & 255, (c >> 8) & 255, c & 255); }
        internal static Font F(string name, double size)
        {
            name = name ?? "Arial";
            var st = (name.Contains("Bold") ? FontStyle.Bold : 0) | (name.Contains("Italic") ? FontStyle.Italic : 0);
            return new Font(name.Replace("Bold", "").Replace("Italic", "").Trim(), (float)Math.Max(size, 1), st);
        }
        // Draws s turned by angle (degrees, anticlockwise); ax/ay place (x, y) within the text (0 left/top, 1 right/bottom).
        internal static void Text(Graphics g, string s, Font f, int color, float x, float y, float angle, float ax, float ay)
        {
            if (string.IsNullOrEmpty(s)) return;
            var z = g.MeasureString(s, f);
            var st = g.Save();
            g.TranslateTransform(x, y);
            g.RotateTransform(-angle);
            using (var b = new SolidBrush(C(color))) g.DrawString(s, f, b, -ax * z.Width, -ay * z.Height);
            g.Restore(st);
        }
    }

    public class BaseChart
    {
        internal int w, h, bg, edge;
        internal PlotArea pa = new PlotArea();
        internal TextBox title;
        internal LegendBox legend;
        internal Axis x = new Axis(), y = new Axis(), y2 = new Axis { right = true };
        internal List<Axis> more = new List<Axis>();
        internal List<LineLayer> layers = new List<LineLayer>();
        internal List<ContourLayer> contours = new List<ContourLayer>();

        internal BaseChart(int w, int h, int bg, int edge)
        {
            this.w = w; this.h = h; this.bg = bg; this.edge = edge;
            pa.x = 60; pa.y = 30; pa.w = w - 120; pa.h = h - 80;
        }
        public TextBox addTitle(string text, string font = "Arial Bold", double fontSize = 12, int color = 0) { return title = new TextBox(text, font, fontSize, color); }
        public void setRoundedFrame(params int[] args) { }
        /// <summary>
        /// ChartDirector returns an HTML image map of the chart's hot spots, but this stub always
        /// returns an empty string.
        /// </summary>
        public string getHTMLImageMap(string url, string queryFormat, string extraAttr) { return ""; }
        public int getWidth() { return w; }
        public int getHeight() { return h; }
        public Axis xAxis() { return x; }
        public Axis yAxis() { return y; }
        public void makeChart(string path)
        {
            // ChartDirector picks the format from the extension among several image types. Here
            // only .bmp gives BMP, and every other extension gets PNG data.
            using (var b = render()) b.Save(path, Path.GetExtension(path).ToLower() == ".bmp" ? ImageFormat.Bmp : ImageFormat.Png);
        }

        internal Bitmap render()
        {
            var b = new Bitmap(Math.Max(w, 1), Math.Max(h, 1));
            using (var g = Graphics.FromImage(b))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Chart.C(bg));
                using (var p = new Pen(Chart.C(edge))) g.DrawRectangle(p, 0, 0, w - 1, h - 1);
                if (title != null) title.Draw(g, w / 2f, 4, 0, 0.5f, 0, title.color);
                var r = new Rectangle(pa.x, pa.y, Math.Max(pa.w, 1), Math.Max(pa.h, 1));
                using (var br = new SolidBrush(Chart.C(pa.bg))) g.FillRectangle(br, r);
                var sets = layers.SelectMany(l => l.sets).ToList();
                int n = Math.Max(sets.Select(d => d.v.Length).Concat(new[] { x.labels == null ? 1 : x.labels.Length }).Max(), 1);
                if (contours.Count == 0 && layers.All(l => l.kind != 's')) { if (!x.fixedScale) { x.lo = -0.5; x.hi = n - 0.5; } }
                else x.Fit(sets.SelectMany(d => d.xs ?? new double[0]).Concat(contours.SelectMany(c => c.x)));
                var ys = new[] { y, y2 }.Concat(more).Where(a => a == y || a.title != null || layers.Any(l => l.axis == a)).ToList();
                foreach (var a in ys) a.Fit(layers.Where(l => l.axis == a).SelectMany(l => l.Values()).Concat(a == y ? contours.SelectMany(c => c.y) : new double[0]));

                foreach (var z in x.zones)
                    using (var br = new SolidBrush(Chart.C((int)z[2])))
                    {
                        float a = x.Map(z[0], r.Left, r.Right), e = x.Map(z[1], r.Left, r.Right);
                        g.FillRectangle(br, Math.Min(a, e), r.Top, Math.Abs(e - a), r.Height);
                    }
                g.SetClip(r);
                foreach (var c in contours) DrawContour(g, c, r);
                if (!pa.front) DrawGrid(g, r);
                foreach (var l in layers) foreach (var d in l.sets) DrawSet(g, l, d, r, n);
                g.ResetClip();
                if (pa.front) DrawGrid(g, r);
                foreach (var m in x.marks)
                    using (var p = new Pen(Chart.C(m.color))) using (var f = Chart.F("Arial", 8))
                    {
                        float xx = x.Map(m.v, r.Left, r.Right);
                        g.DrawLine(p, xx, r.Top, xx, r.Bottom);
                        Chart.Text(g, m.text, f, m.color, xx - 2, r.Bottom - 4, m.angle, 0, 1);
                    }
                DrawX(g, r);
                foreach (var a in ys) DrawY(g, a, r);
                if (legend != null) DrawLegend(g, sets.Where(d => !string.IsNullOrEmpty(d.name)).ToList());
            }
            return b;
        }

        void DrawGrid(Graphics g, Rectangle r)
        {
            using (var hp = new Pen(Chart.C(pa.hGrid))) foreach (var t in y.Ticks()) { float yy = y.Map(t.Key, r.Bottom, r.Top); g.DrawLine(hp, r.Left, yy, r.Right, yy); }
            using (var vp = new Pen(Chart.C(pa.vGrid))) foreach (var t in x.Ticks()) { float xx = x.Map(t.Key, r.Left, r.Right); g.DrawLine(vp, xx, r.Top, xx, r.Bottom); }
        }

        void DrawSet(Graphics g, LineLayer l, ChartDataSet d, Rectangle r, int n)
        {
            Axis a = l.axis;
            float bw = r.Width * 0.7f / n;
            PointF? last = null;
            bool skipped = false;
            using (var p = new Pen(Chart.C(d.color), 2)) using (var gp = new Pen(Chart.C(l.gap), 2) { DashStyle = DashStyle.Dash }) using (var br = new SolidBrush(Chart.C(d.color)))
                for (int i = 0; i < d.v.Length; i++)
                {
                    if (!Chart.Ok(d.v[i]) || (d.xs != null && !Chart.Ok(d.xs[i]))) { if (l.gap == -1) last = null; else skipped = true; continue; }
                    var pt = new PointF(x.Map(d.xs != null ? d.xs[i] : i, r.Left, r.Right), a.Map(d.v[i], r.Bottom, r.Top));
                    if (l.kind == 'b' || (l.kind == 'x' && Chart.Ok(d.low[i])))
                    {
                        float y0 = a.Map(l.kind == 'x' ? d.low[i] : Math.Max(a.lo, Math.Min(0, a.hi)), r.Bottom, r.Top);
                        g.FillRectangle(br, pt.X - bw / 2, Math.Min(pt.Y, y0), bw, Math.Abs(y0 - pt.Y));
                    }
                    if (l.kind == 'l' && last != null) g.DrawLine(skipped ? gp : p, last.Value, pt);
                    if (d.symbol > 0) g.FillEllipse(br, pt.X - d.size / 2f, pt.Y - d.size / 2f, d.size, d.size);
                    last = pt;
                    skipped = false;
                }
        }

        void DrawContour(Graphics g, ContourLayer c, Rectangle r)
        {
            var ca = c.ca;
            ca.Fit(c.z);
            float cw = Math.Max(4, r.Width / (float)c.x.Distinct().Count()), ch = Math.Max(4, r.Height / (float)c.y.Distinct().Count());
            for (int i = 0; i < Math.Min(c.z.Length, Math.Min(c.x.Length, c.y.Length)); i++)
            {
                if (!Chart.Ok(c.z[i])) continue;
                double t = Math.Max(0, Math.Min(1, (c.z[i] - ca.lo) / (ca.hi - ca.lo)));
                using (var br = new SolidBrush(Color.FromArgb((int)(255 * t), (int)(255 * (1 - Math.Abs(2 * t - 1))), (int)(255 * (1 - t)))))
                    g.FillRectangle(br, x.Map(c.x[i], r.Left, r.Right) - cw / 2, y.Map(c.y[i], r.Bottom, r.Top) - ch / 2, cw + 1, ch + 1);
            }
        }

        void DrawX(Graphics g, Rectangle r)
        {
            float lh = 0;
            using (var p = new Pen(Chart.C(x.col[0]), x.width)) using (var f = Chart.F(x.font, x.fontSize))
            {
                g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Bottom);
                foreach (var t in x.Ticks())
                {
                    float xx = x.Map(t.Key, r.Left, r.Right);
                    if (xx < r.Left - 1 || xx > r.Right + 1) continue;
                    g.DrawLine(p, xx, r.Bottom, xx, r.Bottom + 4);
                    Chart.Text(g, t.Value, f, x.col[1], xx, r.Bottom + 6, 0, 0.5f, 0);
                    lh = Math.Max(lh, f.GetHeight(g));
                }
            }
            if (x.title != null) x.title.Draw(g, r.Left + r.Width / 2f, r.Bottom + 6 + lh, 0, 0.5f, 0, x.col[2]);
        }

        void DrawY(Graphics g, Axis a, Rectangle r)
        {
            int s = a.right ? 1 : -1;
            float xp = a.right ? r.Right + a.off : r.Left - a.off, lw = 0;
            using (var p = new Pen(Chart.C(a.col[0]), a.width)) using (var f = Chart.F(a.font, a.fontSize))
            {
                g.DrawLine(p, xp, r.Top, xp, r.Bottom);
                foreach (var t in a.Ticks())
                {
                    float yy = a.Map(t.Key, r.Bottom, r.Top);
                    g.DrawLine(p, xp, yy, xp + 4 * s, yy);
                    Chart.Text(g, t.Value, f, a.col[1], xp + 6 * s, yy, 0, a.right ? 0 : 1, 0.5f);
                    lw = Math.Max(lw, g.MeasureString(t.Value, f).Width);
                }
            }
            if (a.title != null) a.title.Draw(g, xp + s * (lw + 10), r.Top + r.Height / 2f, 90, 0.5f, a.right ? 0 : 1, a.col[2]);
        }

        void DrawLegend(Graphics g, List<ChartDataSet> items)
        {
            using (var f = Chart.F(legend.font, legend.size))
            {
                float fh = f.GetHeight(g), lx = legend.x, ly = legend.y;
                var ws = items.Select(d => fh + 8 + g.MeasureString(d.name, f).Width).ToList();
                using (var br = new SolidBrush(Chart.C(legend.bg)))
                    g.FillRectangle(br, lx, ly, legend.vert ? ws.DefaultIfEmpty(0).Max() : ws.Sum(), legend.vert ? fh * items.Count : fh);
                for (int i = 0; i < items.Count; i++)
                {
                    using (var br = new SolidBrush(Chart.C(items[i].color))) g.FillRectangle(br, lx + 2, ly + fh * 0.2f, fh * 0.6f, fh * 0.6f);
                    Chart.Text(g, items[i].name, f, legend.color, lx + fh + 2, ly, 0, 0, 0);
                    if (legend.vert) ly += fh; else lx += ws[i];
                }
            }
        }
    }

    public class XYChart : BaseChart
    {
        public XYChart(int width, int height, int bgColor = 0xffffff, int edgeColor = Chart.Transparent, int raisedEffect = 0) : base(width, height, bgColor, edgeColor) { }
        public void setPlotArea(int x, int y, int width, int height, int bgColor = 0xffffff, int altBgColor = -1, int edgeColor = -1, int hGridColor = 0xc0c0c0, int vGridColor = Chart.Transparent)
        {
            pa.x = x; pa.y = y; pa.w = width; pa.h = height; pa.bg = bgColor; pa.hGrid = hGridColor; pa.vGrid = vGridColor;
        }
        public void packPlotArea(int left, int top, int right, int bottom) { pa.x = left + 50; pa.y = top + 10; pa.w = right - left - 60; pa.h = bottom - top - 50; }
        public Axis yAxis2() { return y2; }
        public Axis addAxis(int alignment, int offset)
        {
            var a = new Axis { right = alignment == Chart.Right, off = offset };
            more.Add(a);
            return a;
        }
        public LineLayer addLineLayer() { return Add(new LineLayer(this, 'l')); }
        public LineLayer addLineLayer2() { return Add(new LineLayer(this, 'l')); }
        public void addBarLayer(double[] data, int color) { Add(new LineLayer(this, 'b')).addDataSet(data, color); }
        public void addBoxLayer(double[] boxTop, double[] boxBottom, int color, string name) { Add(new LineLayer(this, 'x')).addDataSet(boxTop, color, name).low = boxBottom; }
        public void addScatterLayer(double[] xData, double[] yData, string name, int symbol, int symbolSize, int color)
        {
            var d = Add(new LineLayer(this, 's')).addDataSet(yData, color, name);
            d.xs = xData;
            d.setDataSymbol(symbol, symbolSize);
        }
        public ContourLayer addContourLayer(double[] xData, double[] yData, double[] zData)
        {
            var l = new ContourLayer { x = xData, y = yData, z = zData };
            contours.Add(l);
            return l;
        }
        public LegendBox addLegend(int x, int y, bool vertical, string font, double fontSize)
        {
            return legend = new LegendBox(null, font, fontSize, 0) { x = x, y = y, vert = vertical };
        }
        /// <summary>
        /// ChartDirector returns a new dash-pattern colour code, but here the colour comes back
        /// unchanged, so the line is drawn solid.
        /// </summary>
        public int dashLineColor(int color, int patternCode = Chart.DotLine) { return color; }
        public PlotArea getPlotArea() { return pa; }
        LineLayer Add(LineLayer l) { layers.Add(l); return l; }
    }

    /// <summary>
    /// ChartDirector draws a 3D surface, but this stub draws the points flat as coloured cells and
    /// ignores the view, wall and perspective setters below.
    /// </summary>
    public class SurfaceChart : BaseChart
    {
        public SurfaceChart(int width, int height, int bgColor, int edgeColor) : base(width, height, bgColor, edgeColor) { }
        public void setData(double[] xData, double[] yData, double[] zData) { contours.Add(new ContourLayer { x = xData, y = yData, z = zData }); }
        public void setPlotRegion(int cx, int cy, int width, int depth, int height) { pa.x = cx - width / 2; pa.y = cy - depth / 2; pa.w = width; pa.h = depth; }
        public void setColorAxis(int x, int y, int alignment, int length, int orientation) { }
        public void setContourColor(int color) { }
        public void setPerspective(int perspective) { }
        public void setSurfaceAxisGrid(int color) { }
        public void setViewAngle(int elevation, int rotation) { }
        public void setWallColor(int color) { }
        public void setWallGrid(int c1, int c2, int c3, int c4, int c5, int c6) { }
        public void setWallThickness(int x, int y, int z) { }
        public void setWallVisibility(bool x, bool y, bool z) { }
    }
}
