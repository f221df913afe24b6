/*
 * Builds two Label styles for the styles resource dictionary, one for titles and one for messages,
 * and returns each as a new Style object. Both methods follow the same pattern. They create the
 * Style, resolve each static-resource or markup-extension value through a service provider that
 * describes where the value will land, wrap each resolved value in a Setter added to the style,
 * and tag created objects with their position in Styles.xaml for visual diagnostics. Both methods
 * share the nested builder's __root, iNameScope and dictionary members, which every service
 * provider receives, so keys resolve against the same dictionary. The title style picks its font
 * size by device idiom and its text color by app theme, while the message style uses one fixed
 * resource per property plus a vertical margin.
 */
namespace SelvoLio.Resources.Styles {
	public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		private sealed partial class StyleBuilder
		{
			/// <summary>
			/// Returns a new Label style with a title font family, a theme-dependent text color,
			/// bold text centered on both axes, and an idiom-dependent font size. Each call builds
			/// new Style and Setter objects, so two calls never hand out the same style instance,
			/// although the resolved resource values inside them can be the same objects.
			/// </summary>
			internal object CreateTitleLabelStyle ()
			{
				// Only the key is recorded here; the lookup itself happens later, when
				// ProvideValue is called with a service provider that says which object and
				// property the value is for.
				global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension staticresource = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension () { Key = "TitleFontFamily" };
#line 708 "Resources\\Styles\\Styles.xaml"
				// Records where this extension sits in Styles.xaml so diagnostic tools can map the
				// runtime object back to its markup; the object itself is not changed.
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (staticresource, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),708,39);
#line default
				// This setter is presented to the font family lookup as its target object, so it
				// has to exist before the provider is built.
				global::Microsoft.Maui.Controls.Setter __Setter_0 = new global::Microsoft.Maui.Controls.Setter ();
#line 708 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),708,10);
#line default
				// Target type Label matches the bindable properties used by every setter in this
				// method: FontFamily, TextColor, FontAttributes, both text alignments and
				// FontSize.
				global::Microsoft.Maui.Controls.Style __Style_0 = new global::Microsoft.Maui.Controls.Style (typeof (global::Microsoft.Maui.Controls.Label));
#line 707 "Resources\\Styles\\Styles.xaml"
				// The style is tagged with the position of its own element, which comes before the
				// position of its setters.
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Style_0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),707,6);
#line default
				// Fresh empty name scope that is searched before the shared iNameScope. It is
				// replaced before each later markup-extension value, so no lookup sees the scope
				// built for another setter.
				var __scope_1 = new global::Microsoft.Maui.Controls.Internals.NameScope ();
				// The property is set first, so the setter already describes FontFamily when it is
				// handed to the lookup as the value target.
				__Setter_0.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
				// The object array lists the value target first and then its enclosing objects
				// going outward: the setter, the style holding it, then __root. The property info
				// says the result is meant for Setter.Value. The lookup can consult these parent
				// objects as well as dictionary.
				var __valueProvider1_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { __Setter_0, __Style_0 , __root }, typeof (global::Microsoft.Maui.Controls.Setter).GetProperty ("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_1, iNameScope},dictionary);
				// The service provider offers three services the extension may query. The same
				// node acts as both reference provider and value-target provider, and the
				// line-info provider lets a failed lookup report the markup position.
				var __valueProvider1_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider1_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider1_node);
				__valueProvider1_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider1_node);
				__valueProvider1_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (708, 39)));
				// Resolves TitleFontFamily once, when this method runs. As a static resource it is
				// not re-evaluated, so a later change to that dictionary entry does not reach this
				// style.
				var __valueProvider1_provideValue = staticresource.ProvideValue (__valueProvider1_service_provider);
				// The value is tagged only if it has no position yet. A resolved resource object
				// can be shared with other styles, and this guard keeps the position it was first
				// registered with.
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider1_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider1_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),708,39);
				}
				// Completes __Setter_0, the object that was named as the lookup's target.
				__Setter_0.Value = __valueProvider1_provideValue;
				// The setter added to the style carries the same property and the very same
				// resolved value object.
				var __Setter_12 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
					Value = __valueProvider1_provideValue,
				};
				// The new setter receives the FontFamily setter's markup position only if none is
				// recorded for it yet.
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_12)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_12, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),708,10);
				}
				// Setters are added in markup order: FontFamily, TextColor, FontAttributes, the
				// two alignments, then FontSize.
				__Style_0.Setters.Add (__Setter_12);
				global::Microsoft.Maui.Controls.Setter __Setter_1 = new global::Microsoft.Maui.Controls.Setter ();
