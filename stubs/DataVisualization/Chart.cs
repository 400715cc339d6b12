// Stand-in for the chart control of System.Windows.Forms.DataVisualization: Mono ships only a
// shell of it that throws NotImplementedException. This holds the members the dialer's Form1 uses
// and draws, with System.Drawing, the title, a pie or doughnut of the bound points with each
// point's share, and the legend.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum BorderSkinStyle { None, Emboss, Raised, Sunken }
    public enum Docking { Top, Right, Bottom, Left }
    public enum SeriesChartType { Point, Line, Bar, Column, Pie, Doughnut }
    public enum GradientStyle { None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter }

    /// <summary>A list whose items are also found by their Name.</summary>
    public class NamedCollection<T> : Collection<T> where T : class
    {
        private readonly Func<T, string> nameOf;
        private readonly Action changed;

        internal NamedCollection(Func<T, string> nameOf, Action changed)
        {
            this.nameOf = nameOf;
            this.changed = changed;
        }

        public T this[string name] => this.FirstOrDefault(item => nameOf(item) == name)
            ?? throw new ArgumentException("No item named '" + name + "'.", nameof(name));

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            changed();
        }
    }

    public class BorderSkin
    {
        public Color BackColor { get; set; }
        public Color BackImageTransparentColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public BorderSkinStyle SkinStyle { get; set; }
    }

    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public Color BackColor { get; set; }
        public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();
    }

    public class Legend
    {
        public string Name { get; set; }
        public StringAlignment Alignment { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Docking Docking { get; set; } = Docking.Right;
        public int TextWrapThreshold { get; set; }
    }

    public class Title
    {
        private string text = "";
        internal Action Changed = delegate { };

        public string Name { get; set; }
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8);
        public string Text
        {
            get => text;
            set { text = value; Changed(); }
        }
    }

    public class DataPoint
    {
        public string AxisLabel { get; set; }
        public double YValue { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        internal Action Changed = delegate { };

        /// <summary>One point per x value, labelled with it, with the y value at the same place.</summary>
        public void DataBindXY(System.Collections.IEnumerable xValue, params System.Collections.IEnumerable[] yValues)
        {
            Clear();
            var ys = yValues[0].Cast<object>().ToList();
            int i = 0;
            foreach (object x in xValue)
            {
                Add(new DataPoint { AxisLabel = x?.ToString(), YValue = i < ys.Count ? Convert.ToDouble(ys[i], CultureInfo.InvariantCulture) : 0 });
                i++;
            }
            Changed();
        }
    }

    public class Series
    {
        private readonly Dictionary<string, string> customProperties = new Dictionary<string, string>();

        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public Color BorderColor { get; set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public DataPointCollection Points { get; } = new DataPointCollection();

        public string this[string name]
        {
            get => customProperties.TryGetValue(name, out string value) ? value : null;
            set => customProperties[name] = value;
        }
    }

    public class Chart : Control, ISupportInitialize
    {
        private static readonly Color[] Palette =
        {
            Color.SteelBlue, Color.SeaGreen, Color.IndianRed, Color.Goldenrod, Color.MediumPurple,
            Color.Chocolate, Color.CadetBlue, Color.OliveDrab, Color.HotPink, Color.SlateGray
        };

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            ChartAreas = new NamedCollection<ChartArea>(a => a.Name, Invalidate);
            Legends = new NamedCollection<Legend>(l => l.Name, Invalidate);
            Series = new NamedCollection<Series>(s => s.Name, () => { foreach (Series s in Series) s.Points.Changed = Invalidate; Invalidate(); });
            Titles = new NamedCollection<Title>(t => t.Name, () => { foreach (Title t in Titles) t.Changed = Invalidate; Invalidate(); });
        }

        public NamedCollection<ChartArea> ChartAreas { get; }
        public NamedCollection<Legend> Legends { get; }
        public NamedCollection<Series> Series { get; }
        public NamedCollection<Title> Titles { get; }
        public BorderSkin BorderSkin { get; } = new BorderSkin();
        public Color BackImageTransparentColor { get; set; }
        public Color BackSecondaryColor { get; set; } = Color.White;
        public Color BorderlineColor { get; set; }
        public ChartDashStyle BorderlineDashStyle { get; set; }
        public GradientStyle BackGradientStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        /// <summary>The points drawn: those with a label and a value above zero.</summary>
        internal static List<DataPoint> Slices(Series series) =>
            series.Points.Where(p => p.AxisLabel != null && p.YValue > 0).ToList();

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle all = ClientRectangle;
            if (all.Width <= 0 || all.Height <= 0)
                return;
            // Only TopBottom is painted as a gradient here; every other GradientStyle gives a
            // solid fill, whereas the library draws each style.
            if (BackGradientStyle == GradientStyle.TopBottom)
                using (var brush = new LinearGradientBrush(all, BackColor, BackSecondaryColor, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, all);
            else
                using (var brush = new SolidBrush(BackColor))
                    e.Graphics.FillRectangle(brush, all);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle area = ClientRectangle;
            area.Inflate(-4, -4);

            foreach (Title title in Titles)
            {
                SizeF size = g.MeasureString(title.Text, title.Font, area.Width);
                g.DrawString(title.Text, title.Font, Brushes.Black, new RectangleF(area.X, area.Y, area.Width, size.Height),
                    new StringFormat { Alignment = StringAlignment.Center });
                area.Y += (int)size.Height + 2;
                area.Height -= (int)size.Height + 2;
            }

            // Each series is drawn as a pie whatever its ChartType, unlike the library, which
            // draws columns, lines and points by type.
            foreach (Series series in Series)
            {
                List<DataPoint> slices = Slices(series);
                int legendHeight = 0;
                // The legend is always drawn under the pie, whatever its Docking, Alignment and
                // colors, all of which the library applies.
                if (series.Legend != null && Legends.Any(l => l.Name == series.Legend))
                {
                    legendHeight = slices.Count * (Font.Height + 2);
                    int y = area.Bottom - legendHeight;
                    for (int i = 0; i < slices.Count; i++, y += Font.Height + 2)
                    {
                        using (var brush = new SolidBrush(Palette[i % Palette.Length]))
                            g.FillRectangle(brush, area.X, y + 2, Font.Height - 4, Font.Height - 4);
                        g.DrawString(slices[i].AxisLabel, Font, Brushes.Black, area.X + Font.Height, y);
                    }
                }

                int diameter = Math.Min(area.Width, area.Height - legendHeight - 4);
                if (diameter <= 0)
                    continue;
                var pie = new Rectangle(area.X + (area.Width - diameter) / 2, area.Y, diameter, diameter);
                double total = slices.Sum(p => p.YValue);
                float start = -90;
                for (int i = 0; i < slices.Count; i++)
                {
                    float sweep = (float)(360 * slices[i].YValue / total);
                    using (var brush = new SolidBrush(Palette[i % Palette.Length]))
                        g.FillPie(brush, pie, start, sweep);
                    start += sweep;
                }
                // A hole is cut whenever DoughnutRadius is set, so a Pie series with it draws as a
                // doughnut here; the library uses that property only for Doughnut charts.
                if (series.ChartType == SeriesChartType.Doughnut || series["DoughnutRadius"] != null)
                {
                    // DoughnutRadius is the ring's thickness, in percent of the radius.
                    int ring = int.TryParse(series["DoughnutRadius"], out int percent) ? percent : 60;
                    int hole = diameter * (100 - ring) / 100;
                    using (var brush = new SolidBrush(BackSecondaryColor))
                        g.FillEllipse(brush, pie.X + (diameter - hole) / 2, pie.Y + (diameter - hole) / 2, hole, hole);
                }
            }
        }
    }
}
