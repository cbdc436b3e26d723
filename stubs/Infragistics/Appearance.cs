// Stand-in for the Infragistics Win controls used by SQLtoolbox's designer code, not the vendor's library.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>
    /// Colours, font style and images a control draws itself with. An unset value (Color.Empty,
    /// null, Default) leaves the control's own value in place; a change is reported at once
    /// (Changed) so the controls using the appearance redraw.
    /// </summary>
    public class Appearance
    {
        #region Fields

        private readonly FontData fontData;
        private Color backColor;
        private Color backColor2;
        private GradientStyle backGradientStyle;
        private Color borderColor;
        private Color foreColor;
        private Image image;
        private Image imageBackground;
        private ImageBackgroundStyle imageBackgroundStyle;
        private string textVAlignAsString;

        #endregion

        #region Construction

        /// <summary>Creates an appearance with nothing set.</summary>
        public Appearance()
        {
            this.fontData = new FontData(this);
        }

        /// <summary>Creates an appearance that a button's Appearances collection finds by key.</summary>
        public Appearance(string key, int id) : this()
        {
            this.Key = key;
        }

        #endregion

        #region Properties

        /// <summary>Bold and underline settings.</summary>
        public FontData FontData { get { return this.fontData; } }

        /// <summary>The back colour (the gradient's start).</summary>
        public Color BackColor { get { return this.backColor; } set { this.backColor = value; this.OnChanged(); } }

        /// <summary>The gradient's end colour.</summary>
        public Color BackColor2 { get { return this.backColor2; } set { this.backColor2 = value; this.OnChanged(); } }

        /// <summary>The gradient's direction.</summary>
        public GradientStyle BackGradientStyle { get { return this.backGradientStyle; } set { this.backGradientStyle = value; this.OnChanged(); } }

        /// <summary>What the gradient is measured against (kept; the stand-in uses the control's bounds).</summary>
        public GradientAlignment BackGradientAlignment { get; set; }

        /// <summary>The border colour.</summary>
        public Color BorderColor { get { return this.borderColor; } set { this.borderColor = value; this.OnChanged(); } }

        /// <summary>How the border colour's alpha is used (kept, not drawn).</summary>
        public Alpha BorderAlpha { get; set; }

        /// <summary>The text colour.</summary>
        public Color ForeColor { get { return this.foreColor; } set { this.foreColor = value; this.OnChanged(); } }

        /// <summary>An image drawn beside (or, without text, in the middle of) the content.</summary>
        public Image Image { get { return this.image; } set { this.image = value; this.OnChanged(); } }

        /// <summary>An image drawn over the back colour.</summary>
        public Image ImageBackground { get { return this.imageBackground; } set { this.imageBackground = value; this.OnChanged(); } }

        /// <summary>Whether ImageBackground is centred or stretched.</summary>
        public ImageBackgroundStyle ImageBackgroundStyle { get { return this.imageBackgroundStyle; } set { this.imageBackgroundStyle = value; this.OnChanged(); } }

        /// <summary>Vertical text alignment: "Top", "Middle" or "Bottom".</summary>
        public string TextVAlignAsString { get { return this.textVAlignAsString; } set { this.textVAlignAsString = value; this.OnChanged(); } }

        #endregion

        #region Internal

        /// <summary>Raised when any setting, the font data's included, changes.</summary>
        internal event EventHandler Changed;

        /// <summary>The key given to the constructor, or null.</summary>
        internal string Key { get; private set; }

        /// <summary>Reports a change to the controls using this appearance.</summary>
        internal void OnChanged()
        {
            EventHandler handler = this.Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Moves a control's change handler from the old appearance to the new one; returns the new one.</summary>
        internal static Appearance Attach(Appearance old, Appearance value, EventHandler handler)
        {
            if (old != null)
            {
                old.Changed -= handler;
            }
            if (value != null)
            {
                value.Changed += handler;
            }
            return value;
        }

        /// <summary>Combines appearances: each later one's set values override the earlier ones'; nulls are skipped.</summary>
        internal static Appearance Merge(params Appearance[] layers)
        {
            Appearance result = new Appearance();
            foreach (Appearance a in layers)
            {
                if (a == null)
                {
                    continue;
                }
                if (!a.backColor.IsEmpty) { result.backColor = a.backColor; }
                if (!a.backColor2.IsEmpty) { result.backColor2 = a.backColor2; }
                if (a.backGradientStyle != GradientStyle.Default) { result.backGradientStyle = a.backGradientStyle; }
                if (!a.borderColor.IsEmpty) { result.borderColor = a.borderColor; }
                if (!a.foreColor.IsEmpty) { result.foreColor = a.foreColor; }
                if (a.image != null) { result.image = a.image; }
                if (a.imageBackground != null) { result.imageBackground = a.imageBackground; }
                if (a.imageBackgroundStyle != ImageBackgroundStyle.Default) { result.imageBackgroundStyle = a.imageBackgroundStyle; }
                if (!string.IsNullOrEmpty(a.textVAlignAsString)) { result.textVAlignAsString = a.textVAlignAsString; }
                if (!string.IsNullOrEmpty(a.fontData.BoldAsString)) { result.fontData.BoldAsString = a.fontData.BoldAsString; }
                if (!string.IsNullOrEmpty(a.fontData.UnderlineAsString)) { result.fontData.UnderlineAsString = a.fontData.UnderlineAsString; }
            }
            return result;
        }

        #endregion
    }

    /// <summary>
    /// The font settings of an appearance, as the strings "True", "False" or unset.
    /// </summary>
    public class FontData
    {
        #region Fields

        private readonly Appearance owner;
        private string boldAsString;
        private string underlineAsString;

        #endregion

        #region Construction

        internal FontData(Appearance owner)
        {
            this.owner = owner;
        }

        #endregion

        #region Properties

        /// <summary>"True" draws the text bold, "False" not bold.</summary>
        public string BoldAsString { get { return this.boldAsString; } set { this.boldAsString = value; this.owner.OnChanged(); } }

        /// <summary>"True" underlines the text, "False" does not.</summary>
        public string UnderlineAsString { get { return this.underlineAsString; } set { this.underlineAsString = value; this.owner.OnChanged(); } }

        #endregion

        #region Internal

        /// <summary>Applies the bold and underline settings to a font style.</summary>
        internal FontStyle Apply(FontStyle style)
        {
            style = Set(style, FontStyle.Bold, this.boldAsString);
            return Set(style, FontStyle.Underline, this.underlineAsString);
        }

        private static FontStyle Set(FontStyle style, FontStyle flag, string value)
        {
            if (string.Equals(value, "True", StringComparison.OrdinalIgnoreCase))
            {
                return style | flag;
            }
            if (string.Equals(value, "False", StringComparison.OrdinalIgnoreCase))
            {
                return style & ~flag;
            }
            return style;
        }

        #endregion
    }

    /// <summary>
    /// A button's named appearances, found by the key given to Appearance(string, int).
    /// </summary>
    public class AppearancesCollection
    {
        #region Fields

        private readonly List<Appearance> items = new List<Appearance>();

        #endregion

        #region Members

        /// <summary>Adds an appearance.</summary>
        public void Add(Appearance appearance)
        {
            this.items.Add(appearance);
        }

        /// <summary>The appearance with the given key, or null.</summary>
        public Appearance this[string key]
        {
            get { return this.items.Find(a => a.Key == key); }
        }

        #endregion
    }
}
