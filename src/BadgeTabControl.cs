/*
 * A TabControl that paints itself: it fills its client area with a configurable back color, lays
 * out its own tabs side by side centered horizontally, and draws each tab as a chamfered shape
 * with optional badge image and number. Badge numbers are stored as an int in each TabPage's Tag
 * via SetBadgeNumber, and they widen that tab during layout. The tabRects list is resized to one
 * entry per page when a child control is added or removed, then filled by UpdateTabRectangles on
 * each visible paint. DrawTab and OnMouseUp read it for drawing and hit-testing. Alignment is
 * limited to Top or Bottom, and Multiline stays false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Melretro.SQLtoolbox.DesktopClient.Properties;



namespace Melretro.SQLtoolbox.DesktopClient
{
    public class BadgeTabControl : TabControl
    {
        const int myMargin = 5;

        /// <summary>
        /// Fill color for the whole control and the page border lines; setting it through
        /// MyBackColor repaints.
        /// </summary>
        Color myBackColor;
        /// <summary>
        /// Padding in pixels around tab text: added on both sides of the text width, used as the
        /// text offset from the tab's left and top, and added once more before a badge.
        /// </summary>
        int tabmargin;
        bool drawOuterBorders;

        /// <summary>
        /// Extra width reserved during layout for tabs whose Tag holds a badge number.
        /// </summary>
        float badgeWidth;

        /// <summary>
        /// One rectangle per tab page, at the same index as TabPages. DrawTab indexes it directly,
        /// so its count must match TabCount by the time a paint runs.
        /// </summary>
        List<Rectangle> tabRects;

        private System.ComponentModel.IContainer components;

        public BadgeTabControl()
            : this(null)
        {
            // empty
        }

        /// <summary>
        /// Registers with the container so the designer disposes it, then switches to full user
        /// painting so DrawControl produces every pixel.
        /// </summary>
        public BadgeTabControl(System.ComponentModel.IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }

            this.InitializeComponent();

            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, double
            // buffering avoids flicker, and ResizeRedraw is needed because tab centering depends
            // on the client width.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // The selected tab is drawn with different colors, so any selection change must
            // repaint.
            this.SelectedIndexChanged += new EventHandler(this.TabControl_SelectedIndexChanged);

            // Keeps tabRects the same length as the page collection.
            this.ControlAdded += new ControlEventHandler(BadgeTabControl_ControlAdded);
            this.ControlRemoved += new ControlEventHandler(BadgeTabControl_ControlRemoved);

            tabRects = new List<Rectangle>();
            myBackColor = SystemColors.Control;
            tabmargin = 4;
            drawOuterBorders = true;
            badgeWidth = 22f;
        }

        #region Public parameterized properties

        /// <summary>
        /// Makes the designer's collection editor create plain TabPage items.
        /// </summary>
        [Editor(typeof(TabpageExCollectionEditor), typeof(UITypeEditor))]
        public new TabPageCollection TabPages
        {
            get
            {
                return base.TabPages;
            }
        }

        public new TabAlignment Alignment
        {
            get
            {
                return base.Alignment;
            }
            set
            {
                TabAlignment alignment = value;
                // Left and Right are turned into Top because the layout only positions tabs along
                // a horizontal row.
                if ((alignment != TabAlignment.Top) && (alignment != TabAlignment.Bottom))
                {
                    alignment = TabAlignment.Top;
                }
                base.Alignment = alignment;
            }
        }

        [Browsable(false)]
        public new bool Multiline
        {
            get
            {
                return base.Multiline;
            }
            set
            {
                // Whatever value is assigned, the tabs stay on a single row, matching the one-row
                // centered layout.
                base.Multiline = false;
            }
        }

        [Browsable(true)]
        public Color MyBackColor
        {
            get
            {
                return myBackColor;
            }
            set
            {
                myBackColor = value;
                this.Invalidate();
            }
        }

        public bool DrawOuterBorders
        {
            get
            {
                return drawOuterBorders;
            }
            set
            {
                drawOuterBorders = value;
                this.Invalidate();
            }
        }
        #endregion


        #region Out of the box events

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.DrawControl(e.Graphics);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 132) // WM_NCHITTEST
            {
                // this tells Windows that the borders are part of the client area
                // (so no standard border background is painted)
                // we will specify a standard border in the Paint event
                int HTCLIENT = 1;
                // The Point(int) constructor takes X from the low 16 bits and Y from the high 16
                // bits of the packed screen position. In a 64-bit process the packed value can lie
                // outside the int range, so only its low 32 bits are taken.
                int xy = unchecked((int)m.LParam.ToInt64());
                // The packed position is in screen coordinates, so it is converted before testing
                // against the client rectangle. Outside it, m.Result is left as received; either
                // way the message never reaches base handling.
                Point client = this.PointToClient(new Point(xy));
                if (ClientRectangle.Contains(client))
                    m.Result = new IntPtr(HTCLIENT);
                return;
            }

            base.WndProc(ref m);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Hit-tests against the custom tabRects rather than the native tab rectangles, since
            // the tabs are drawn at custom positions. The loop does not stop at a match, so the
            // last containing rectangle wins; with tabs packed end to end, at most one normally
            // matches.
            for (int i = 0; i < tabRects.Count; i++)
            {
                if (tabRects[i].Contains(e.Location))
                {
                    SelectedIndex = i;
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Set or clear the badge for a tab page.
        /// </summary>
        /// <param name="tabIndex">tab index</param>
        /// <param name="badgeNum">badge number (0 to clear)</param>
        public void SetBadgeNumber(int tabIndex, int badgeNum)
        {
            // Indices at or beyond the page count are ignored without error.
            if (tabIndex >= this.TabPages.Count)
            {
                return;
            }
            // Zero stores null, so layout and drawing treat the page as having no badge; any other
            // value is boxed as an int. DrawTab casts a non-null Tag to int, so any Tag on a page
            // must be null or an int.
            this.TabPages[tabIndex].Tag = badgeNum == 0 ? null : (object)badgeNum;
            this.Invalidate();
        }

        #endregion

        #region Paint functions and events

        private void BadgeTabControl_ControlRemoved(object sender, ControlEventArgs e)
        {
            ResetLists();
        }

        private void BadgeTabControl_ControlAdded(object sender, ControlEventArgs e)
        {
            ResetLists();
        }

        /// <summary>
        /// Only sizes the list with empty rectangles; real positions are computed on the next
        /// paint.
        /// </summary>
        private void ResetLists()
        {
            tabRects.Clear();

            for (int tt = 0; tt < this.TabPages.Count; tt++)
            {
                tabRects.Add(new Rectangle());
            }
        }

        #endregion

        #region Outline and fill as needed
        /// <summary>
        /// Paints in layers: background, page border, tabs, then the selected page's inner border
        /// on top.
        /// </summary>
        private void DrawControl(Graphics g)
        {
            if (!this.Visible)
                return;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Rectangle tabControlRectangle = this.ClientRectangle;
            Rectangle tabPageRectangle = this.DisplayRectangle;

            // fill the whole control
            using (Brush br = new SolidBrush(myBackColor))
            {
                g.FillRectangle(br, tabControlRectangle);
            }

            // draw a custom line at the top of the control
            using (Pen topLine = new Pen(myBackColor))
            {
                g.DrawLine(topLine, tabControlRectangle.Left, 0, tabControlRectangle.Width, 0);
            }

            // enclose the tab page with a border
            int margin = SystemInformation.Border3DSize.Width;
            using (Pen shadow = new Pen(myBackColor))
            {
                // Grows the page area by the 3D border width so the outline sits just outside the
                // pages. With DrawOuterBorders false, only the top edge is drawn.
                tabPageRectangle.Inflate(margin, margin);
                if (this.drawOuterBorders)
                    g.DrawRectangle(shadow, tabPageRectangle);
                else
                    g.DrawLine(shadow, tabPageRectangle.X, tabPageRectangle.Y, tabPageRectangle.Right, tabPageRectangle.Y);
            }

            // draw individual tabs
            this.UpdateTabRectangles(g);
            for (int i = 0; i < this.TabCount; i++)
            {
                this.DrawTab(g, this.TabPages[i], i);
            }

            // make tab look joined from the tabpage
            if (this.SelectedTab != null)
            {
                // Draws two nested rectangles in the selected page's back color just inside the
                // border, forming a roughly two-pixel band that blends the page into its tab. For
                // a display rectangle 0,0,100,50 with a 2-pixel border: inflated to -2,-2,104,54,
                // offset to -1,-1,102,52, then reduced to 101x51.
                using (Pen selectedTabPageBorder = new Pen(this.SelectedTab.BackColor))
                {
                    // make border semi thick
                    tabPageRectangle.Offset(1, 1);
                    tabPageRectangle.Width -= 2;
                    tabPageRectangle.Height -= 2;
                    g.DrawRectangle(selectedTabPageBorder, tabPageRectangle);

                    tabPageRectangle.Width -= 1;
                    tabPageRectangle.Height -= 1;
                    g.DrawRectangle(selectedTabPageBorder, tabPageRectangle);
                }
            }
        }

        /// <summary>
        /// Paint tab rectangle.
        /// </summary>
        /// <param name="g">graphic canvas</param>
        /// <param name="tabPage">tab / tab page</param>
        /// <param name="tabIndex">tab index</param>
        private void DrawTab(Graphics g, TabPage tabPage, int tabIndex)
        {
            // Rectangle is a struct, so the Inflate below changes only this copy and not the
            // stored layout.
            Rectangle tabRect = tabRects[tabIndex];

            Point[] pts = new Point[7];

            bool selected = this.SelectedIndex == tabIndex;



            // Shrinks the tab by 2 pixels on each side, leaving a 4-pixel gap between neighbouring
            // tabs.
            tabRect.Inflate(-2, 0);

            // make tab shape with pre-calcs
            int p = 0;
            // Seven points trace the tab: up the left side, 3-pixel chamfers at both top corners,
            // down the right side, and back to the start to close the shape.
            pts[p++] = new Point(tabRect.Left, tabRect.Bottom);
            pts[p++] = new Point(tabRect.Left, tabRect.Top + 3);
            pts[p++] = new Point(tabRect.Left + 3, tabRect.Top);
            pts[p++] = new Point(tabRect.Right - 3, tabRect.Top);
            pts[p++] = new Point(tabRect.Right, tabRect.Top + 3);
            pts[p++] = new Point(tabRect.Right, tabRect.Bottom);
            pts[p] = new Point(tabRect.Left, tabRect.Bottom);

            Brush br = selected ? Brushes.White : Brushes.LightGray;

            // set the path
            byte[] types = new byte[pts.Length];
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = (byte)PathPointType.Line;
            }

            using (GraphicsPath grpPath = new GraphicsPath(pts, types))
            {
                g.FillPolygon(br, pts);
            }

            // tab outline
            g.DrawPolygon(Pens.DimGray, pts);

            // merge selected tab with tab page
            using (Pen pn = new Pen(selected ? tabPage.BackColor : SystemPens.ControlDark.Color))
            {
                // Overdraws the bottom edge. For the selected tab it uses the page color, which
                // hides the outline so the tab looks open into its page; other tabs get a darker
                // line.
                g.DrawLine(pn, tabRect.Left + 1, tabRect.Bottom, tabRect.Right - 1, tabRect.Bottom);
            }

            // write text
            Brush bt = selected ? Brushes.Black : Brushes.White;
            SizeF textSize = g.MeasureString(tabPage.Text, this.Font);
            PointF pf = new PointF();
            // Text starts tabmargin pixels in from the tab's left and top, matching the padding
            // reserved in UpdateTabRectangles.
            pf.X = tabRect.Left + this.tabmargin;
            pf.Y = tabRect.Top + this.tabmargin;

            // early exit if no badge
            if (tabPage.Tag == null)
            {
                g.DrawString(tabPage.Text, this.Font, bt, pf);
                return;
            }

            // Relies on Tag being an int whenever it is not null.
            string badge = string.Format("{0}", (int)tabPage.Tag);
            Font badgeFont = new System.Drawing.Font(this.Font.FontFamily, 8.25f, FontStyle.Bold);
            SizeF badgeSize = g.MeasureString(badge, badgeFont);
            PointF badgeLocation = new PointF();
            // The badge image sits right after the measured text and 2 pixels higher; the number
            // is drawn 4 pixels right and 2 pixels down inside the image.
            badgeLocation.X = pf.X + textSize.Width;
            badgeLocation.Y = pf.Y - 2;

            g.DrawString(tabPage.Text, this.Font, bt, pf);
            var badgeImage = Resources.badge;
            g.DrawImage(badgeImage, badgeLocation);
            g.DrawString(badge,
                badgeFont,
                Brushes.White,
                badgeLocation.X + 4, badgeLocation.Y + 2);
            // The badge image and bold font are created for each badged tab on every paint and
            // disposed here.
            badgeImage.Dispose();
            badgeFont.Dispose();
        }

        /// <summary>
        /// update tab rectangles after measuring strings, center tabs
        /// </summary>
        /// <param name="g">graphics for measuring</param>
        private void UpdateTabRectangles(Graphics g)
        {
            // Nothing to lay out with no pages, or before ResetLists has sized the list.
            if ((this.TabPages.Count == 0) || (tabRects.Count == 0))
            {
                return;
            }

            int startX = 0;
            int tabsWidth = 0;

            // The first native tab rectangle supplies the top and height shared by every tab.
            Rectangle tabrect = this.GetTabRect(0);

            // update with widths
            for (int i = 0; i < this.TabPages.Count; i++)
            {
                Rectangle rt = tabRects[i];
                rt.Width = 0;

                // measure string since GetTabRect() often is wrong
                SizeF text = g.MeasureString(this.TabPages[i].Text, this.Font);
                // Width comes from the measured text, truncated, plus padding on both sides. For
                // example, text 50.7 wide with tabmargin 4 gives 50 + 8 = 58, and a badged tab
                // adds 22 + 4 to reach 84.
                rt.Width += (int)text.Width;
                rt.Width += tabmargin * 2;

                // height will be same
                rt.Height = tabrect.Height;
                rt.Y = tabrect.Top;

                if (this.TabPages[i].Tag != null)
                {
                    rt.Width += (int)this.badgeWidth;
                    rt.Width += tabmargin;
                }

                // for centering
                tabsWidth += rt.Width;

                tabRects[i] = rt;
            }

            // center tabs
            Rectangle client = this.ClientRectangle;
            // Centers the row, with each half computed by integer division. For example, client
            // width 400 and total tab width 140 give 200 - 70 = 130. If the tabs are wider than
            // the client, startX goes negative and the leftmost tab is clipped.
            startX = client.Width / 2 - tabsWidth / 2;
            tabRects[0] = new Rectangle(startX, tabRects[0].Y, tabRects[0].Width, tabRects[0].Height);

            // Each tab starts where the previous one ends, so the tabs are packed with no spacing
            // beyond DrawTab's inset.
            for (int i = 1; i < tabRects.Count; i++)
            {
                Rectangle prev = tabRects[i - 1];
                int left = prev.Left + tabRects[i - 1].Width;
                tabRects[i] = new Rectangle(left, tabRects[i].Y, tabRects[i].Width, tabRects[i].Height);
            }
        }
        #endregion

        #region Events

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        #endregion

        #region TabpageEx CollectionEditor
        /// <summary>
        /// Designer editor for the TabPages property; each new item it creates is a TabPage.
        /// </summary>
        internal class TabpageExCollectionEditor : CollectionEditor
        {
            public TabpageExCollectionEditor(Type type)
                : base(type)
            {
                // empty
            }

            protected override Type CreateCollectionItemType()
            {
                return typeof(TabPage);
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container created in InitializeComponent before the control's
            // own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