#line 709 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_1, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),709,10);
#line default
				// New name scope for the TextColor value, so its lookups do not reuse the scope
				// created for FontFamily.
				__scope_1 = new global::Microsoft.Maui.Controls.Internals.NameScope ();
				__Setter_1.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
				// Holds the Light and Dark colors while they are resolved and is the innermost
				// target object for both color lookups.
				global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension apptheme = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension ();
#line 709 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (apptheme, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),709,38);
#line default
				global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __Gray900 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension () { Key = "Gray900" };
#line 709 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Gray900, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),709,38);
#line default
				// Target chain for the light color, going outward: the theme extension's Light
				// property, then the setter, the style and __root.
				var __valueProvider2_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { apptheme, __Setter_1 , __Style_0, __root }, typeof (global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty ("Light"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_1, iNameScope},dictionary);
				var __valueProvider2_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider2_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider2_node);
				__valueProvider2_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider2_node);
				__valueProvider2_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (709, 38)));
				// Resolves Gray900 for the light slot. This happens before White is resolved, and
				// both are resolved whatever the current theme is, so both keys must be
				// resolvable.
				var __valueProvider2_provideValue = __Gray900.ProvideValue (__valueProvider2_service_provider);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider2_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider2_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),709,38);
				}
				// The light slot is filled before the dark lookup starts, so the dark lookup sees
				// an extension whose Light value is already set.
				apptheme.Light = __valueProvider2_provideValue;
				global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __White = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension () { Key = "White" };
#line 709 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__White, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),709,38);
#line default
				// Same chain as the light lookup, but the target property is Dark.
				var __valueProvider3_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { apptheme, __Setter_1 , __Style_0, __root }, typeof (global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty ("Dark"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_1, iNameScope},dictionary);
				var __valueProvider3_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider3_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider3_node);
				__valueProvider3_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider3_node);
				__valueProvider3_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (709, 38)));
				var __valueProvider3_provideValue = __White.ProvideValue (__valueProvider3_service_provider);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider3_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider3_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),709,38);
				}
				// Both slots now hold resolved colors: Gray900 for light and White for dark.
				apptheme.Dark = __valueProvider3_provideValue;
				// Builds the setter value from the two resolved colors in the same order as
				// apptheme was filled, light first (Gray900) and dark second (White).
				var __AppThemeBinding_0 = AppThemeValue.Binding(__valueProvider2_provideValue, __valueProvider3_provideValue);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__AppThemeBinding_0)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__AppThemeBinding_0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),709,38);
				}
				// As with FontFamily, __Setter_1 and the setter added below share this same value
				// object.
				__Setter_1.Value = __AppThemeBinding_0;
				var __Setter_13 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
					Value = __AppThemeBinding_0,
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_13)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_13, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),709,10);
				}
				__Style_0.Setters.Add (__Setter_13);
				// Literal enum values need no resource lookup, so this setter and the two
				// alignment setters after it are built directly, without a service provider.
				var __Setter_14 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
					Value = global::Microsoft.Maui.Controls.FontAttributes.Bold,
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_14)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_14, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),710,10);
				}
				__Style_0.Setters.Add (__Setter_14);
				// Centering horizontally here and vertically in the next setter places the text in
				// the middle of the label's bounds on both axes.
				var __Setter_15 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
					Value = global::Microsoft.Maui.TextAlignment.Center,
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_15)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_15, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),711,10);
				}
				__Style_0.Setters.Add (__Setter_15);
				var __Setter_16 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
					Value = global::Microsoft.Maui.TextAlignment.Center,
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_16)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_16, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),712,10);
				}
				__Style_0.Setters.Add (__Setter_16);
				// FontSize comes from a choice by idiom, made in two stages. First, each idiom
				// slot's static resource is resolved; then the idiom extension itself is asked for
				// its value.
				global::Microsoft.Maui.Controls.Setter __Setter_17 = new global::Microsoft.Maui.Controls.Setter ();
#line 713 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_17, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),713,10);
#line default
				__scope_1 = new global::Microsoft.Maui.Controls.Internals.NameScope ();
				// A new scope is not created again here because __scope_1 was already replaced
				// just before; every provider for FontSize uses that one scope.
				__Setter_17.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
				// Holds one value per idiom. Here Default and Tablet both use FontSizeLarge, and
				// Phone uses FontSizeMedium.
				global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension on = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension ();
#line 715 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (on, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),715,18);
#line default
				// Large size for the Default slot, which is used for any idiom that has no value
				// of its own.
				global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __FontSizeLarge_ = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension () { Key = "FontSizeLarge" };
