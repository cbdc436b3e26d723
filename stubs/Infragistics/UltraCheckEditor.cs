// Stand-in for the Infragistics Win controls used by SQLtoolbox's designer code, not the vendor's library.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// A check box whose text is drawn from Appearance, with CheckedAppearance laid over it while
    /// it is checked.
    /// </summary>
    public class UltraCheckEditor : CheckBox
    {
        #region Fields

        private readonly EventHandler appearanceChanged;
        private Infragistics.Win.Appearance appearance;
        private Infragistics.Win.Appearance checkedAppearance;

        #endregion

        #region Construction

        /// <summary>Creates the check box.</summary>
        public UltraCheckEditor()
        {
            this.appearanceChanged = delegate { this.Invalidate(); };
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            this.UseAppStyling = true;
        }

        #endregion

        #region Properties

        /// <summary>The appearance the text is drawn with.</summary>
        public new Infragistics.Win.Appearance Appearance
        {
            get
            {
                if (this.appearance == null)
                {
                    this.Appearance = new Infragistics.Win.Appearance();
                }
                return this.appearance;
            }
            set
            {
                this.appearance = Infragistics.Win.Appearance.Attach(this.appearance, value, this.appearanceChanged);
                this.Invalidate();
            }
        }

        /// <summary>Laid over Appearance while the box is checked.</summary>
        public Infragistics.Win.Appearance CheckedAppearance
        {
            get { return this.checkedAppearance; }
            set { this.checkedAppearance = Infragistics.Win.Appearance.Attach(this.checkedAppearance, value, this.appearanceChanged); }
        }

        /// <summary>The back colour (the same as BackColor).</summary>
        public Color BackColorInternal
        {
            get { return this.BackColor; }
            set { this.BackColor = value; }
        }

        /// <summary>The glyph set; the stand-in always draws a plain check box.</summary>
        public object GlyphInfo { get; set; }

        /// <summary>Kept for the designer code.</summary>
        public bool UseAppStyling { get; set; }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Infragistics.Win.Appearance a = Infragistics.Win.Appearance.Merge(this.appearance, this.Checked ? this.checkedAppearance : null);
            AppearancePainter.DrawBackground(e.Graphics, this.ClientRectangle, a);
            Rectangle box = new Rectangle(1, (this.ClientSize.Height - 13) / 2, 13, 13);
            ButtonState state = (this.Checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat;
            ControlPaint.DrawCheckBox(e.Graphics, box, this.Enabled ? state : state | ButtonState.Inactive);
            Rectangle text = new Rectangle(box.Right + 4, 0, this.ClientSize.Width - box.Right - 4, this.ClientSize.Height);
            AppearancePainter.DrawContent(e.Graphics, this, a, text, false, a.TextVAlignAsString ?? "Middle", false, Size.Empty, Color.Empty);
            if (this.Focused && this.ShowFocusCues)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(box, 2, 2));
            }
        }

        #endregion
    }
}
