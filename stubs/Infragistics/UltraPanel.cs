// Stand-in for the Infragistics Win controls used by SQLtoolbox's designer code, not the vendor's library.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>
    /// A panel whose children go into ClientArea. The client area draws the Appearance's back
    /// colour and background image; the panel draws the border around it.
    /// </summary>
    public class UltraPanel : Control
    {
        #region Fields

        private readonly ClientAreaPanel clientArea;
        private readonly EventHandler appearanceChanged;
        private Appearance appearance;
        private UIElementBorderStyle borderStyle;
        private bool scaling;

        #endregion

        #region Construction

        /// <summary>Creates the panel with its client area filling it.</summary>
        public UltraPanel()
        {
            this.appearanceChanged = delegate { this.Invalidate(true); };
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Selectable, false);
            this.TabStop = false;
            this.clientArea = new ClientAreaPanel(this);
            this.Controls.Add(this.clientArea);
        }

        #endregion

        #region Properties

        /// <summary>The control the panel's children are added to.</summary>
        public Control ClientArea
        {
            get { return this.clientArea; }
        }

        /// <summary>The appearance the panel is drawn with.</summary>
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
                this.Invalidate(true);
            }
        }

        /// <summary>Solid draws a one pixel border in Appearance.BorderColor.</summary>
        public UIElementBorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            set
            {
                this.borderStyle = value;
                this.FitClientArea();
                this.Invalidate();
            }
        }

        #endregion

        #region Layout and painting

        /// <summary>
        /// Keeps the client area filling the panel inside the border at once, even while the
        /// designer code has layout suspended, so that anchored children measure against it.
        /// </summary>
        private void FitClientArea()
        {
            if (!this.scaling)
            {
                int border = this.borderStyle == UIElementBorderStyle.Solid ? 1 : 0;
                Size size = this.ClientSize;
                this.clientArea.SetBounds(border, border, Math.Max(0, size.Width - 2 * border), Math.Max(0, size.Height - 2 * border));
            }
        }

        /// <summary>
        /// While the panel is scaled the client area is left alone: it fits itself when it is
        /// scaled in turn, with its own layout suspended, so its anchored children move only once.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            this.scaling = true;
            try
            {
                base.ScaleControl(factor, specified);
            }
            finally
            {
                this.scaling = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            this.FitClientArea();
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.borderStyle == UIElementBorderStyle.Solid)
            {
                AppearancePainter.DrawBorder(e.Graphics, this.ClientRectangle, this.appearance == null ? Color.Empty : this.appearance.BorderColor);
            }
            base.OnPaint(e);
        }

        #endregion

        #region ClientAreaPanel

        /// <summary>
        /// The panel's client area: a transparent panel that draws its owner's appearance.
        /// </summary>
        private sealed class ClientAreaPanel : Panel
        {
            private readonly UltraPanel owner;

            public ClientAreaPanel(UltraPanel owner)
            {
                this.owner = owner;
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                    | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
                this.BackColor = Color.Transparent;
            }

            protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
            {
                this.owner.FitClientArea();
            }

            protected override void OnPaintBackground(PaintEventArgs e)
            {
                base.OnPaintBackground(e);
                if (this.owner.appearance != null)
                {
                    AppearancePainter.DrawBackground(e.Graphics, this.ClientRectangle, this.owner.appearance);
                }
            }
        }

        #endregion
    }
}
