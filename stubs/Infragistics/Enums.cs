// Stand-in for the Infragistics Win controls used by SQLtoolbox's designer code, not the vendor's library.
// Only the enums and values that SQLtoolbox's files name, plus Default for an unset value.
namespace Infragistics.Win
{
    #region Enums

    /// <summary>
    /// A boolean that may be left to the control's default.
    /// </summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>
    /// How a border colour's alpha is used.
    /// </summary>
    public enum Alpha
    {
        Default,
        UseAlphaLevel
    }

    /// <summary>
    /// The direction of a back colour gradient from BackColor to BackColor2.
    /// </summary>
    public enum GradientStyle
    {
        Default,
        Vertical
    }

    /// <summary>
    /// What a back colour gradient is measured against (kept; the stand-in measures the control).
    /// </summary>
    public enum GradientAlignment
    {
        Default,
        Form
    }

    /// <summary>
    /// How Appearance.ImageBackground is placed: centred at its own size, or stretched to fill.
    /// </summary>
    public enum ImageBackgroundStyle
    {
        Default,
        Centered,
        Stretched
    }

    /// <summary>
    /// The border drawn around a panel.
    /// </summary>
    public enum UIElementBorderStyle
    {
        Default,
        Solid
    }

    /// <summary>
    /// The look of a button; the borderless styles draw no border.
    /// </summary>
    public enum UIElementButtonStyle
    {
        Default,
        Flat,
        FlatBorderless,
        Borderless
    }

    #endregion

    /// <summary>
    /// Named glyph sets for check boxes.
    /// </summary>
    public static class UIElementDrawParams
    {
        #region Fields

        /// <summary>
        /// The Office 2007 check box glyphs (the stand-in draws a plain check box for any glyph set).
        /// </summary>
        public static readonly object Office2007CheckBoxGlyphInfo = new object();

        #endregion
    }
}
