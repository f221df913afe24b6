/*
 * Builds the color and brush values of a MAUI resource dictionary, one value per parameterless
 * method of the nested ColorFactory class, each returned as object. Every method constructs a new
 * instance on each call and records the XAML line and column of its declaration through
 * VisualDiagnostics.RegisterSourceInfo, so diagnostics tooling can map the runtime object back to
 * the markup. Plain colors are built in a single constructor call from red, green, blue and alpha
 * components in the 0 to 1 range. The two brush methods create an empty SolidColorBrush, attach a
 * name scope to it and only then set its color through the bindable ColorProperty. The methods
 * share no state with one another; the second nested class only declares three public fields.
 */
using Microsoft.Maui.Controls.Xaml;
using global::System;
namespace SelvoLio.Resources.Styles {
	public partial class ColorsDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
		private sealed partial class ColorFactory {
			/// <summary>
			/// Opaque gray: red, green and blue are equal at 0.2 each, which is 51 on a 0 to 255
			/// scale, and alpha 1 means fully opaque.
			/// </summary>
			internal object jnq() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.2f, 0.2f, 0.2f, 1f);
				// The last two arguments are the line and column of the declaration inside the
				// XAML file named by the relative URI; each method passes its own pair, so editing
				// the markup shifts these numbers.
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 89, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				// A new Color is created on every call, so two calls return two distinct objects
				// with equal components; callers should compare by value, not by reference.
				return target;
			}
			/// <summary>
			/// Red and green are 0.101960786 (26 of 255) and blue is 0.18039216 (46 of 255), so
			/// blue is the strongest channel in this dark, fully opaque tone.
			/// </summary>
			internal object jnr() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.101960786f, 0.101960786f, 0.18039216f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 91, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// All three channels are 0.98039216, which is 250 of 255, giving a gray just short of
			/// white; alpha 1 keeps it opaque.
			/// </summary>
			internal object jns() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.98039216f, 0.98039216f, 0.98039216f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 92, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Equal channels of 0.8, that is 204 of 255, so this is a light gray, opaque.
			/// </summary>
			internal object jnt() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.8f, 0.8f, 0.8f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 93, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Equal channels of 0.6666667, that is 170 of 255, so this gray sits between the 204
			/// and 68 grays built by jnt and jnv.
			/// </summary>
			internal object jnu() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.6666667f, 0.6666667f, 0.6666667f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 94, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Equal channels of 0.26666668, that is 68 of 255; slightly lighter than the 51 gray
			/// of jnq.
			/// </summary>
			internal object jnv() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.26666668f, 0.26666668f, 0.26666668f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 95, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Blue is at its maximum of 1 while red is 0.5019608 (128 of 255) and green 0.6901961
			/// (176 of 255), so blue dominates.
			/// </summary>
			internal object jnw() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.5019608f, 0.6901961f, 1f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 98, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Components 0.2, 0.4 and 0.8 map to 51, 102 and 204 of 255; each channel doubles the
			/// one before it.
			/// </summary>
			internal object jnx() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.2f, 0.4f, 0.8f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 99, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Green is the strongest channel: red 0.15294118 (39), green 0.68235296 (174), blue
			/// 0.3764706 (96), each out of 255.
			/// </summary>
			internal object jny() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.15294118f, 0.68235296f, 0.3764706f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 102, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Equal channels of 0.43137255, that is 110 of 255, a mid gray, opaque.
			/// </summary>
			internal object jnz() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 105, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red and green 0.050980393 (13 of 255), blue 0.16862746 (43 of 255); one of the
			/// darkest opaque values in this set.
			/// </summary>
			internal object joa() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.050980393f, 0.050980393f, 0.16862746f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 109, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 26, green 10 and blue 60 of 255, so blue leads and green is the weakest channel.
			/// </summary>
			internal object job() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.101960786f, 0.039215688f, 0.23529412f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 110, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 45, green 11 and blue 85 of 255; the same channel order as job but brighter on
			/// red and blue.
			/// </summary>
			internal object joc() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.1764706f, 0.043137256f, 0.33333334f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 111, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 155, green 89 and blue 208 of 255; blue leads with red second.
			/// </summary>
			internal object jod() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.60784316f, 0.34901962f, 0.8156863f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 114, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 168, green 85 and blue 247 of 255; blue is close to its maximum.
			/// </summary>
			internal object joe() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.65882355f, 0.33333334f, 0.96862745f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 115, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 123, green 47 and blue 224 of 255; opaque like every plain color above this
			/// point.
			/// </summary>
			internal object jof() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.48235294f, 0.18431373f, 0.8784314f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 116, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 30, green 16 and blue 64 of 255; first of four values whose recorded XAML lines
			/// run consecutively from 121 to 124.
			/// </summary>
			internal object jog() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.11764706f, 0.0627451f, 0.2509804f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 121, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 42, green 26 and blue 85 of 255; every channel is higher than in jog.
			/// </summary>
			internal object joh() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.16470589f, 0.101960786f, 0.33333334f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 122, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 74, green 53 and blue 117 of 255; again every channel rises over the previous
			/// method.
			/// </summary>
			internal object joi() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.2901961f, 0.20784314f, 0.45882353f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 123, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 90, green 69 and blue 133 of 255; the brightest of the four consecutive values
			/// starting at jog.
			/// </summary>
			internal object joj() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.3529412f, 0.27058825f, 0.52156866f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 124, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 37, green 20 and blue 96 of 255; starts a run of four through jon in which every
			/// channel increases step by step.
			/// </summary>
			internal object jok() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.14509805f, 0.078431375f, 0.3764706f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 129, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 52, green 28 and blue 128 of 255; blue here equals 0.5019608, the same component
			/// used for the mid gray in jpq.
			/// </summary>
			internal object jol() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.20392157f, 0.10980392f, 0.5019608f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 130, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 88, green 72 and blue 168 of 255; continues the rising run begun at jok.
			/// </summary>
			internal object jom() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.34509805f, 0.28235295f, 0.65882355f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 131, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 104, green 88 and blue 184 of 255; the last and brightest of the run from jok.
			/// </summary>
			internal object jon() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.40784314f, 0.34509805f, 0.72156864f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 132, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 192, green 184 and blue 220 of 255; starts a run of five through jos in which
			/// every channel decreases step by step.
			/// </summary>
			internal object joo() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.7529412f, 0.72156864f, 0.8627451f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 137, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 176, green 168 and blue 204 of 255; each channel is 16 lower than in joo.
			/// </summary>
			internal object jop() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.6901961f, 0.65882355f, 0.8f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 138, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 136, green 120 and blue 170 of 255; continues the falling run.
			/// </summary>
			internal object joq() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.53333336f, 0.47058824f, 0.6666667f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 139, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 122, green 111 and blue 160 of 255; still lower on every channel than joq.
			/// </summary>
			internal object jor() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.47843137f, 0.43529412f, 0.627451f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 140, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 90, green 79 and blue 120 of 255; the darkest of the run that began at joo.
			/// </summary>
			internal object jos() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.3529412f, 0.30980393f, 0.47058824f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 141, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 91, green 107 and blue 245 of 255; blue is nearly at its maximum.
			/// </summary>
			internal object jot() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.35686275f, 0.41960785f, 0.9607843f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 144, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 13, green 30 and blue 54 of 255; the same three components reappear in the brush
			/// built by jpk, there with a low alpha.
			/// </summary>
			internal object jou() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.050980393f, 0.11764706f, 0.21176471f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 147, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 23, green 44 and blue 68 of 255; with jou, jow and jox it forms a run in which
			/// every channel rises.
			/// </summary>
			internal object jov() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.09019608f, 0.17254902f, 0.26666668f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 148, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 34, green 66 and blue 92 of 255; brighter on each channel than jov.
			/// </summary>
			internal object jow() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.13333334f, 0.25882354f, 0.36078432f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 149, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 45, green 85 and blue 115 of 255; the last of the rising run that starts at jou.
			/// </summary>
			internal object jox() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.1764706f, 0.33333334f, 0.4509804f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 150, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 179, green 212 and blue 240 of 255; starts a run of five through jpc in which
			/// every channel falls.
			/// </summary>
			internal object joy() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.7019608f, 0.83137256f, 0.9411765f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 155, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 144, green 189 and blue 220 of 255; lower on each channel than joy.
			/// </summary>
			internal object joz() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.5647059f, 0.7411765f, 0.8627451f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 156, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 99, green 144 and blue 181 of 255; continues the falling run.
			/// </summary>
			internal object jpa() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.3882353f, 0.5647059f, 0.70980394f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 157, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 74, green 114 and blue 152 of 255; still lower on every channel.
			/// </summary>
			internal object jpb() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.2901961f, 0.44705883f, 0.59607846f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 158, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 50, green 82 and blue 117 of 255; the darkest of the run from joy.
			/// </summary>
			internal object jpc() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.19607843f, 0.32156864f, 0.45882353f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 159, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// White with alpha 0.1254902, that is 32 of 255 or about 12.5 percent opacity; jpf,
			/// jpg, jph and jpi share white and differ only in alpha.
			/// </summary>
			internal object jpf() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(1f, 1f, 1f, 0.1254902f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 184, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// White at alpha 34 of 255, just above the 32 used by jpf.
			/// </summary>
			internal object jpg() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(1f, 1f, 1f, 0.13333334f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 186, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// White at alpha 48 of 255, about 19 percent opacity.
			/// </summary>
			internal object jph() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(1f, 1f, 1f, 0.1882353f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 188, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// White at alpha 170 of 255, about two thirds opacity, far more solid than the other
			/// three translucent whites.
			/// </summary>
			internal object jpi() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(1f, 1f, 1f, 0.6666667f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 190, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Unlike the plain colors, this method returns a SolidColorBrush, so it fits
			/// properties typed as Brush rather than Color.
			/// </summary>
			internal object jpj() {
				global::Microsoft.Maui.Controls.SolidColorBrush target = new global::Microsoft.Maui.Controls.SolidColorBrush();
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 194, 6);
				global::Microsoft.Maui.Controls.Internals.INameScope iNameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
				// The new name scope is attached to the brush itself through the
				// NameScope.SetNameScope attached property, before any value is assigned.
				global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(target, iNameScope);
				// The color is assigned after construction through the bindable ColorProperty with
				// SetValue: black at alpha 0.2, which is 51 of 255.
				target.SetValue(global::Microsoft.Maui.Controls.SolidColorBrush.ColorProperty, new global::Microsoft.Maui.Graphics.Color(0f, 0f, 0f, 0.2f));
				return target;
			}
			/// <summary>
			/// Builds a second SolidColorBrush in the same order of steps as jpj: register the
			/// source position, attach a name scope, then set the color.
			/// </summary>
			internal object jpk() {
				global::Microsoft.Maui.Controls.SolidColorBrush target = new global::Microsoft.Maui.Controls.SolidColorBrush();
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 195, 6);
				global::Microsoft.Maui.Controls.Internals.INameScope iNameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
				global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(target, iNameScope);
				// Same red, green and blue as jou (13, 30 and 54 of 255) but with alpha
				// 0.078431375, that is 20 of 255, so the brush is mostly see-through.
				target.SetValue(global::Microsoft.Maui.Controls.SolidColorBrush.ColorProperty, new global::Microsoft.Maui.Graphics.Color(0.050980393f, 0.11764706f, 0.21176471f, 0.078431375f));
				return target;
			}
			/// <summary>
			/// Red is the strongest channel: red 226, green 75 and blue 74 of 255, opaque.
			/// </summary>
			internal object jpl() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.8862745f, 0.29411766f, 0.2901961f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 198, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red at its maximum with green and blue at 245 of 255, a very light tint.
			/// </summary>
			internal object jpm() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(1f, 0.9607843f, 0.9607843f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 200, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 253, green 236 and blue 234 of 255; close to jpm but slightly darker on green
			/// and blue.
			/// </summary>
			internal object jpn() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.99215686f, 0.9254902f, 0.91764706f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 201, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 240, green 253 and blue 244 of 255; green is the strongest channel in this very
			/// light tint.
			/// </summary>
			internal object jpo() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.9411765f, 0.99215686f, 0.95686275f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 204, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red and blue 144, green 238 of 255, so green clearly dominates.
			/// </summary>
			internal object jpp() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.5647059f, 0.93333334f, 0.5647059f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 205, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Equal channels of 0.5019608, that is 128 of 255, the midpoint gray.
			/// </summary>
			internal object jpq() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.5019608f, 0.5019608f, 0.5019608f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 208, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Equal channels of 0.827451, that is 211 of 255, a light gray.
			/// </summary>
			internal object jpr() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.827451f, 0.827451f, 0.827451f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 209, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 21, green 62 and blue 92 of 255; a dark tone with blue leading.
			/// </summary>
			internal object jps() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.08235294f, 0.24313726f, 0.36078432f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 212, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Red 46, green 124 and blue 175 of 255; brighter than jps on every channel.
			/// </summary>
			internal object jpt() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0.18039216f, 0.4862745f, 0.6862745f, 1f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 213, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
			/// <summary>
			/// Black at alpha 20 of 255, the same alpha as jpk's brush, but returned as a plain
			/// Color instead of a brush.
			/// </summary>
			internal object jpu() {
				global::Microsoft.Maui.Graphics.Color target = new global::Microsoft.Maui.Graphics.Color(0f, 0f, 0f, 0.078431375f);
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(target, new global::System.Uri("Resources\\Styles\\Colors.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 214, 6);
				new global::Microsoft.Maui.Controls.Internals.NameScope();
				return target;
			}
		}
		private sealed partial class BrushFactory {
			/// <summary>
			/// Public field typed as the dictionary class itself; it has no initializer, so it
			/// holds null until some code assigns it.
			/// </summary>
			public SelvoLio.Resources.Styles.ColorsDictionary dictionary;
			/// <summary>
			/// Of the same type as dictionary but a separate field, so assigning one leaves the
			/// other unchanged; also null by default.
			/// </summary>
			public SelvoLio.Resources.Styles.ColorsDictionary __root;
			/// <summary>
			/// Typed as the INameScope interface, so it can hold any implementation, including the
			/// NameScope objects created above; null until assigned.
			/// </summary>
			public global::Microsoft.Maui.Controls.Internals.INameScope iNameScope;
		}
	}
}
