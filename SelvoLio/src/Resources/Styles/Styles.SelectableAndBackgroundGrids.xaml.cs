/*
 * Builds two Grid styles in code that look up color resources and wrap each light/dark pair in an
 * app-theme binding on the background color. CreateSelectableGridStyle returns a style whose only
 * setter installs a visual state group named CommonStates, with a Normal state and a Selected
 * state that each set their own themed background. CreateBackgroundGridStyle returns a style with
 * a themed background plus zero margin and zero padding. Both methods follow the same order:
 * create the objects, register their source positions, resolve each color key through a service
 * provider built over the shared dictionary, then assemble setters into the style. They read the
 * shared members dictionary, __root and iNameScope, so those must be set before either method is
 * called.
 */
namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary : Microsoft.Maui.Controls.ResourceDictionary {
        private sealed partial class StyleBuilder {
            /// <summary>
            /// Returns a Grid style whose visual states switch the background between two themed
            /// colors. The setters live inside the states, not on the style itself, so a Grid gets
            /// no themed background until VisualStateManager moves it into Normal or Selected.
            /// </summary>
            internal object CreateSelectableGridStyle() {
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __esapi_4;
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __esapi_7;
                global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension __pico_IL1_1;
                global::Microsoft.Maui.Controls.Setter __esapi_21;
                global::Microsoft.Maui.Controls.VisualState __esapi_22;
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __esapi_23;
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __esapi_26;
                global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension __pico_IL1_39;
                global::Microsoft.Maui.Controls.Setter __esapi_49;
                global::Microsoft.Maui.Controls.VisualState __esapi_50;
                global::Microsoft.Maui.Controls.VisualStateGroup __esapi_51;
                global::Microsoft.Maui.Controls.VisualStateGroupList __esapi_53;
                global::Microsoft.Maui.Controls.Setter __esapi_55;
                global::Microsoft.Maui.Controls.Style __esapi_56;
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                // __esapi_57 is the local name scope. Every target provider in this method puts it
                // ahead of the shared iNameScope, so a name lookup during resource resolution
                // searches the local scope first.
                global::Microsoft.Maui.Controls.Internals.INameScope __esapi_57 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                // Each object is created and tagged with its XAML source position before any
                // property is set. Diagnostics tools can then map the live object back to its
                // markup even if a later step throws.
                __esapi_4 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_4, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 973, 64);
                __esapi_7 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_7, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 973, 64);
                __pico_IL1_1 = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__pico_IL1_1, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 973, 64);
                __esapi_21 = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_21, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 973, 30);
                __esapi_22 = new global::Microsoft.Maui.Controls.VisualState();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_22, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 971, 22);
                __esapi_23 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_23, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 978, 64);
                __esapi_26 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_26, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 978, 64);
                __pico_IL1_39 = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__pico_IL1_39, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 978, 64);
                __esapi_49 = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_49, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 978, 30);
                __esapi_50 = new global::Microsoft.Maui.Controls.VisualState();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_50, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 976, 22);
                __esapi_51 = new global::Microsoft.Maui.Controls.VisualStateGroup();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_51, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 970, 18);
                __esapi_53 = new global::Microsoft.Maui.Controls.VisualStateGroupList();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_53, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 969, 14);
                __esapi_55 = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_55, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 968, 10);
                // A style with TargetType Grid can only be applied to a Grid or a subclass of
                // Grid.
                __esapi_56 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_56, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 967, 6);
                // The outer setter targets the attached VisualStateGroups property, which is how a
                // style attaches state groups to every element it styles.
                __esapi_55.Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty;
                // VisualStateManager.GoToState matches group and state names by exact string.
                // Renaming CommonStates, Normal or Selected stops any code that switches states by
                // those names from finding them.
                __esapi_51.Name = "CommonStates";
                __esapi_22.Name = "Normal";
                __esapi_21.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
                // The Normal state's dark-theme color comes from the resource keyed Black. The
                // light-theme color is looked up separately below.
                __esapi_4.Key = "Black";
                // Each lookup gets its own service provider over the shared dictionary. The target
                // information differs per lookup, so the providers are not reused.
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __esapi_61 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                // The object array lists the target first and then its enclosing objects out to
                // __root: the theme extension, setter, state, group, group list, outer setter and
                // style. The target property is AppThemeBindingExtension.Dark, so the resolved
                // value is reported as destined for the dark slot.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __esapi_63 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __pico_IL1_1,
                        __esapi_21,
                        __esapi_22,
                        __esapi_51,
                        __esapi_53,
                        __esapi_55,
                        __esapi_56,
                        __root}, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Dark"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {
                        __esapi_57,
                        iNameScope}, dictionary);
                // One provider object answers both the reference and the target-value service
                // requests. A consumer asking for either sees the same parent chain and name
                // scopes.
                __esapi_61.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __esapi_63);
                __esapi_61.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __esapi_63);
                // Line info lets a failed lookup report the markup position of the reference
                // rather than an unknown location.
                __esapi_61.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(973, 64)));
                // The static resource lookup resolves Black through the providers above. If no
                // reachable dictionary holds the key, ProvideValue throws and the style is never
                // built.
                object __esapi_65 = __esapi_4.ProvideValue(__esapi_61);
                // A looked-up resource is an object that already exists and may be shared. Its
                // source position is recorded only if it has none, so an earlier registration is
                // kept.
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__esapi_65) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_65, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 973, 64);
                }
                // The extension's Dark and Light properties are filled in here. The binding
                // actually used by the setter is built separately from the same two resolved
                // values.
                __pico_IL1_1.Dark = __esapi_65;
                // This lookup follows the same steps for the light-theme color, keyed White. The
                // target property this time is AppThemeBindingExtension.Light.
                __esapi_7.Key = "White";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __esapi_68 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __esapi_69 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __pico_IL1_1,
                        __esapi_21,
                        __esapi_22,
                        __esapi_51,
                        __esapi_53,
                        __esapi_55,
                        __esapi_56,
                        __root}, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Light"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {
                        __esapi_57,
                        iNameScope}, dictionary);
                __esapi_68.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __esapi_69);
                __esapi_68.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __esapi_69);
                __esapi_68.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(973, 64)));
                object __esapi_70 = __esapi_7.ProvideValue(__esapi_68);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__esapi_70) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_70, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 973, 64);
                }
                __pico_IL1_1.Light = __esapi_70;
                // In every AppThemeValue.Binding call in this file the light value comes first and
                // the dark value second. Here that means White, then Black.
                BindingBase __sg_local_71 = AppThemeValue.Binding(__esapi_70, __esapi_65);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_71) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_71, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 973, 64);
                }
                // The binding is also stored on __esapi_21. The setter actually added to the
                // Normal state is the new one built just below with the same property and value.
                __esapi_21.Value = __sg_local_71;
                // This setter pairs the background color property with the theme binding. Adding
                // it to the Normal state means the binding applies only while that state is
                // active.
                global::Microsoft.Maui.Controls.Setter __sg_local_72 = new global::Microsoft.Maui.Controls.Setter() {
                        Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                        Value = __sg_local_71
                    };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_72) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_72, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 973, 30);
                }
                // The Normal state is filled before it is added to the group. As a result,
                // group.States ends up ordered Normal then Selected.
                __esapi_22.Setters.Add(__sg_local_72);
                __esapi_51.States.Add(__esapi_22);
                // The Selected state is built the same way as Normal, but with its own setter and
                // a separate pair of color lookups.
                __esapi_50.Name = "Selected";
                __esapi_49.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
                // Gray600 is the dark-theme color for the Selected state. It is looked up here
                // before the light color, following the same order as the Normal state.
                __esapi_23.Key = "Gray600";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __esapi_74 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                // The parent chain is the same as for the Normal state's lookup, except that the
                // Selected state's own extension, setter and state objects take the first three
                // slots.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __esapi_76 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __pico_IL1_39,
                        __esapi_49,
                        __esapi_50,
                        __esapi_51,
                        __esapi_53,
                        __esapi_55,
                        __esapi_56,
                        __root}, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Dark"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {
                        __esapi_57,
                        iNameScope}, dictionary);
                __esapi_74.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __esapi_76);
                __esapi_74.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __esapi_76);
                __esapi_74.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(978, 64)));
                // A missing Gray600 key throws here, after the Normal state has already been added
                // to the group. The partially built style is discarded with the exception.
                object __esapi_77 = __esapi_23.ProvideValue(__esapi_74);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__esapi_77) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_77, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 978, 64);
                }
                __pico_IL1_39.Dark = __esapi_77;
                // Gray200 is the light-theme color for the Selected state.
                __esapi_26.Key = "Gray200";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __esapi_78 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __esapi_79 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __pico_IL1_39,
                        __esapi_49,
                        __esapi_50,
                        __esapi_51,
                        __esapi_53,
                        __esapi_55,
                        __esapi_56,
                        __root}, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Light"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {
                        __esapi_57,
                        iNameScope}, dictionary);
                __esapi_78.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __esapi_79);
                __esapi_78.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __esapi_79);
                __esapi_78.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(978, 64)));
                object __esapi_80 = __esapi_26.ProvideValue(__esapi_78);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__esapi_80) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_80, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 978, 64);
                }
                __pico_IL1_39.Light = __esapi_80;
                // The light value comes first, then the dark one: Gray200, then Gray600.
                BindingBase __sg_local_81 = AppThemeValue.Binding(__esapi_80, __esapi_77);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_81) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_81, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 978, 64);
                }
                __esapi_49.Value = __sg_local_81;
                // This setter is added only to the Selected state, so entering that state replaces
                // the Normal background with the Gray200/Gray600 theme pair.
                global::Microsoft.Maui.Controls.Setter __sg_local_82 = new global::Microsoft.Maui.Controls.Setter() {
                        Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                        Value = __sg_local_81
                    };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_82) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_82, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 978, 30);
                }
                __esapi_50.Setters.Add(__sg_local_82);
                // The group is added to the list only after both states are in it. The list
                // therefore holds exactly one group, CommonStates, containing Normal and Selected.
                __esapi_51.States.Add(__esapi_50);
                __esapi_53.Add(__esapi_51);
                __esapi_55.Value = __esapi_53;
                // This setter carries the whole group list. It is the style's only setter, so the
                // style sets nothing on the Grid directly.
                global::Microsoft.Maui.Controls.Setter __sg_local_83 = new global::Microsoft.Maui.Controls.Setter() {
                        Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                        Value = __esapi_53
                    };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_83) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_83, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 968, 10);
                }
                __esapi_56.Setters.Add(__sg_local_83);
                // The result is typed as object, but it is always the Grid style built above.
                return __esapi_56;
            }
            /// <summary>
            /// Returns a Grid style that sets a themed background color and clears both margin and
            /// padding to zero. It has no visual states, so the background applies as soon as the
            /// style is applied.
            /// </summary>
            internal object CreateBackgroundGridStyle() {
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __esapi_11;
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __esapi_13;
                global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension __pico_IL1_8;
                global::Microsoft.Maui.Controls.Setter __esapi_27;
                global::Microsoft.Maui.Controls.Style __esapi_28;
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                // __esapi_29 is the local name scope placed ahead of the shared iNameScope in both
                // lookups below.
                global::Microsoft.Maui.Controls.Internals.INameScope __esapi_29 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                __esapi_11 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_11, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 989, 44);
                __esapi_13 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_13, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 989, 44);
                __pico_IL1_8 = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__pico_IL1_8, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 989, 44);
                __esapi_27 = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_27, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 989, 10);
                // The style targets Grid, which is also the type that makes the padding setter
                // below valid, since Grid derives from Layout.
                __esapi_28 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_28, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 987, 6);
                __esapi_27.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
                // Here the light color, Gray050, is resolved before the dark one, the reverse of
                // the order in the selectable style. The two lookups do not depend on each other.
                __esapi_11.Key = "Gray050";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __esapi_31 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                // The parent chain is shorter than in the selectable style: the theme extension,
                // setter, style and __root, with no state objects between them.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __esapi_32 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __pico_IL1_8,
                        __esapi_27,
                        __esapi_28,
                        __root}, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Light"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {
                        __esapi_29,
                        iNameScope}, dictionary);
                __esapi_31.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __esapi_32);
                __esapi_31.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __esapi_32);
                __esapi_31.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(989, 44)));
                // A missing Gray050 key makes ProvideValue throw, and no style is returned.
                object __esapi_33 = __esapi_11.ProvideValue(__esapi_31);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__esapi_33) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_33, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 989, 44);
                }
                __pico_IL1_8.Light = __esapi_33;
                // Gray750 is the dark-theme color for this background.
                __esapi_13.Key = "Gray750";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __esapi_35 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __esapi_37 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        __pico_IL1_8,
                        __esapi_27,
                        __esapi_28,
                        __root}, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Dark"), new global::Microsoft.Maui.Controls.Internals.INameScope[] {
                        __esapi_29,
                        iNameScope}, dictionary);
                __esapi_35.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __esapi_37);
                __esapi_35.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __esapi_37);
                __esapi_35.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(989, 44)));
                // The resolved dark color gets the same source-position rule as the light one: it
                // is registered only if nothing has registered it yet.
                object __esapi_38 = __esapi_13.ProvideValue(__esapi_35);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__esapi_38) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__esapi_38, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 989, 44);
                }
                __pico_IL1_8.Dark = __esapi_38;
                // The light value comes first, then the dark one: Gray050, then Gray750. Swapping
                // the arguments would swap the two themes' colors.
                BindingBase __sg_local_39 = AppThemeValue.Binding(__esapi_33, __esapi_38);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_39) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_39, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 989, 44);
                }
                // The binding is also stored on __esapi_27. The setter added to the style is the
                // new one built below.
                __esapi_27.Value = __sg_local_39;
                // This is the first of three setters on the style, and the only themed one.
                global::Microsoft.Maui.Controls.Setter __sg_local_40 = new global::Microsoft.Maui.Controls.Setter() {
                        Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                        Value = __sg_local_39
                    };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_40) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_40, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 989, 10);
                }
                __esapi_28.Setters.Add(__sg_local_40);
                // Thickness(0) is a uniform thickness of zero on all four sides, so the styled
                // Grid takes no outer spacing from its parent layout.
                global::Microsoft.Maui.Controls.Setter __sg_local_41 = new global::Microsoft.Maui.Controls.Setter() {
                        Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                        Value = new global::Microsoft.Maui.Thickness(0)
                    };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_41) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_41, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 990, 10);
                }
                __esapi_28.Setters.Add(__sg_local_41);
                // PaddingProperty belongs to Layout. Zero padding on all sides lets child content
                // reach the Grid's edges, so the background shows right up to the children.
                global::Microsoft.Maui.Controls.Setter __sg_local_42 = new global::Microsoft.Maui.Controls.Setter() {
                        Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                        Value = new global::Microsoft.Maui.Thickness(0)
                    };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(__sg_local_42) == null) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(__sg_local_42, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 991, 10);
                }
                __esapi_28.Setters.Add(__sg_local_42);
                // The returned style holds three setters in this order: background color, margin,
                // padding.
                return __esapi_28;
            }
        }
    }
}
