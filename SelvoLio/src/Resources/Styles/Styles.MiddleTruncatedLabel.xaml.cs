namespace SelvoLio.Resources.Styles
{
#if WINDOWS
    [global::WinRT.WinRTExposedType(typeof(global::WinRT.RenriLia_KioskVtableClasses.SelvoLio_Resources_Styles_StylesDictionaryWinRTTypeDetails))]
    [global::WinRT.WinRTRuntimeClassName("Windows.Foundation.Collections.IMap`2<String, Object>")]
#endif
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            /// <summary>
            /// Builds and returns the shared Label style. Every setter resolves its value here
            /// once, so all labels using this style share the same font, colour binding and size
            /// objects.
            /// </summary>
            internal object CreateMiddleTruncatedLabelStyle()
            {
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension s_1_25_34 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_25_34, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1147, 39);
                global::Microsoft.Maui.Controls.Setter s_1_10_35 = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_10_35, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1147, 10);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension s_1_69_36 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_69_36, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1152, 38);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension s_1_72_37 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_72_37, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1152, 38);
                global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension s_1_64_38 = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_64_38, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1152, 38);
                global::Microsoft.Maui.Controls.Setter s_1_41_39 = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_41_39, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1152, 10);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension s_1_46_40 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_46_40, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1156, 21);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension s_1_50_41 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_50_41, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1157, 21);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension s_1_54_42 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_54_42, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1158, 21);
                global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension s_1_59_43 = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_59_43, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1155, 18);
                global::Microsoft.Maui.Controls.Setter s_1_9_44 = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_9_44, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1153, 10);
                global::Microsoft.Maui.Controls.Style s_1_3 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_3, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1146, 6);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope s_nameScope1 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope s_nameScope2 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope s_nameScope3 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                // The font setter is filled in first, so labels get the theme font under the key
                // "DefaultFontFamily". A missing key fails here, when the style is built, not when
                // a label is drawn.
                s_1_10_35.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
                s_1_25_34.Key = "DefaultFontFamily";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider s_sp1 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                // The target path lists the setter, the style and the root, so the static resource
                // lookup walks outward from this style to the dictionary and its scopes to find
                // the key.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider s_svtp1 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { s_1_10_35, s_1_3, __root }, typeof(global::Microsoft.Maui.Controls.Setter).GetProperty("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[] { s_nameScope1, iNameScope }, dictionary);
                s_sp1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), s_svtp1);
                s_sp1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), s_svtp1);
                s_sp1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1147, 39)));
                // The resolved font value is reused below for the setter that is actually added to
                // the style.
                object s_1_0 = s_1_25_34.ProvideValue(serviceProvider: s_sp1);
                {
                    // Source info is attached only when none exists. Resource values are shared
                    // objects, and a second registration would overwrite the location of their
                    // first use.
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_0) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1147, 39);
                    }
                }
                s_1_10_35.Value = s_1_0;
                global::Microsoft.Maui.Controls.Setter s_1_12 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = s_1_0
                };
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_12) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_12, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1147, 10);
                    }
                }
                // The order of Setters follows the style markup: font, horizontal layout,
                // horizontal text alignment, line break, vertical text alignment, colour, then
                // size. Each targets a different property, so the order does not change the
                // result.
                s_1_3.Setters.Add(s_1_12);
                // Horizontal layout Center keeps the label as wide as its text instead of filling
                // the parent. Centred text alignment then only matters when the text wraps or is
                // truncated.
                global::Microsoft.Maui.Controls.Setter s_1_15 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty,
                    Value = LayoutOptions.Center
                };
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_15) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_15, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1148, 10);
                    }
                }
                s_1_3.Setters.Add(s_1_15);
                global::Microsoft.Maui.Controls.Setter s_1_18 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Center
                };
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_18) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_18, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1149, 10);
                    }
                }
                s_1_3.Setters.Add(s_1_18);
                // MiddleTruncation keeps the start and end of long text and drops the middle. It
                // replaces wrapping, so a label with this style stays on one line unless a label
                // overrides the mode.
                global::Microsoft.Maui.Controls.Setter s_1_21 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.LineBreakModeProperty,
                    Value = LineBreakMode.MiddleTruncation
                };
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_21) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_21, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1150, 10);
                    }
                }
                s_1_3.Setters.Add(s_1_21);
                // Vertical centring places the text in the middle of the label's height when a
                // layout gives the label more height than its text needs.
                global::Microsoft.Maui.Controls.Setter s_1_24 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Center
                };
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_24) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_24, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1151, 10);
                    }
                }
                s_1_3.Setters.Add(s_1_24);
                // The colour setter's value is filled in only after both theme colours below are
                // resolved.
                s_1_41_39.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
                // The target path records the Dark property of the theme extension, so the lookup
                // for "White" reports the correct target if the key is missing.
                s_1_69_36.Key = "White";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider s_sp2 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider s_svtp2 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { s_1_64_38, s_1_41_39, s_1_3, __root }, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Dark"), new global::Microsoft.Maui.Controls.Internals.INameScope[] { s_nameScope2, iNameScope }, dictionary);
                s_sp2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), s_svtp2);
                s_sp2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), s_svtp2);
                s_sp2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1152, 38)));
                object s_1_1 = s_1_69_36.ProvideValue(serviceProvider: s_sp2);
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_1) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_1, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1152, 38);
                    }
                }
                // The resource keyed "White" is the dark-mode value. Text is white on a dark
                // background and, below, black on a light one. Swapping the keys inverts the
                // contrast in both themes.
                s_1_64_38.Dark = s_1_1;
                // The resource keyed "Black" is the light-mode value and fills Light below.
                s_1_72_37.Key = "Black";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider s_sp3 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider s_svtp3 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { s_1_64_38, s_1_41_39, s_1_3, __root }, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Light"), new global::Microsoft.Maui.Controls.Internals.INameScope[] { s_nameScope2, iNameScope }, dictionary);
                s_sp3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), s_svtp3);
                s_sp3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), s_svtp3);
                s_sp3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1152, 38)));
                object s_1_2 = s_1_72_37.ProvideValue(serviceProvider: s_sp3);
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_2) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_2, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1152, 38);
                    }
                }
                // Light and Dark are both set on the extension before it is read, so the
                // AppThemeBinding built next never holds only one of the two values.
                s_1_64_38.Light = s_1_2;
                // The style holds a binding rather than a fixed colour, so a label re-evaluates
                // its text colour when the app theme changes at runtime instead of keeping the
                // colour from when the style was built.
                BindingBase s_1_66 = AppThemeValue.Binding(s_1_2, s_1_1);
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_66) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_66, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1152, 38);
                    }
                }
                // This setter and the one added to the style below share the same binding
                // instance. Only the one added to Setters takes effect on labels.
                s_1_41_39.Value = s_1_66;
                global::Microsoft.Maui.Controls.Setter s_1_42 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                    Value = s_1_66
                };
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_42) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_42, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1152, 10);
                    }
                }
                s_1_3.Setters.Add(s_1_42);
                // The font size depends on the device idiom: "FontSizeNormal" on phones and
                // "FontSizeMedium" on tablets and as the default. A device that is neither phone
                // nor tablet, such as a desktop, falls to the default.
                s_1_9_44.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
                // The Default value is looked up first, under "FontSizeMedium".
                s_1_46_40.Key = "FontSizeMedium";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider s_sp4 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider s_svtp4 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { s_1_59_43, s_1_9_44, s_1_3, __root }, typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Default"), new global::Microsoft.Maui.Controls.Internals.INameScope[] { s_nameScope3, iNameScope }, dictionary);
                s_sp4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), s_svtp4);
                s_sp4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), s_svtp4);
                s_sp4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1156, 21)));
                object s_1_5 = s_1_46_40.ProvideValue(serviceProvider: s_sp4);
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_5) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_5, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1156, 21);
                    }
                }
                // Default is filled in first. Any idiom without its own value, here every idiom
                // except Phone and Tablet, takes this size.
                s_1_59_43.Default = s_1_5;
                // Phones get "FontSizeNormal", the only idiom with a size of its own.
                s_1_50_41.Key = "FontSizeNormal";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider s_sp5 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider s_svtp5 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { s_1_59_43, s_1_9_44, s_1_3, __root }, typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Phone"), new global::Microsoft.Maui.Controls.Internals.INameScope[] { s_nameScope3, iNameScope }, dictionary);
                s_sp5.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), s_svtp5);
                s_sp5.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), s_svtp5);
                s_sp5.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1157, 21)));
                object s_1_6 = s_1_50_41.ProvideValue(serviceProvider: s_sp5);
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_6) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_6, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1157, 21);
                    }
                }
                s_1_59_43.Phone = s_1_6;
                // Tablet reuses the "FontSizeMedium" key that Default uses, so tablets and
                // unlisted idioms share one size, and only phones get a different one.
                s_1_54_42.Key = "FontSizeMedium";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider s_sp6 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider s_svtp6 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { s_1_59_43, s_1_9_44, s_1_3, __root }, typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Tablet"), new global::Microsoft.Maui.Controls.Internals.INameScope[] { s_nameScope3, iNameScope }, dictionary);
                s_sp6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), s_svtp6);
                s_sp6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), s_svtp6);
                s_sp6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1158, 21)));
                object s_1_7 = s_1_54_42.ProvideValue(serviceProvider: s_sp6);
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_7) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_7, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1158, 21);
                    }
                }
                s_1_59_43.Tablet = s_1_7;
                // The idiom extension is resolved only after Default, Phone and Tablet are all
                // assigned. Providing the value earlier would pick from incomplete idiom values.
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider s_sp7 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider s_svtp7 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { s_1_9_44, s_1_3, __root }, typeof(global::Microsoft.Maui.Controls.Setter).GetProperty("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[] { s_nameScope3, iNameScope }, dictionary);
                s_sp7.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), s_svtp7);
                s_sp7.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), s_svtp7);
                s_sp7.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1155, 18)));
                // The idiom is resolved once, here, when the style is built. The chosen size does
                // not change afterwards while this style instance is in use.
                object s_1_8 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)s_1_59_43).ProvideValue(serviceProvider: s_sp7);
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_8) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_8, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1155, 18);
                    }
                }
                // This setter and the one added to the style below share the same chosen size
                // value. Only the one added to Setters applies to labels.
                s_1_9_44.Value = s_1_8;
                global::Microsoft.Maui.Controls.Setter s_1_16 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                    Value = s_1_8
                };
                {
                    if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(s_1_16) is null)
                    {
                        global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s_1_16, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1153, 10);
                    }
                }
                s_1_3.Setters.Add(s_1_16);
                // The finished style targets Label only. Applying it to any other control type is
                // rejected by the framework.
                return s_1_3;
            }
        }
    }
}
