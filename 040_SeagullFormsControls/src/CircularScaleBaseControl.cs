/*
 * Draws a dial gauge whose arc shape and colours are set once, in the constructor, from the
 * ScaleTypeAttribute on the concrete subclass. The range and tick settings repaint the control
 * whenever they change. They can be set one at a time or as a batch through
 * CircularScaleProperties. Painting first works out the arc's bounding box on a unit circle
 * (GetUnitBounds) and scales it to the pixel rectangle from GetGaugeBounds. It then draws the
 * face, the band, the ticks and labels, and finally the needle at GetAngle(Value). GaugeSizeRatio
 * exposes that same unit box's height-to-width ratio.
 */
namespace Seagull.Forms.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// A dial gauge: a scale arc with major and minor ticks, value labels and a needle. The arc's
    /// shape and the colours come from the class's ScaleTypeAttribute; tick marks and labels are
    /// drawn in ForeColor on a face of ScaleBackgroundColor.
    /// </summary>
    public abstract class CircularScaleBaseControl : ScaleBaseControl
    {
        /// <summary>
        /// The range defaults to 0 to 100. A range with MinValue above MaxValue maps in reverse:
        /// with min 100 and max 0, a value of 25 gives fraction (25-100)/-100 = 0.75.
        /// </summary>
        private float _minValue;

        private float _maxValue = 100F;

        /// <summary>
        /// Values below 1 are stored as given but painted as 1.
        /// </summary>
        private int _majorTickDivisions = 10;

        private int _minorTickDivisions = 5;

        /// <summary>
        /// Painting clamps this to at least 1 point.
        /// </summary>
        private float _tickMarkTextPointSize = 8F;

        /// <summary>
        /// Start angle and sweep of the scale arc in degrees, clockwise from three o'clock.
        /// </summary>
        private readonly float _startAngle;

        /// <summary>
        /// A sweep of 270 or more gets a full circular face; smaller sweeps get a pie-shaped face.
        /// </summary>
        private readonly float _sweepAngle;

        /// <summary>
        /// Frame, scale band and needle colours.
        /// </summary>
        private readonly Color[] _themeColors;

        /// <summary>
        /// GetType returns the runtime subclass, and inherit is false, so only an attribute placed
        /// directly on that class counts. Without one, the dial falls back to three-quarter style
        /// with the DeepFire theme.
        /// </summary>
        protected CircularScaleBaseControl()
        {
            ScaleStyleEnum style = ScaleStyleEnum.CircularThreeFourths;
            ScaleColorThemeEnum theme = ScaleColorThemeEnum.DeepFire;
            object[] attributes = this.GetType().GetCustomAttributes(typeof(ScaleTypeAttribute), false);
            if (attributes.Length > 0)
            {
                style = ((ScaleTypeAttribute)attributes[0]).ScaleStyle;
                theme = ((ScaleTypeAttribute)attributes[0]).ScaleColorTheme;
            }

            // With angles measured clockwise from three o'clock, CircularHalf runs 180 to 360,
            // which is the upper half. CircularFull runs 105 to 435, leaving a 30 degree gap at
            // the bottom. CircularWide runs 210 to 330, and the default runs 135 to 405.
            switch (style)
            {
                case ScaleStyleEnum.CircularHalf:
                    _startAngle = 180F;
                    _sweepAngle = 180F;
                    break;
                case ScaleStyleEnum.CircularFull:
                    _startAngle = 105F;
                    _sweepAngle = 330F;
                    break;
                case ScaleStyleEnum.CircularWide:
                    _startAngle = 210F;
                    _sweepAngle = 120F;
                    break;
                default:
                    _startAngle = 135F;
                    _sweepAngle = 270F;
                    break;
            }

            // The theme's integer value indexes ThemeColors directly, so it must lie within that
            // table's ten rows.
            _themeColors = ThemeColors[(int)theme];
        }

        public float MinValue
        {
            get { return _minValue; }
            // No check against MaxValue is made; GetAngle and the label loop cope with any order.
            set { _minValue = value; this.Invalidate(); }
        }

        public float MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; this.Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the number of intervals between labelled ticks.
        /// </summary>
        public int MajorTickDivisions
        {
            get { return _majorTickDivisions; }
            set { _majorTickDivisions = value; this.Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the number of intervals each major interval is split into.
        /// </summary>
        public int MinorTickDivisions
        {
            get { return _minorTickDivisions; }
            set { _minorTickDivisions = value; this.Invalidate(); }
        }

        public float TickMarkTextPointSize
        {
            get { return _tickMarkTextPointSize; }
            set { _tickMarkTextPointSize = value; this.Invalidate(); }
        }

        [Browsable(false)]
        public override float GaugeSizeRatio
        {
            // For the default 135/270 arc, the unit box runs from -1 to 1 across and from -1 to
            // about 0.707 down, giving 1.707 / 2 ≈ 0.854.
            get
            {
                RectangleF box = this.GetUnitBounds();
                return box.Height / box.Width;
            }
        }

        /// <summary>
        /// Returns a snapshot. Changing the returned object does not affect the control until it is
        /// passed to UpdateCircularScaleProperties.
        /// </summary>
        public void GetCircularScaleProperties(out CircularScaleProperties circularScaleProperties)
        {
            circularScaleProperties = new CircularScaleProperties
            {
                MinValue = _minValue,
                MaxValue = _maxValue,
                MajorTickDivisions = _majorTickDivisions,
                MinorTickDivisions = _minorTickDivisions,
                TickMarkTextPointSize = _tickMarkTextPointSize
            };
        }

        /// <summary>
        /// All five values are replaced together, with a single repaint instead of one repaint per
        /// property setter.
        /// </summary>
        public void UpdateCircularScaleProperties(CircularScaleProperties circularScaleProperties)
        {
            _minValue = circularScaleProperties.MinValue;
            _maxValue = circularScaleProperties.MaxValue;
            _majorTickDivisions = circularScaleProperties.MajorTickDivisions;
            _minorTickDivisions = circularScaleProperties.MinorTickDivisions;
            _tickMarkTextPointSize = circularScaleProperties.TickMarkTextPointSize;
            this.Invalidate();
        }

        /// <summary>
        /// Returns the angle in degrees at which a value sits on the arc; values outside the range
        /// sit at its ends.
        /// </summary>
        private float GetAngle(double value)
        {
            // A zero span puts every value at the start angle. For example, with range 0 to 100 on
            // the default arc, a value of 25 sits at 135 + 0.25 × 270 = 202.5 degrees. A value of
            // 150 clamps to fraction 1, which is 405 degrees.
            double span = _maxValue - _minValue;
            double fraction = span == 0 ? 0 : (value - _minValue) / span;
            fraction = Math.Max(0, Math.Min(1, fraction));
            return (float)(_startAngle + fraction * _sweepAngle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            RectangleF bounds = this.GetGaugeBounds();
            RectangleF unit = this.GetUnitBounds();
            // The unit box is measured on a radius-1 circle, so pixels per unit equal the radius.
            // A 200 px wide gauge over a unit width of 2 gives a radius of 100.
            float radius = bounds.Width / unit.Width;
            // At 1 px or less there is nothing worth drawing, so painting stops after the base
            // class's paint.
            if (radius <= 1)
            {
                return;
            }

            // The unit box's offset from the circle centre is scaled back into pixels. For
            // example, bounds.X of 10, unit.X of -1 and radius 100 put center.X at 110.
            PointF center = new PointF(bounds.X - unit.X * radius, bounds.Y - unit.Y * radius);
            RectangleF circle = new RectangleF(center.X - radius, center.Y - radius, 2 * radius, 2 * radius);
            float frameWidth = Math.Max(2F, radius * 0.06F);
            // Insetting by half the pen width keeps the frame stroke inside the circle's box.
            RectangleF inner = RectangleF.Inflate(circle, -frameWidth / 2, -frameWidth / 2);

            using (Brush face = new SolidBrush(this.ScaleBackgroundColor))
            using (Pen frame = new Pen(_themeColors[0], frameWidth))
            {
                if (_sweepAngle >= 270F)
                {
                    g.FillEllipse(face, inner);
                    g.DrawEllipse(frame, inner);
                }
                else
                {
                    g.FillPie(face, inner.X, inner.Y, inner.Width, inner.Height, _startAngle, _sweepAngle);
                    g.DrawPie(frame, inner.X, inner.Y, inner.Width, inner.Height, _startAngle, _sweepAngle);
                }
            }

            // The scale band, then the ticks and labels over it.
            float bandRadius = radius * 0.82F;
            // The band sits at 82% of the radius, and ticks run inward from it.
            using (Pen band = new Pen(_themeColors[1], Math.Max(2F, radius * 0.04F)))
            {
                g.DrawArc(band, center.X - bandRadius, center.Y - bandRadius, 2 * bandRadius, 2 * bandRadius, _startAngle, _sweepAngle);
            }

            // The clamp keeps the interval count at 1 or more, so the divisions below never divide
            // by zero.
            int majors = Math.Max(1, _majorTickDivisions);
            int minors = Math.Max(1, _minorTickDivisions);
            using (Pen majorPen = new Pen(this.ForeColor, Math.Max(1.5F, radius * 0.02F)))
            using (Pen minorPen = new Pen(this.ForeColor, 1F))
            using (Brush textBrush = new SolidBrush(this.ForeColor))
            using (Font font = new Font(this.Font.FontFamily, Math.Max(1F, _tickMarkTextPointSize)))
            {
                // The bound is inclusive, so both ends of the arc get a tick. The defaults of 10 ×
                // 5 give 50 intervals, 51 ticks and 11 labels.
                for (int i = 0; i <= majors * minors; i++)
                {
                    float angle = _startAngle + _sweepAngle * i / (majors * minors);
                    // Every minors-th tick is major and runs to 86% of the band radius; minor
                    // ticks stop at 93%.
                    bool major = i % minors == 0;
                    g.DrawLine(major ? majorPen : minorPen,
                        PointOnCircle(center, bandRadius, angle),
                        PointOnCircle(center, bandRadius * (major ? 0.86F : 0.93F), angle));
                    if (major)
                    {
                        // With range 0 to 100 and 50 intervals, tick i = 5 is labelled 10.
                        double value = _minValue + (_maxValue - _minValue) * i / (majors * minors);
                        // Labels show at most two decimals in the user's culture. For example,
                        // 33.333 is shown as 33.33 and 40 as 40.
                        string text = value.ToString("0.##", CultureInfo.CurrentCulture);
                        SizeF size = g.MeasureString(text, font);
                        // The label centre is pulled inward from the major tick's end by 0.6 of
                        // the text's larger side, so wider labels sit further in.
                        PointF at = PointOnCircle(center, bandRadius * 0.86F - Math.Max(size.Width, size.Height) * 0.6F, angle);
                        g.DrawString(text, font, textBrush, at.X - size.Width / 2, at.Y - size.Height / 2);
                    }
                }
            }

            // The needle is drawn after the ticks so it lies over them. It reaches 78% of the
            // radius, inside the band at 82%. The hub is filled last, covering the needle's base.
            using (Pen needle = new Pen(_themeColors[2], Math.Max(2F, radius * 0.03F)))
            using (Brush hub = new SolidBrush(_themeColors[2]))
            {
                needle.EndCap = LineCap.Triangle;
                g.DrawLine(needle, center, PointOnCircle(center, radius * 0.78F, this.GetAngle(this.Value)));
                float hubRadius = Math.Max(3F, radius * 0.06F);
                g.FillEllipse(hub, center.X - hubRadius, center.Y - hubRadius, 2 * hubRadius, 2 * hubRadius);
            }
        }

        private static PointF PointOnCircle(PointF center, float radius, float angle)
        {
            // GDI+ y grows downward, so increasing angles turn clockwise, and 90 degrees points to
            // six o'clock.
            double radians = angle * Math.PI / 180;
            return new PointF(center.X + (float)(radius * Math.Cos(radians)), center.Y + (float)(radius * Math.Sin(radians)));
        }

        /// <summary>
        /// Bounding box of the arc and its centre on a circle of radius 1 around (0,0), with room
        /// for the hub.
        /// </summary>
        private RectangleF GetUnitBounds()
        {
            // The ±0.12 square keeps the hub inside the box even when the arc stays on one side of
            // the centre, as in CircularHalf and CircularWide.
            List<PointF> points = new List<PointF> { new PointF(-0.12F, -0.12F), new PointF(0.12F, 0.12F) };
            points.Add(PointOnCircle(PointF.Empty, 1, _startAngle));
            points.Add(PointOnCircle(PointF.Empty, 1, _startAngle + _sweepAngle));
            // An arc's extreme points are its two ends plus any cardinal direction strictly inside
            // it. Eight quarter-turns cover angles up to 630, because the end angle can pass 360.
            // For example, the default arc from 135 to 405 adds 180, 270 and 360 degrees.
            for (int quadrant = 0; quadrant < 8; quadrant++)
            {
                float angle = quadrant * 90F;
                if (angle > _startAngle && angle < _startAngle + _sweepAngle)
                {
                    points.Add(PointOnCircle(PointF.Empty, 1, angle));
                }
            }

            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (PointF point in points)
            {
                left = Math.Min(left, point.X);
                top = Math.Min(top, point.Y);
                right = Math.Max(right, point.X);
                bottom = Math.Max(bottom, point.Y);
            }

            // The four running limits fold every collected point into one box. For CircularWide
            // this gives roughly -0.866, -1, 0.866, 0.12.
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        /// <summary>
        /// Frame, scale band and needle colour of each theme, in ScaleColorThemeEnum order.
        /// </summary>
        private static readonly Color[][] ThemeColors =
        {
            new[] { Color.FromArgb(0x1C, 0x2A, 0x3A), Color.FromArgb(0xD4, 0xF2, 0xFF), Color.FromArgb(0x5F, 0xC8, 0xFF) },
            new[] { Color.FromArgb(0x3A, 0x0A, 0x00), Color.FromArgb(0xFF, 0x50, 0x00), Color.FromArgb(0xFF, 0x50, 0x00) },
            new[] { Color.FromArgb(0x9C, 0xC7, 0xE0), Color.FromArgb(0x1E, 0x4B, 0x6E), Color.FromArgb(0x00, 0x78, 0xD7) },
            new[] { Color.FromArgb(0x40, 0x40, 0x40), Color.Silver, Color.Gray },
            new[] { Color.Black, Color.WhiteSmoke, Color.Gainsboro },
            new[] { Color.FromArgb(0x7A, 0x3A, 0x10), Color.FromArgb(0xF0, 0xA0, 0x30), Color.FromArgb(0xD0, 0x50, 0x10) },
            new[] { Color.Gray, Color.Black, Color.FromArgb(0xC0, 0x00, 0x00) },
            new[] { Color.Silver, Color.DimGray, Color.DimGray },
            new[] { Color.FromArgb(0x20, 0x20, 0x20), Color.FromArgb(0xFF, 0xFF, 0xFA), Color.FromArgb(0x40, 0x40, 0x40) },
            new[] { Color.FromArgb(0xC8, 0xC8, 0xC8), Color.Black, Color.FromArgb(0xE0, 0x20, 0x20) }
        };
    }
}
