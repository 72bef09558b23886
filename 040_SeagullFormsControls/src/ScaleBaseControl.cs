namespace Seagull.Forms.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Base of every gauge a ScaleInput shows. A gauge draws itself with GDI+ and shows the value
    /// last given to UpdateValue.
    /// </summary>
    public abstract class ScaleBaseControl : Control
    {
        private Color _scaleBackgroundColor = Color.White;

        private double _value;

        protected ScaleBaseControl()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Gets the height of the gauge drawing divided by its width. The drawing keeps this
        /// aspect, so a control of the same aspect is filled without margins.
        /// </summary>
        [Browsable(false)]
        public abstract float GaugeSizeRatio { get; }

        /// <summary>
        /// Gets or sets the colour of the gauge's face.
        /// </summary>
        public Color ScaleBackgroundColor
        {
            get { return _scaleBackgroundColor; }
            set
            {
                _scaleBackgroundColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets the value the gauge shows.
        /// </summary>
        [Browsable(false)]
        public double Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Shows a new value.
        /// </summary>
        public virtual void UpdateValue(double value)
        {
            _value = value;
            this.Invalidate();
        }

        /// <summary>
        /// Returns the largest rectangle of the gauge's aspect centred in the client area, less a
        /// small margin.
        /// </summary>
        protected RectangleF GetGaugeBounds()
        {
            RectangleF client = this.ClientRectangle;
            client.Inflate(-3, -3);
            float ratio = this.GaugeSizeRatio;
            float width = client.Width;
            float height = width * ratio;
            if (height > client.Height)
            {
                height = client.Height;
                width = ratio > 0 ? height / ratio : client.Width;
            }

            return new RectangleF(client.X + (client.Width - width) / 2, client.Y + (client.Height - height) / 2, width, height);
        }
    }
}
