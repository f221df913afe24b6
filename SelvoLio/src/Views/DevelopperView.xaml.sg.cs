/*
 * Builds three styles: a Grid style that sets margin, padding and both spacings to zero, and two
 * Label styles, one for body text and one for titles. Each Create method makes a Style, adds
 * Setters to it, tags the new objects with source positions for visual diagnostics, and returns a
 * new instance on every call. The label styles read two colours from __root.Resources and wrap
 * them in an AppThemeBinding, so the text colour follows the light or dark theme. The title style
 * also chooses its font size per device idiom from double1 and double2. The bos fields must
 * therefore be assigned before either label method runs.
 */
namespace SelvoLio.Views;

public  partial class DevelopperView: global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class bor
    {
        /// <summary>
        /// Returns a Style for Grid with four zero-valued setters. Nothing is cached, so two calls
        /// give two separate Style objects that share no Setter instances.
        /// </summary>
        internal global::Microsoft.Maui.Controls.Style CreateGridStyle() {
                    var ___Style = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Grid));
                    // Attaches a relative URI and a position to the Style through
                    // VisualDiagnostics; tools use this to map the object back to its markup, and
                    // it has no effect on layout.
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Style, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 107, 2);
                    var ___NameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_1 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_2 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_3 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_4 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    // __Set holds the first setter and __val is reused for the rest; reassigning
                    // __val is harmless because Setters.Add has already stored the previous
                    // reference.
                    global::Microsoft.Maui.Controls.Setter __Set, __val;
                    // Thickness(0.0) is a uniform thickness, so left, top, right and bottom
                    // margins are all zero.
                    __Set = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness (0.0)};
                    // Source info is registered only when the object has none yet, so an instance
                    // that already carries a position keeps the one it got first.
                    if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Set) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Set, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 108, 10);
                }
                ___Style.Setters.Add(__Set);
                // PaddingProperty is declared on Layout, and Grid derives from Layout, so a Style
                // targeting Grid can set it.
                __val = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new global::Microsoft.Maui.Thickness (0.0)};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__val) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__val, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 109, 10);
                }
                ___Style.Setters.Add(__val);
                // The literal is written as 0.0 so the boxed value is a double, which matches the
                // double type of the spacing property.
                __val = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty, Value = 0.0};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__val) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__val, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 110, 10);
                }
                ___Style.Setters.Add(__val);
                __val = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Grid.RowSpacingProperty, Value = 0.0};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__val) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__val, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 111, 10);
                }
                ___Style.Setters.Add(__val);
                // The order of the four setters makes no difference, because no property is set
                // twice.
                return ___Style;
                }
    }
    private sealed partial class bos
    {
        /// <summary>
        /// The page whose Resources dictionary supplies the colour resources read by both label
        /// styles; if it is null when a label method runs, the Resources access throws.
        /// </summary>
        public global::SelvoLio.Views.DevelopperView __root;

        /// <summary>
        /// Font size that the title style uses for its Default and Tablet cases.
        /// </summary>
        public double double1;

        /// <summary>
        /// Font size that the title style uses only for the Phone case.
        /// </summary>
        public double double2;

        /// <summary>
        /// Root object passed both to XamlServiceProvider and as the root of the value target
        /// provider when the title font size is resolved.
        /// </summary>
        public global::SelvoLio.Views.DevelopperView rootObject;

        /// <summary>
        /// Third entry in the parent chain handed to the value target provider, after the setter
        /// and the style.
        /// </summary>
        public global::Microsoft.Maui.Controls.ResourceDictionary resourceDictionary;

        /// <summary>
        /// Name scope searched after the title style's own scope during value resolution.
        /// </summary>
        public global::Microsoft.Maui.Controls.Internals.INameScope iNameScope;

        public double double0;
        /// <summary>
        /// Returns a Label style for body text: a fixed font family, centred horizontal placement
        /// and text, text aligned to the top, and a theme-dependent text colour. The return type is
        /// object, but the value is always a Style.
        /// </summary>
        internal object CreateBodyLabelStyle() {
                    // The markup objects are created and tagged with positions first, and their
                    // properties are filled in further down.
                    var ___StaticResourceExtension = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 54, 39);
                    var ___Setter = new global::Microsoft.Maui.Controls.Setter();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Setter, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 54, 10);
                    var ___StaticResourceExtension_1 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension_1, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 58, 38);
                    var ___StaticResourceExtension_2 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension_2, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 58, 38);
                    var ___AppThemeBindingExtension = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___AppThemeBindingExtension, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 58, 38);
                    var ___Setter_1 = new global::Microsoft.Maui.Controls.Setter();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Setter_1, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 58, 10);
                    var ___Style = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Label));
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Style, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 53, 2);
                    var ___NameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_1 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_2 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_3 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_4 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_5 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    // ___Setter receives the property and value, but the setter added to the Style
                    // is ___Setter_2, a new Setter built from the same pair.
                    ___Setter.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
                    ___StaticResourceExtension.Key = "DefaultFontFamily";
                    string __getter_result_str;
                    // The font family is taken from this string literal; the key on the extension
                    // is only recorded, so the resource stored under that key is not read here.
                    __getter_result_str = "OpenSansRegular";
                    // String literals are interned, so every call passes the same string instance;
                    // after the first registration the check finds existing info and skips.
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__getter_result_str) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__getter_result_str, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 54, 39);
                }
                ___Setter.Value = __getter_result_str;
                var ___Setter_2 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = __getter_result_str};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_2) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_2, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 54, 10);
                }
                ___Style.Setters.Add(___Setter_2);
                // HorizontalOptions centres the Label inside its parent's layout slot, while the
                // next setter centres the text inside the Label's own bounds; the two settings are
                // independent.
                var ___Setter_3 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, Value = global::Microsoft.Maui.Controls.LayoutOptions.Center};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_3) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_3, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 55, 10);
                }
                ___Style.Setters.Add(___Setter_3);
                var ___Setter_4 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, Value = global::Microsoft.Maui.TextAlignment.Center};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_4) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_4, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 56, 10);
                }
                ___Style.Setters.Add(___Setter_4);
                // Start aligns the text to the top of the Label, unlike the title style, which
                // centres it vertically.
                var ___Setter_5 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty, Value = global::Microsoft.Maui.TextAlignment.Start};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_5) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_5, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 57, 10);
                }
                ___Style.Setters.Add(___Setter_5);
                ___Setter_1.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
                ___StaticResourceExtension_1.Key = "Gray900";
                global::Microsoft.Maui.Graphics.Color __getter_result_obj;
                // The indexer returns an object that is cast to Color; a value of another type
                // stored under this key makes the cast throw InvalidCastException.
                __getter_result_obj = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"];
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__getter_result_obj) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__getter_result_obj, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 58, 38);
                }
                // The extension is filled with both colours, but the value stored in the setter is
                // the AppThemeBinding built below.
                ___AppThemeBindingExtension.Light = __getter_result_obj;
                ___StaticResourceExtension_2.Key = "White";
                var __value_obj = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"];
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__value_obj) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__value_obj, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 58, 38);
                }
                ___AppThemeBindingExtension.Dark = __value_obj;
                // AppThemeBinding picks Light or Dark from the current app theme and updates when
                // the theme changes; for example, under the dark theme the text colour is the
                // White resource and under the light theme it is Gray900.
                var __getter_result_obj_2 = new global::Microsoft.Maui.Controls.AppThemeBinding (){Light = __getter_result_obj, Dark = __value_obj};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__getter_result_obj_2) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__getter_result_obj_2, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 58, 38);
                }
                ___Setter_1.Value = __getter_result_obj_2;
                // This is the setter that goes into the Style; ___Setter_1 above holds the same
                // property and value but is not added.
                var ___Setter_6 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = __getter_result_obj_2};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_6) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_6, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 58, 10);
                }
                ___Style.Setters.Add(___Setter_6);
                // Setters are added in markup order; no property repeats, so the order does not
                // change the result.
                return ___Style;
                }
        /// <summary>
        /// Returns a Label style for titles: a fixed font family, theme-dependent colour, bold text
        /// centred on both axes, and a font size chosen per device idiom. Only the font size goes
        /// through a markup extension at run time, so only that step needs rootObject,
        /// resourceDictionary and iNameScope.
        /// </summary>
        internal object CreateTitleLabelStyle() {
                    var ___StaticResourceExtension = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 61, 39);
                    var ___Setter = new global::Microsoft.Maui.Controls.Setter();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Setter, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 61, 10);
                    var ___StaticResourceExtension_1 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension_1, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 62, 38);
                    var ___StaticResourceExtension_2 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension_2, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 62, 38);
                    var ___AppThemeBindingExtension = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___AppThemeBindingExtension, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 62, 38);
                    var ___Setter_1 = new global::Microsoft.Maui.Controls.Setter();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Setter_1, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 62, 10);
                    var ___StaticResourceExtension_3 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension_3, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 68, 26);
                    var ___StaticResourceExtension_4 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension_4, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 68, 67);
                    var ___StaticResourceExtension_5 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___StaticResourceExtension_5, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 68, 107);
                    var ___OnIdiomExtension = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___OnIdiomExtension, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 68, 18);
                    var ___Setter_2 = new global::Microsoft.Maui.Controls.Setter();
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Setter_2, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 66, 10);
                    var ___Style = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Label));
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Style, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 60, 2);
                    var ___NameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_1 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_2 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_3 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_4 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    var ___NameScope_5 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    // A scope of its own for this style, placed first in the scope list given to
                    // the value target provider.
                    global::Microsoft.Maui.Controls.Internals.INameScope styleNameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                    ___Setter.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
                    ___StaticResourceExtension.Key = "TitleFontFamily";
                    string __getter_result_str;
                    // As in the body style, the font name is fixed here, and the key on the
                    // extension is not used to fetch it.
                    __getter_result_str = "NunitoRegular";
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__getter_result_str) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__getter_result_str, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 61, 39);
                }
                ___Setter.Value = __getter_result_str;
                var ___Setter_3 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = __getter_result_str};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_3) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_3, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 61, 10);
                }
                ___Style.Setters.Add(___Setter_3);
                ___Setter_1.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
                ___StaticResourceExtension_1.Key = "Gray900";
                global::Microsoft.Maui.Graphics.Color __getter_result_obj;
                // The colour is read from __root.Resources exactly as in the body style, so both
                // label styles give the same light and dark text colours.
                __getter_result_obj = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"];
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__getter_result_obj) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__getter_result_obj, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 62, 38);
                }
                ___AppThemeBindingExtension.Light = __getter_result_obj;
                ___StaticResourceExtension_2.Key = "White";
                var __value_obj = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"];
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__value_obj) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__value_obj, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 62, 38);
                }
                ___AppThemeBindingExtension.Dark = __value_obj;
                var __getter_result_obj_2 = new global::Microsoft.Maui.Controls.AppThemeBinding (){Light = __getter_result_obj, Dark = __value_obj};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__getter_result_obj_2) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__getter_result_obj_2, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 62, 38);
                }
                ___Setter_1.Value = __getter_result_obj_2;
                var ___Setter_4 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = __getter_result_obj_2};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_4) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_4, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 62, 10);
                }
                ___Style.Setters.Add(___Setter_4);
                // Bold applies only to titles; the body style sets no font attributes.
                var ___Setter_5 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty, Value = global::Microsoft.Maui.Controls.FontAttributes.Bold};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_5) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_5, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 63, 10);
                }
                ___Style.Setters.Add(___Setter_5);
                var ___Setter_6 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, Value = global::Microsoft.Maui.TextAlignment.Center};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_6) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_6, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 64, 10);
                }
                ___Style.Setters.Add(___Setter_6);
                // Centre on the vertical axis, where the body style uses Start.
                var ___Setter_7 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty, Value = global::Microsoft.Maui.TextAlignment.Center};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_7) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_7, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 65, 10);
                }
                ___Style.Setters.Add(___Setter_7);
                // FontSize is not a fixed value here; it is resolved through the OnIdiomExtension
                // configured below.
                ___Setter_2.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
                ___StaticResourceExtension_3.Key = "FontSizeLarge";
                // Default takes double1; any idiom without its own value here falls back to it.
                var ___Value_1 = double1;
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(___Value_1) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Value_1, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 68, 26);
                }
                ___OnIdiomExtension.Default = ___Value_1;
                ___StaticResourceExtension_4.Key = "FontSizeMedium";
                var ___Value_2 = double2;
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(___Value_2) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Value_2, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 68, 67);
                }
                // Phone is the only case that uses double2.
                ___OnIdiomExtension.Phone = ___Value_2;
                ___StaticResourceExtension_5.Key = "FontSizeLarge";
                var ___Value_3 = double1;
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(___Value_3) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(___Value_3, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 68, 107);
                }
                // Tablet uses double1 again, so tablets get the same size as the default.
                ___OnIdiomExtension.Tablet = ___Value_3;
                // The service provider gives the extension the context it asks for while it
                // produces a value.
                var ___IServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(rootObject);
                // The parent chain runs from innermost to outermost (setter, style, resource
                // dictionary, page), the target property is Setter.Value found by reflection, and
                // the style's scope is searched before iNameScope.
                var ___SimpleValueTargetProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { ___Setter_2, ___Style, resourceDictionary, __root }, typeof (global::Microsoft.Maui.Controls.Setter).GetProperty("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[] { styleNameScope, iNameScope }, rootObject);
                ___IServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), ___SimpleValueTargetProvider);
                ___IServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), ___SimpleValueTargetProvider);
                // The position attached here lets any error raised by the extension report where
                // in the markup the value came from.
                ___IServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(68, 18)));
                // ProvideValue returns the value for the running device's idiom; for example, with
                // double1 = 24 and double2 = 18, a phone gets 18, a tablet gets 24, and a desktop,
                // which has no Desktop value here, falls back to Default and gets 24.
                var __getter_result_obj_3 = (___OnIdiomExtension as global::Microsoft.Maui.Controls.Xaml.IMarkupExtension).ProvideValue (___IServiceProvider);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__getter_result_obj_3) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__getter_result_obj_3, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 68, 18);
                }
                ___Setter_2.Value = __getter_result_obj_3;
                // The resolved size is stored in a new Setter, and that Setter is the one added to
                // the Style; ___Setter_2 keeps the same value but stays outside the Style.
                var ___Setter_8 = new global::Microsoft.Maui.Controls.Setter (){Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, Value = __getter_result_obj_3};
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (___Setter_8) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (___Setter_8, new global::System.Uri("Views\\Developpers\\DevelopperView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 66, 10);
                }
                ___Style.Setters.Add(___Setter_8);
                // A new Style and a new size resolution are produced on each call, so the size
                // matches the idiom at the moment of the call.
                return ___Style;
                }
    }
}
