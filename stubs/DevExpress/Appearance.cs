// Stand-in for the DevExpress cell appearance of a grid column: font, colour and alignment, which
// the grid view stand-in applies to the column that shows it. Not served by any registry here.

using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public Font Font;
        public Color ForeColor;
        public readonly AppearanceOptions Options = new AppearanceOptions();
        public readonly TextOptions TextOptions = new TextOptions();
    }

    public class AppearanceOptions
    {
        public bool UseFont;
        public bool UseForeColor;
        public bool UseTextOptions;
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment;
        public VertAlignment VAlignment;
    }

    /// <summary>
    /// The skin is kept by name only; no skins are drawn.
    /// </summary>
    public class LookAndFeelSettings
    {
        public string SkinName;
        public bool UseDefaultLookAndFeel = true;
    }
}
