// Stand-in for DevExpress.Utils (commercial, not served here): the appearance settings and
// enumerations this project's controls use.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Near, Center, Far }

    public enum VertAlignment { Near, Center, Far }

    /// <summary>
    /// Only False is defined in this stub; the DevExpress DefaultBoolean also has True and Default.
    /// </summary>
    public enum DefaultBoolean { False }

    public class AppearanceObject
    {
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
    }
}