#line 716 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__FontSizeLarge_, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),716,21);
#line default
				// The innermost target is the idiom extension's Default property, followed outward
				// by the setter, the style and __root.
				var __valueProvider4_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { on, __Setter_17 , __Style_0, __root }, typeof (global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty ("Default"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_1, iNameScope},dictionary);
				var __valueProvider4_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider4_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider4_node);
				__valueProvider4_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider4_node);
				__valueProvider4_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (716, 21)));
				// Each idiom's key is resolved here whatever the running device is. FontSizeLarge
				// and FontSizeMedium must therefore both be resolvable, even on a device that ends
				// up using only one of them.
				var __valueProvider4_provideValue = __FontSizeLarge_.ProvideValue (__valueProvider4_service_provider);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider4_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider4_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),716,21);
				}
				// Default is filled before Phone and Tablet, matching their order in the markup.
				on.Default = __valueProvider4_provideValue;
				global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __FontSizeMedium = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension () { Key = "FontSizeMedium" };
#line 717 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__FontSizeMedium, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),717,21);
#line default
				var __valueProvider5_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { on, __Setter_17 , __Style_0, __root }, typeof (global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty ("Phone"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_1, iNameScope},dictionary);
				var __valueProvider5_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider5_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider5_node);
				__valueProvider5_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider5_node);
				__valueProvider5_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (717, 21)));
				var __valueProvider5_provideValue = __FontSizeMedium.ProvideValue (__valueProvider5_service_provider);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider5_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider5_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),717,21);
				}
				// The phone slot gets the medium size, the only slot that differs from Default.
				on.Phone = __valueProvider5_provideValue;
				// FontSizeLarge is looked up a second time, through its own extension, for the
				// Tablet slot instead of reusing the Default result.
				global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __FontSizeLarge_1 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension () { Key = "FontSizeLarge" };
#line 718 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__FontSizeLarge_1, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),718,21);
#line default
				var __valueProvider6_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { on, __Setter_17 , __Style_0, __root }, typeof (global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty ("Tablet"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_1, iNameScope},dictionary);
				var __valueProvider6_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider6_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider6_node);
				__valueProvider6_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider6_node);
				__valueProvider6_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (718, 21)));
				var __valueProvider6_provideValue = __FontSizeLarge_1.ProvideValue (__valueProvider6_service_provider);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider6_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider6_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),718,21);
				}
				// All three slots are filled before the extension is asked for a value. An unset
				// slot would not be available when the idiom is chosen.
				on.Tablet = __valueProvider6_provideValue;
				// Second stage: the target is now Setter.Value of __Setter_17 itself, because the
				// idiom extension's result lands there. The line info points at the extension's
				// markup rather than at any single resource.
				var __valueProvider7_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { __Setter_17 , __Style_0, __root }, typeof (global::Microsoft.Maui.Controls.Setter).GetProperty ("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_1, iNameScope},dictionary);
				var __valueProvider7_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider7_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider7_node);
				__valueProvider7_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider7_node);
				__valueProvider7_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (715, 18)));
				// Picks one of the three values by the running device's idiom. On a phone the
				// result is FontSizeMedium, on a tablet FontSizeLarge, and on a desktop or any
				// other idiom without its own slot it is the Default value, also FontSizeLarge.
				var __valueProvider7_provideValue = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension )on).ProvideValue (__valueProvider7_service_provider);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider7_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider7_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),715,18);
				}
				// The chosen size is fixed for this Style instance; the idiom is not checked again
				// after this point.
				__Setter_17.Value = __valueProvider7_provideValue;
				var __Setter_18 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
					Value = __valueProvider7_provideValue,
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_18)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_18, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),713,10);
				}
				// FontSize is added last, after the alignments, following the markup order.
				__Style_0.Setters.Add (__Setter_18);
				// The caller receives a fully populated style holding six setters.
				return __Style_0;
			}

			/// <summary>
			/// Returns a new Label style with the default font family, the medium font size, a
			/// vertical margin and centered text. This method makes no choice by idiom or theme
			/// itself; each value is one static resource or a literal.
			/// </summary>
			internal object CreateMessageLabelStyle ()
			{
				// Resolved in the same way as the title style's font family, but with the
				// DefaultFontFamily key.
				global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension staticresource = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension () { Key = "DefaultFontFamily" };
#line 725 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (staticresource, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),725,39);
#line default
				global::Microsoft.Maui.Controls.Setter __Setter_0 = new global::Microsoft.Maui.Controls.Setter ();
#line 725 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),725,10);
#line default
				global::Microsoft.Maui.Controls.Style __Style_0 = new global::Microsoft.Maui.Controls.Style (typeof (global::Microsoft.Maui.Controls.Label));
#line 724 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Style_0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),724,6);
#line default
				// Fresh scope for the font family lookup, searched before the shared iNameScope.
				var __scope_1 = new global::Microsoft.Maui.Controls.Internals.NameScope ();
				__Setter_0.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
				// The target chain is the setter, the style and __root, with Setter.Value as the
				// property the result is meant for.
				var __valueProvider1_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { __Setter_0, __Style_0 , __root }, typeof (global::Microsoft.Maui.Controls.Setter).GetProperty ("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_1, iNameScope},dictionary);
				var __valueProvider1_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider1_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider1_node);
				__valueProvider1_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider1_node);
				__valueProvider1_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (725, 39)));
				// Resolves DefaultFontFamily once, when this method runs.
				var __valueProvider1_provideValue = staticresource.ProvideValue (__valueProvider1_service_provider);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider1_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider1_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),725,39);
				}
				// __Setter_0 is completed as the named target; the setter that goes into the style
				// is built next and shares the same value object.
				__Setter_0.Value = __valueProvider1_provideValue;
				var __Setter_19 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
					Value = __valueProvider1_provideValue,
				};
				// Tags the added setter only if it has no recorded position yet.
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_19)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_19, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),725,10);
				}
				__Style_0.Setters.Add (__Setter_19);
				global::Microsoft.Maui.Controls.Setter __Setter_1 = new global::Microsoft.Maui.Controls.Setter ();
