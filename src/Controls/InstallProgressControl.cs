/*
 * Draws its own progress bar or error strip, and turns a click in the error state into a confirm
 * dialog. Each of the four setters stores its value and calls Invalidate, so OnPaint redraws from
 * the fields. Progress is clamped on the way in, and IsError also switches the cursor.
 * OnRetryCanceled is raised only from the click handler, and only when the user presses OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLtoolbox.DesktopClient.Controls
{
    /// <summary>
    /// Progress bar of a download or install, with a text over it. In the error state it shows
    /// the error; a click shows the whole message and, once confirmed, raises OnRetryCanceled.
    /// </summary>
    public class InstallProgressControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Holds a percent from 0 to 100 when set through Progress, which applies the clamp; Reset
        /// writes 0 to it directly.
        /// </summary>
        private int progress;
        private string myText;
        private string errorMessage;
        private bool isError;

        #endregion

        #region Construction

        public InstallProgressControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the user confirms the error dialog.
        /// </summary>
        public event EventHandler OnRetryCanceled;

        #endregion

        #region Properties

        public InstallInfo InstallInfo { get; set; }

        /// <summary>
        /// Percent done, kept within 0 to 100.
        /// </summary>
        public int Progress
        {
            get { return this.progress; }
            set
            {
                this.progress = (int)ArgumentHelper.GetWithinRange(value, 0, 100);
                this.Invalidate();
            }
        }

        public string MyText
        {
            get { return this.myText; }
            set
            {
                this.myText = value;
                this.Invalidate();
            }
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set
            {
                this.errorMessage = value;
                this.Invalidate();
            }
        }

        public bool IsError
        {
            get { return this.isError; }
            set
            {
                this.isError = value;
                // The hand cursor marks the control as clickable exactly when the click handler
                // acts on a click.
                this.Cursor = value ? Cursors.Hand : Cursors.Default;
                this.Invalidate();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears progress, text and error.
        /// </summary>
        public void Reset()
        {
            // The fields are written directly and the IsError setter runs last, so its single
            // Invalidate repaints with all four values cleared.
            this.progress = 0;
            this.myText = String.Empty;
            this.errorMessage = null;
            this.IsError = false;
        }

        #endregion

        #region Event handlers

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The rectangle is one pixel short on each side because DrawRectangle covers width
            // plus one pixels; with Width 281 the border's right edge lands on x 280, the last
            // visible column.
            Rectangle bounds = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            string text = this.myText;
            if (this.isError)
            {
                e.Graphics.FillRectangle(Brushes.MistyRose, bounds);
                // In the error state the error message replaces the normal text and no bar is
                // drawn.
                text = this.errorMessage;
            }
            else
            {
                // Dividing by 100.0 keeps the fraction until the cast: a 280-pixel bound at 37
                // percent gives 103.6, truncated to 103 pixels.
                int done = (int)(bounds.Width * this.progress / 100.0);
                e.Graphics.FillRectangle(Brushes.White, bounds);
                using (Brush bar = new SolidBrush(Color.FromArgb(134, 173, 209)))
                {
                    e.Graphics.FillRectangle(bar, 0, 0, done, bounds.Height);
                }
            }
            // The border is drawn after the fill, so the bar never covers it.
            e.Graphics.DrawRectangle(Pens.Gray, bounds);
            TextRenderer.DrawText(e.Graphics, text, this.Font, bounds, this.isError ? Color.DarkRed : Color.Black,
                TextFormatFlags.VerticalCenter | (this.isError ? TextFormatFlags.Left : TextFormatFlags.HorizontalCenter) | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }

        private void InstallProgressControl_Click(object sender, EventArgs e)
        {
            if (!this.isError)
            {
                return;
            }
            // Cancel closes the dialog without raising the event; OK raises it only when there is
            // a subscriber.
            if (MessageBox.Show(this, this.errorMessage, "SQLtoolbox", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK
                && this.OnRetryCanceled != null)
            {
                this.OnRetryCanceled(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InstallProgressControl
            // 
            this.DoubleBuffered = true;
            this.Name = "InstallProgressControl";
            this.Size = new System.Drawing.Size(281, 20);
            this.Click += new System.EventHandler(this.InstallProgressControl_Click);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
