/*
 * Registers named colours, then brushes and aliases built from earlier entries.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles
{
    public partial class ColorsDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        /// <summary>
        /// Each this[...] lookup needs its key added above it.
        /// </summary>
        private void InitializeComponent()
        {
            Add("Primary", new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f));
            Add("Secondary", new Color(0.9372549f, 0.9372549f, 0.9372549f, 1f));
            Add("Tertiary", new Color(0.49803922f, 0.49803922f, 0.49803922f, 1f));
            Add("Ripple", new Color(0f, 0f, 0f, 0.2509804f));

            Add("White", Colors.White);
            Add("Black", Colors.Black);
            Add("Gray025", new Color(0.972549f, 0.972549f, 0.972549f, 1f));
            Add("Gray050", new Color(0.94509804f, 0.94509804f, 0.94509804f, 1f));
            Add("Gray100", new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f));
            Add("Gray200", new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f));
            Add("Gray300", new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f));
            Add("Gray400", new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f));
            Add("Gray500", new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f));
            Add("Gray600", new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f));
            Add("Gray750", new Color(0.1882353f, 0.1882353f, 0.1882353f, 1f));
            Add("Gray900", new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f));
            Add("Gray950", new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f));
            Add("PrimaryBrush", new SolidColorBrush((Color)this["Primary"]));
            Add("SecondaryBrush", new SolidColorBrush((Color)this["Secondary"]));
            Add("TertiaryBrush", new SolidColorBrush((Color)this["Tertiary"]));
            Add("WhiteBrush", new SolidColorBrush((Color)this["White"]));
            Add("BlackBrush", new SolidColorBrush((Color)this["Black"]));
            Add("Gray100Brush", new SolidColorBrush((Color)this["Gray100"]));
            Add("Gray200Brush", new SolidColorBrush((Color)this["Gray200"]));
            Add("Gray300Brush", new SolidColorBrush((Color)this["Gray300"]));
            Add("Gray400Brush", new SolidColorBrush((Color)this["Gray400"]));
            Add("Gray500Brush", new SolidColorBrush((Color)this["Gray500"]));
            Add("Gray600Brush", new SolidColorBrush((Color)this["Gray600"]));
            Add("Gray900Brush", new SolidColorBrush((Color)this["Gray900"]));
            Add("Gray950Brush", new SolidColorBrush((Color)this["Gray950"]));

            Add("Green50", new Color(0.9098039f, 0.9607843f, 0.9137255f, 1f));
            Add("Green100", new Color(0.78431374f, 0.9019608f, 0.7882353f, 1f));
            Add("Green200", new Color(0.64705884f, 0.8392157f, 0.654902f, 1f));
            Add("Green300", new Color(0.5058824f, 0.78039217f, 0.5176471f, 1f));
            Add("Green400", new Color(0.4f, 0.73333335f, 0.41568628f, 1f));
            Add("Green500", new Color(0.29803923f, 0.6862745f, 0.3137255f, 1f));
            Add("Green600", new Color(0.2627451f, 0.627451f, 0.2784314f, 1f));
            Add("Green700", new Color(0.21960784f, 0.5568628f, 0.23529412f, 1f));
            Add("Green800", new Color(0.18039216f, 0.49019608f, 0.19607843f, 1f));
            Add("Green900", new Color(0.105882354f, 0.36862746f, 0.1254902f, 1f));
            Add("GreenAccent100", new Color(0.7254902f, 0.9647059f, 0.7921569f, 1f));
            Add("GreenAccent200", new Color(0.4117647f, 0.9411765f, 0.68235296f, 1f));
            Add("GreenAccent400", new Color(0f, 0.9019608f, 0.4627451f, 1f));
            Add("GreenAccent700", new Color(0f, 0.78431374f, 0.3254902f, 1f));
            Add("Lime", new Color(0f, 1f, 0f, 1f));

            Add("Yellow100Accent", new Color(0.96862745f, 0.70980394f, 0.28235295f, 1f));
            Add("Yellow200Accent", new Color(1f, 0.8352941f, 0.5647059f, 1f));
            Add("Yellow300Accent", new Color(1f, 0.8980392f, 0.7254902f, 1f));
            Add("Cyan100Accent", new Color(0.15686275f, 0.7607843f, 0.81960785f, 1f));
            Add("Cyan200Accent", new Color(0.48235294f, 0.8666667f, 0.9372549f, 1f));
            Add("Cyan300Accent", new Color(0.7647059f, 0.9490196f, 0.95686275f, 1f));
            Add("Blue100Accent", new Color(0.24313726f, 0.5568628f, 0.92941177f, 1f));
            Add("Blue200Accent", new Color(0.44705883f, 0.6745098f, 0.94509804f, 1f));
            Add("Blue300Accent", new Color(0.654902f, 0.79607844f, 0.9647059f, 1f));
            Add("Blue600Accent", new Color(0.24313726f, 0.4f, 0.6f, 1f));

            Add("OpacityLight", new Color(0f, 0f, 0f, 0.53333336f));
            Add("OpacityDark", new Color(0f, 0f, 0f, 0.6f));

            Add("BackgroundSoft", new Color(0.92156863f, 0.92156863f, 0.92156863f, 1f));
            Add("BackgroundDark", new Color(0.11764706f, 0.11764706f, 0.18039216f, 1f));

            Add("IndigoPrimary", new Color(0.2627451f, 0.21960784f, 0.7921569f, 1f));
            Add("Indigo500", new Color(0.30980393f, 0.27450982f, 0.8980392f, 1f));
            Add("IndigoLight", new Color(0.8784314f, 0.90588236f, 1f, 1f));
            Add("IndigoDark", new Color(0.14509805f, 0.09411765f, 0.3137255f, 1f));

            Add("Blue600", new Color(0.14509805f, 0.3882353f, 0.92156863f, 1f));
            Add("BlueTeal", new Color(0.20784314f, 0.36862746f, 0.47843137f, 1f));

            Add("Purple700", new Color(0.49411765f, 0.13333334f, 0.80784315f, 1f));

            Add("Gray700", new Color(0.2f, 0.2f, 0.2f, 1f));

            Add("SurfaceDark", new Color(0.101960786f, 0.101960786f, 0.18039216f, 1f));
            Add("SurfaceLight", new Color(0.98039216f, 0.98039216f, 0.98039216f, 1f));
            Add("NeutralLightStroke", new Color(0.8f, 0.8f, 0.8f, 1f));
            Add("NeutralDarkStroke", new Color(0.6666667f, 0.6666667f, 0.6666667f, 1f));
            Add("NeutralDarkerStroke", new Color(0.26666668f, 0.26666668f, 0.26666668f, 1f));

            Add("BlueAccentLight", new Color(0.5019608f, 0.6901961f, 1f, 1f));
            Add("BlueAccentDark", new Color(0.2f, 0.4f, 0.8f, 1f));

            Add("SuccessGreen", new Color(0.15294118f, 0.68235296f, 0.3764706f, 1f));

            Add("TextSecondaryColor", new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f));

            Add("NightBlue950", new Color(0.050980393f, 0.050980393f, 0.16862746f, 1f));
            Add("NightPurple950", new Color(0.101960786f, 0.039215688f, 0.23529412f, 1f));
            Add("NightViolet900", new Color(0.1764706f, 0.043137256f, 0.33333334f, 1f));

            Add("Violet400", new Color(0.60784316f, 0.34901962f, 0.8156863f, 1f));
            Add("Violet500", new Color(0.65882355f, 0.33333334f, 0.96862745f, 1f));
            Add("Violet600", new Color(0.48235294f, 0.18431373f, 0.8784314f, 1f));
            Add("Violet400Brush", new SolidColorBrush((Color)this["Violet400"]));
            Add("Violet600Brush", new SolidColorBrush((Color)this["Violet600"]));

            Add("DeepViolet950", new Color(0.11764706f, 0.0627451f, 0.2509804f, 1f));
            Add("DeepViolet850", new Color(0.16470589f, 0.101960786f, 0.33333334f, 1f));
            Add("DeepViolet700", new Color(0.2901961f, 0.20784314f, 0.45882353f, 1f));
            Add("DeepViolet600", new Color(0.3529412f, 0.27058825f, 0.52156866f, 1f));
            Add("DeepViolet700Brush", new SolidColorBrush((Color)this["DeepViolet700"]));
            Add("DeepViolet600Brush", new SolidColorBrush((Color)this["DeepViolet600"]));

            Add("LightViolet950", new Color(0.14509805f, 0.078431375f, 0.3764706f, 1f));
            Add("LightViolet850", new Color(0.20392157f, 0.10980392f, 0.5019608f, 1f));
            Add("LightViolet700", new Color(0.34509805f, 0.28235295f, 0.65882355f, 1f));
            Add("LightViolet600", new Color(0.40784314f, 0.34509805f, 0.72156864f, 1f));
            Add("LightViolet700Brush", new SolidColorBrush((Color)this["LightViolet700"]));
            Add("LightViolet600Brush", new SolidColorBrush((Color)this["LightViolet600"]));

            Add("PurpleGray200", new Color(0.7529412f, 0.72156864f, 0.8627451f, 1f));
            Add("PurpleGray300", new Color(0.6901961f, 0.65882355f, 0.8f, 1f));
            Add("PurpleGray500", new Color(0.53333336f, 0.47058824f, 0.6666667f, 1f));
            Add("PurpleGray600", new Color(0.47843137f, 0.43529412f, 0.627451f, 1f));
            Add("PurpleGray700", new Color(0.3529412f, 0.30980393f, 0.47058824f, 1f));

            Add("BlueIndigo500", new Color(0.35686275f, 0.41960785f, 0.9607843f, 1f));

            Add("DeepBlue950", new Color(0.050980393f, 0.11764706f, 0.21176471f, 1f));
            Add("DeepBlue850", new Color(0.09019608f, 0.17254902f, 0.26666668f, 1f));
            Add("DeepBlue700", new Color(0.13333334f, 0.25882354f, 0.36078432f, 1f));
            Add("DeepBlue600", new Color(0.1764706f, 0.33333334f, 0.4509804f, 1f));
            Add("DeepBlue700Brush", new SolidColorBrush((Color)this["DeepBlue700"]));
            Add("DeepBlue600Brush", new SolidColorBrush((Color)this["DeepBlue600"]));

            Add("BlueGray200", new Color(0.7019608f, 0.83137256f, 0.9411765f, 1f));
            Add("BlueGray300", new Color(0.5647059f, 0.7411765f, 0.8627451f, 1f));
            Add("BlueGray500", new Color(0.3882353f, 0.5647059f, 0.70980394f, 1f));
            Add("BlueGray600", new Color(0.2901961f, 0.44705883f, 0.59607846f, 1f));
            Add("BlueGray700", new Color(0.19607843f, 0.32156864f, 0.45882353f, 1f));

            Add("DarkGradient", new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1),
                GradientStops =
                {
                    new GradientStop(new Color(0.043137256f, 0.043137256f, 0.19215687f, 1f), 0f),
                    new GradientStop(new Color(0.081960785f, 0.043137256f, 0.3019608f, 1f), 0.46f),
                    new GradientStop(new Color(0f, 0.18431373f, 0.40784314f, 1f), 1f)
                }
            });
            Add("LightGradient", new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1),
                GradientStops =
                {
                    new GradientStop(new Color(0.101960786f, 0.07058824f, 0.22745098f, 1f), 0f),
                    new GradientStop(new Color(0.22745098f, 0.14901961f, 0.46666667f, 1f), 0.4f),
                    new GradientStop(new Color(0.2901961f, 0.38431373f, 0.81960785f, 1f), 1f)
                }
            });

            Add("GlassLight", new Color(1f, 1f, 1f, 0.1254902f));
            Add("GlassLightBrush", new SolidColorBrush((Color)this["GlassLight"]));
            Add("GlassDefault", new Color(1f, 1f, 1f, 0.13333334f));
            Add("GlassDefaultBrush", new SolidColorBrush((Color)this["GlassDefault"]));
            Add("GlassStroke", new Color(1f, 1f, 1f, 0.1882353f));
            Add("GlassStrokeBrush", new SolidColorBrush((Color)this["GlassStroke"]));
            Add("MutedWhite", new Color(1f, 1f, 1f, 0.6666667f));

            Add("CardShadowBrush", new SolidColorBrush(new Color(0f, 0f, 0f, 0.2f)));
            Add("CardBlueShadowBrush", new SolidColorBrush(new Color(0.050980393f, 0.11764706f, 0.21176471f, 0.078431375f)));

            Add("DangerRed", new Color(0.8862745f, 0.29411766f, 0.2901961f, 1f));
            Add("DangerRedBrush", new SolidColorBrush((Color)this["DangerRed"]));
            Add("DangerSurface", new Color(1f, 0.9607843f, 0.9607843f, 1f));
            Add("ErrorSurface", new Color(0.99215686f, 0.9254902f, 0.91764706f, 1f));

            Add("GreenSurface", new Color(0.9411765f, 0.99215686f, 0.95686275f, 1f));
            Add("ConnectedGreen", new Color(0.5647059f, 0.93333334f, 0.5647059f, 1f));

            Add("SeparatorGray", new Color(0.5019608f, 0.5019608f, 0.5019608f, 1f));
            Add("SubtleTextDark", new Color(0.827451f, 0.827451f, 0.827451f, 1f));

            Add("TimerTextColor", new Color(0.08235294f, 0.24313726f, 0.36078432f, 1f));
            Add("TimerLabelColor", new Color(0.18039216f, 0.4862745f, 0.6862745f, 1f));
            Add("SeparatorSubtle", new Color(0f, 0f, 0f, 0.078431375f));

            // The colours Colors.xaml adds to this conversion, which the app's pages use.
            Add("Shadow", Color.FromArgb("#40000000"));
            Add("BackgroundLight", Color.FromArgb("#F8F8F8"));
            Add("PrimaryDark", Color.FromArgb("#303030"));
            Add("Indigo", Color.FromArgb("#4F46E5"));
            Add("Blue", Color.FromArgb("#2563EB"));
            Add("Purple", Color.FromArgb("#7E22CE"));
            Add("ConfirmButtonText", Color.FromArgb("#FFFFFF"));
            // The surface and text colours the product import page names: the card strokes and texts of the other styles.
            Add("SurfaceBorderLight", this["Gray200"]);
            Add("SurfaceBorderDark", this["Gray700"]);
            Add("TextPrimaryLight", this["Gray900"]);
            Add("TabIconActiveLight", this["Primary"]);
            // The kiosk's set overlay: its title colour and text on its buttons.
            Add("BrimeraBlue", this["Blue"]);
            Add("WhiteText", this["White"]);
            // The choice overlay's selected choice.
            Add("Success", this["SuccessGreen"]);
        }
    }
}
