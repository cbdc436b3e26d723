// Stand-in for the Infragistics Win controls used by SQLtoolbox's designer code, not the vendor's library.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>
    /// A button drawn from its Appearance, with HotTrackAppearance laid over it while the mouse is
    /// over it and PressedAppearance while it is held down.
    /// </summary>
    public class UltraButton : Control
    {
        #region Fields

        private readonly AppearancesCollection appearances = new AppearancesCollection();
        private readonly EventHandler appearanceChanged;
        private Appearance appearance;
        private Appearance hotTrackAppearance;
        private Appearance pressedAppearance;
        private bool mouseOver;
        private bool mouseDown;

        #endregion

        #region Construction

        /// <summary>Creates the button.</summary>
        public UltraButton()
        {
            this.appearanceChanged = delegate { this.Invalidate(); };
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.StandardDoubleClick, false);
            this.ShowFocusRect = true;
            this.ShowOutline = true;
            this.UseAppStyling = true;
            this.WrapText = true;
        }

        #endregion

        #region Properties

        /// <summary>The appearance the button is drawn with.</summary>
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
                this.Invalidate();
            }
        }

        /// <summary>Named appearances (e.g. "normal" and "disabled") to switch Appearance between.</summary>
        public AppearancesCollection Appearances
        {
            get { return this.appearances; }
        }

        /// <summary>Laid over Appearance while the mouse is over the button.</summary>
        public Appearance HotTrackAppearance
        {
            get { return this.hotTrackAppearance; }
            set { this.hotTrackAppearance = Appearance.Attach(this.hotTrackAppearance, value, this.appearanceChanged); }
        }

        /// <summary>Laid over Appearance while the button is held down.</summary>
        public Appearance PressedAppearance
        {
            get { return this.pressedAppearance; }
            set { this.pressedAppearance = Appearance.Attach(this.pressedAppearance, value, this.appearanceChanged); }
        }

        /// <summary>The button style; the borderless styles draw no border.</summary>
        public UIElementButtonStyle ButtonStyle { get; set; }

        /// <summary>Whether a focus rectangle is drawn while the button has the focus.</summary>
        public bool ShowFocusRect { get; set; }

        /// <summary>Kept for the designer code.</summary>
        public bool ShowOutline { get; set; }

        /// <summary>Kept for the designer code.</summary>
        public bool UseAppStyling { get; set; }

        /// <summary>Kept for the designer code.</summary>
        public DefaultableBoolean UseFlatMode { get; set; }

        /// <summary>False turns HotTrackAppearance off.</summary>
        public DefaultableBoolean UseHotTracking { get; set; }

        /// <summary>Kept for the designer code.</summary>
        public DefaultableBoolean UseOsThemes { get; set; }

        /// <summary>Whether the text wraps onto more lines.</summary>
        public bool WrapText { get; set; }

        /// <summary>The size Appearance.Image is drawn at; empty for its own size.</summary>
        public Size ImageSize { get; set; }

        /// <summary>Pixels of this colour in Appearance.Image are not drawn.</summary>
        public Color ImageTransparentColor { get; set; }

        #endregion

        #region Mouse and painting

        protected override void OnMouseEnter(EventArgs e)
        {
            this.SetState(true, this.mouseDown);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.SetState(false, this.mouseDown);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.SetState(this.mouseOver, this.mouseDown || e.Button == MouseButtons.Left);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.SetState(this.mouseOver, false);
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            this.SetState(false, false);
            base.OnEnabledChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            this.Invalidate();
            base.OnTextChanged(e);
        }

        private void SetState(bool over, bool down)
        {
            this.mouseOver = over;
            this.mouseDown = down;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool hot = this.Enabled && this.mouseOver && this.UseHotTracking != DefaultableBoolean.False;
            bool pressed = this.Enabled && this.mouseOver && this.mouseDown;
            Appearance a = Appearance.Merge(this.appearance, hot ? this.hotTrackAppearance : null, pressed ? this.pressedAppearance : null);
            Rectangle bounds = this.ClientRectangle;
            AppearancePainter.DrawBackground(e.Graphics, bounds, a);
            AppearancePainter.DrawContent(e.Graphics, this, a, Rectangle.Inflate(bounds, -2, -2), true, "Middle", this.WrapText,
                this.ImageSize, this.ImageTransparentColor);
            if (this.ButtonStyle != UIElementButtonStyle.Borderless && this.ButtonStyle != UIElementButtonStyle.FlatBorderless)
            {
                AppearancePainter.DrawBorder(e.Graphics, bounds, a.BorderColor);
            }
            if (this.ShowFocusRect && this.Focused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(bounds, -3, -3));
            }
            base.OnPaint(e);
        }

        #endregion
    }
}