#line 726 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_1, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),726,10);
#line default
				// Unlike the title style, the size here is a single fixed resource, so phones and
				// tablets both get the same FontSizeMedium value.
				global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension staticresource1 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension () { Key = "FontSizeMedium" };
#line 726 "Resources\\Styles\\Styles.xaml"
				global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (staticresource1, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),726,37);
#line default
				// A separately named scope for the second lookup, which leaves the first scope
				// tied to the font family provider.
				var __scope_2 = new global::Microsoft.Maui.Controls.Internals.NameScope ();
				__Setter_1.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
				var __valueProvider2_node = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider (new object[] { __Setter_1, __Style_0 , __root }, typeof (global::Microsoft.Maui.Controls.Setter).GetProperty ("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {__scope_2, iNameScope},dictionary);
				var __valueProvider2_service_provider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider (dictionary);
				__valueProvider2_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueProvider2_node);
				__valueProvider2_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __valueProvider2_node);
				__valueProvider2_service_provider.Add (typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider (new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo (726, 37)));
				// FontSizeMedium is resolved when the style is built and is not re-evaluated if
				// the resource changes later.
				var __valueProvider2_provideValue = staticresource1.ProvideValue (__valueProvider2_service_provider);
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__valueProvider2_provideValue)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__valueProvider2_provideValue, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),726,37);
				}
				// __Setter_1 and the setter added below hold the same resolved size object.
				__Setter_1.Value = __valueProvider2_provideValue;
				var __Setter_110 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
					Value = __valueProvider2_provideValue,
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_110)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_110, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),726,10);
				}
				__Style_0.Setters.Add (__Setter_110);
				// The two-argument Thickness sets horizontal and vertical values: left and right
				// are 0, and top and bottom are 10 each, for 20 units of vertical margin per
				// label.
				var __Setter_111 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.View.MarginProperty,
					Value = new global::Microsoft.Maui.Thickness (0,10),
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_111)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_111, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),727,10);
				}
				__Style_0.Setters.Add (__Setter_111);
				// Literal alignments need no lookup. Centering on both axes, here and in the next
				// setter, matches the title style.
				var __Setter_112 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
					Value = global::Microsoft.Maui.TextAlignment.Center,
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_112)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_112, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),728,10);
				}
				__Style_0.Setters.Add (__Setter_112);
				var __Setter_113 = new global::Microsoft.Maui.Controls.Setter () {
					Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
					Value = global::Microsoft.Maui.TextAlignment.Center,
				};
				if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo (__Setter_113)) == null) {
					global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo (__Setter_113, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative),729,10);
				}
				// The vertical alignment setter goes in last, after the horizontal one, following
				// the markup order.
				__Style_0.Setters.Add (__Setter_113);
				// The caller receives a style with five setters: font family, font size, margin
				// and both alignments.
				return __Style_0;
			}
		}
	}
}
