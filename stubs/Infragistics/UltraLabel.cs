// Stand-in for the Infragistics Win controls used by SQLtoolbox's designer code, not the vendor's library.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>
    /// A label drawn from its Appearance (image to the left of the text), with HotTrackAppearance
    /// laid over it while the mouse is over it when UseHotTracking is True. With AutoSize it fits
    /// its text and image.
    /// </summary>
    public class UltraLabel : Control
    {
        #region Fields

        private readonly EventHandler appearanceChanged;
        private Appearance appearance;
        private Appearance hotTrackAppearance;
        private bool mouseOver;

        #endregion

        #region Construction

        /// <summary>Creates the label.</summary>
        public UltraLabel()
        {
            this.appearanceChanged = delegate { this.Refit(); };
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Selectable, false);
            this.TabStop = false;
            this.UseAppStyling = true;
            this.WrapText = true;
        }

        #endregion

        #region Properties

        /// <summary>The appearance the label is drawn with.</summary>
        public Appearance Appearance
        {
            get
            {
                if (this.appearance == null)
                {
                    this.Appearance = new Appearance();
                }
                return this.appearance;
            }
            set
            {
                this.appearance = Appearance.Attach(this.appearance, value, this.appearanceChanged);
                this.Refit();
            }
        }

        /// <summary>Laid over Appearance while the mouse is over the label.</summary>
        public Appearance HotTrackAppearance
        {
            get { return this.hotTrackAppearance; }
            set { this.hotTrackAppearance = Appearance.Attach(this.hotTrackAppearance, value, this.appearanceChanged); }
        }

        /// <summary>True turns HotTrackAppearance on.</summary>
        public DefaultableBoolean UseHotTracking { get; set; }

        /// <summary>Kept for the designer code.</summary>
        public bool UseAppStyling { get; set; }

        /// <summary>Kept for the designer code.</summary>
        public DefaultableBoolean UseOsThemes { get; set; }

        /// <summary>Whether the text wraps onto more lines (never with AutoSize).</summary>
        public bool WrapText { get; set; }

        #endregion

        #region Sizing

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = AppearancePainter.Measure(this, Appearance.Merge(this.appearance));
            return new Size(size.Width + this.Padding.Horizontal + 2, size.Height + this.Padding.Vertical + 2);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (this.AutoSize)
            {
                Size size = this.GetPreferredSize(Size.Empty);
                width = size.Width;
                height = size.Height;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>Fits the size to the content when AutoSize, and redraws.</summary>
        private void Refit()
        {
            if (this.AutoSize)
            {
                this.SetBounds(this.Left, this.Top, 0, 0, BoundsSpecified.Size);
            }
            this.Invalidate();
        }

        protected override void OnAutoSizeChanged(EventArgs e)
        {
            this.Refit();
            base.OnAutoSizeChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            this.Refit();
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            this.Refit();
            base.OnFontChanged(e);
        }

        #endregion

        #region Mouse and painting

        protected override void OnMouseEnter(EventArgs e)
        {
            this.mouseOver = true;
            this.Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.mouseOver = false;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool hot = this.Enabled && this.mouseOver && this.UseHotTracking == DefaultableBoolean.True;
            Appearance a = Appearance.Merge(this.appearance, hot ? this.hotTrackAppearance : null);
            Rectangle inner = new Rectangle(this.Padding.Left + 1, this.Padding.Top + 1,
                this.ClientSize.Width - this.Padding.Horizontal - 2, this.ClientSize.Height - this.Padding.Vertical - 2);
            AppearancePainter.DrawBackground(e.Graphics, this.ClientRectangle, a);
            AppearancePainter.DrawContent(e.Graphics, this, a, inner, false, a.TextVAlignAsString ?? (this.AutoSize ? "Middle" : null),
                this.WrapText && !this.AutoSize, Size.Empty, Color.Empty);
            base.OnPaint(e);
        }

        #endregion
    }
}
