// Stand-in for the ComponentOne chart control C1.Win.C1Chart, which no registry here serves:
// only the members PowerGuard uses. It paints each series as a line through its points, group 0
// scaled on the left, group 1 on the right, with the X axis text and the series labels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    public enum SymbolShapeEnum
    {
        Dot,
        Circle,
        Box,
        Diamond
    }

    public enum SeriesDisplayEnum
    {
        Show,
        Hide
    }

    public struct PointF
    {
        public float X;
        public float Y;

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public class ChartDataArray
    {
        private PointF[] m_points = new PointF[0];

        public int Length
        {
            get { return m_points.Length; }
            set { Array.Resize(ref m_points, value); }
        }

        public object this[int index]
        {
            get { return m_points[index]; }
            set { m_points[index] = (PointF)value; }
        }
    }

    public class ChartSymbolStyle
    {
        public SymbolShapeEnum Shape;
        public Color Color;
        public int Size;
    }

    public class ChartLineStyle
    {
        public Color Color = Color.Black;
    }

    public class ChartDataSeries
    {
        public ChartDataArray PointData = new ChartDataArray();
        public string Label = "";
        /// <summary>
        /// SymbolStyle is stored but never read by this stub, which draws only lines, whereas
        /// C1Chart marks each point with a symbol of this shape, color and size.
        /// </summary>
        public ChartSymbolStyle SymbolStyle = new ChartSymbolStyle();
        public ChartLineStyle LineStyle = new ChartLineStyle();
        public SeriesDisplayEnum Display = SeriesDisplayEnum.Show;
    }

    public class ChartDataSeriesCollection : List<ChartDataSeries>
    {
        private Control m_chart;

        public ChartDataSeriesCollection(Control chart)
        {
            m_chart = chart;
        }

        public ChartDataSeries AddNewSeries()
        {
            ChartDataSeries series = new ChartDataSeries();
            Add(series);
            m_chart.Invalidate();
            return series;
        }

        public new void Clear()
        {
            base.Clear();
            m_chart.Invalidate();
        }
    }

    public class ChartData
    {
        public ChartDataSeriesCollection SeriesList;
    }

    public class ChartGroup
    {
        public ChartData ChartData = new ChartData();
    }

    /// <summary>
    /// Min, Max, UnitMajor and UnitMinor are never read here, and the stub draws no tick marks or
    /// value labels; it always fits each axis to the shown points, whereas C1Chart draws a scale
    /// with ticks and labels along its axes.
    /// </summary>
    public class Axis
    {
        public string Text = "";
        public double UnitMajor;
        public double UnitMinor;
        public double Max;
        public double Min;
    }

    public class Area
    {
        public Axis AxisX = new Axis();
        public Axis AxisY = new Axis();
        /// <summary>
        /// Only AxisX.Text is painted by this stub; the Text of AxisY and AxisY2 is never shown,
        /// unlike C1Chart, which prints axis titles.
        /// </summary>
        public Axis AxisY2 = new Axis();
    }

    public class C1Chart : Control
    {
        public ChartGroup[] ChartGroups = { new ChartGroup(), new ChartGroup() };
        public Area ChartArea = new Area();
        public string PropBag;
        public string SupportInfo;
        private bool m_bRepaint = true;

        public C1Chart()
        {
            foreach (ChartGroup group in ChartGroups)
            {
                group.ChartData.SeriesList = new ChartDataSeriesCollection(this);
            }
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public bool Repaint
        {
            get { return m_bRepaint; }
            set
            {
                m_bRepaint = value;
                if (value)
                {
                    Invalidate();
                }
            }
        }

        private IEnumerable<PointF> Points(params ChartGroup[] groups)
        {
            foreach (ChartGroup group in groups)
            {
                foreach (ChartDataSeries series in group.ChartData.SeriesList)
                {
                    if (series.Display == SeriesDisplayEnum.Show)
                    {
                        for (int i = 0; i < series.PointData.Length; i++)
                        {
                            yield return (PointF)series.PointData[i];
                        }
                    }
                }
            }
        }

        private static void Range(IEnumerable<float> values, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (float value in values)
            {
                min = Math.Min(min, value);
                max = Math.Max(max, value);
            }
            if (min >= max)
            {
                min -= 1;
                max += 1;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!m_bRepaint)
            {
                return;
            }

            Graphics g = e.Graphics;
            RectangleF plot = new RectangleF(8, 8 + 2 * Font.Height, Width - 16, Height - 16 - 3 * Font.Height);
            g.DrawRectangle(Pens.Gray, plot.X, plot.Y, plot.Width, plot.Height);
            SizeF textSize = g.MeasureString(ChartArea.AxisX.Text, Font);
            g.DrawString(ChartArea.AxisX.Text, Font, Brushes.Black, plot.Right - textSize.Width, plot.Bottom + 2);

            float xMin, xMax;
            Range(Points(ChartGroups).Select(p => p.X), out xMin, out xMax);
            for (int iGroup = 0; iGroup < ChartGroups.Length; iGroup++)
            {
                float yMin, yMax;
                Range(Points(ChartGroups[iGroup]).Select(p => p.Y), out yMin, out yMax);
                float labelY = 4;
                foreach (ChartDataSeries series in ChartGroups[iGroup].ChartData.SeriesList)
                {
                    if (series.Display != SeriesDisplayEnum.Show)
                    {
                        continue;
                    }
                    System.Drawing.PointF[] line = new System.Drawing.PointF[series.PointData.Length];
                    for (int i = 0; i < line.Length; i++)
                    {
                        PointF p = (PointF)series.PointData[i];
                        line[i] = new System.Drawing.PointF(
                            plot.X + (p.X - xMin) / (xMax - xMin) * plot.Width,
                            plot.Bottom - (p.Y - yMin) / (yMax - yMin) * plot.Height);
                    }
                    using (Pen pen = new Pen(series.LineStyle.Color))
                    using (Brush brush = new SolidBrush(series.LineStyle.Color))
                    {
                        if (line.Length > 1)
                        {
                            g.DrawLines(pen, line);
                        }
                        float labelX = iGroup == 0 ? plot.X : plot.Right - g.MeasureString(series.Label, Font).Width;
                        g.DrawString(series.Label, Font, brush, labelX, labelY);
                    }
                    labelY += Font.Height;
                }
            }
        }
    }
}
