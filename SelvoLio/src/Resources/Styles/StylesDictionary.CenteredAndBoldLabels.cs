namespace SelvoLio.Resources.Styles
{
#if WINDOWS
    [global::WinRT.WinRTRuntimeClassName("Windows.Foundation.Collections.IMap`2<String, Object>")]
    [global::WinRT.WinRTExposedType(typeof(global::WinRT.RenriLia_KioskVtableClasses.SelvoLio_Resources_Styles_StylesDictionaryWinRTTypeDetails))]
#endif
    public partial class StylesDictionary : Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal object CreateTopCenteredLabelStyle()
            {
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension e1;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e1 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 669, 39);
                global::Microsoft.Maui.Controls.Setter e2;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e2 = new global::Microsoft.Maui.Controls.Setter(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 669, 10);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension e3;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e3 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 673, 38);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension e4;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e4 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 673, 38);
                global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension e6;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e6 = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 673, 38);
                global::Microsoft.Maui.Controls.Setter e7;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e7 = new global::Microsoft.Maui.Controls.Setter(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 673, 10);
                global::Microsoft.Maui.Controls.Style e8;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e8 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 668, 6);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope nameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope nameScope6 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                e2.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
                e1.Key = "DefaultFontFamily";
                var sp0 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                var vtp2 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[]{e2, e8, __root}, typeof(global::Microsoft.Maui.Controls.Setter).GetProperty("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{nameScope, iNameScope}, dictionary);
                sp0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), vtp2);
                sp0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), vtp2);
                sp0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(669, 39)));
                object rgr0 = e1.ProvideValue(sp0);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rgr0) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rgr0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 669, 39);
                }
                e2.Value = rgr0;
                global::Microsoft.Maui.Controls.Setter s2 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = rgr0
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s2, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 669, 10);
                e8.Setters.Add(s2);
                global::Microsoft.Maui.Controls.Setter s3 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty,
                    Value = LayoutOptions.Center
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s3, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 670, 10);
                e8.Setters.Add(s3);
                global::Microsoft.Maui.Controls.Setter s4 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Center
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s4, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 671, 10);
                e8.Setters.Add(s4);
                global::Microsoft.Maui.Controls.Setter s5 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Start
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s5, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 672, 10);
                e8.Setters.Add(s5);
                e7.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
                e3.Key = "Gray900";
                var sp8 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                var vtp9 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[]{e6, e7, e8, __root}, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Light"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{nameScope6, iNameScope}, dictionary);
                sp8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), vtp9);
                sp8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), vtp9);
                sp8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(673, 38)));
                object rgr1 = e3.ProvideValue(sp8);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rgr1) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rgr1, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 673, 38);
                }
                e6.Light = rgr1;
                e4.Key = "White";
                var sp10 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                var vtp11 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[]{e6, e7, e8, __root}, typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Dark"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{nameScope6, iNameScope}, dictionary);
                sp10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), vtp11);
                sp10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), vtp11);
                sp10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(673, 38)));
                object rgr2 = e4.ProvideValue(sp10);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rgr2) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rgr2, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 673, 38);
                }
                e6.Dark = rgr2;
                BindingBase b0 = AppThemeValue.Binding(rgr1, rgr2);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(b0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 673, 38);
                e7.Value = b0;
                global::Microsoft.Maui.Controls.Setter s9 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                    Value = b0
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s9, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 673, 10);
                e8.Setters.Add(s9);
                return e8;
            }

            internal object CreateUncoloredTitleLabelStyle()
            {
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension e1;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e1 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 678, 39);
                global::Microsoft.Maui.Controls.Setter e2;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e2 = new global::Microsoft.Maui.Controls.Setter(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 678, 10);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension e3;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e3 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 682, 21);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension e4;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e4 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 683, 21);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension e5;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e5 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 684, 21);
                global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension e6;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e6 = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 681, 18);
                global::Microsoft.Maui.Controls.Setter e7;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e7 = new global::Microsoft.Maui.Controls.Setter(), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 679, 10);
                global::Microsoft.Maui.Controls.Style e8;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e8 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)), new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 677, 6);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope nameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope nameScope7 = new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                e2.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
                e1.Key = "TitleFontFamily";
                var sp0 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                var vtp2 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[]{e2, e8, __root}, typeof(global::Microsoft.Maui.Controls.Setter).GetProperty("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{nameScope, iNameScope}, dictionary);
                sp0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), vtp2);
                sp0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), vtp2);
                sp0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(678, 39)));
                object rgr0 = e1.ProvideValue(sp0);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rgr0) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rgr0, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 678, 39);
                }
                e2.Value = rgr0;
                global::Microsoft.Maui.Controls.Setter s2 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = rgr0
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s2, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 678, 10);
                e8.Setters.Add(s2);
                e7.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
                e3.Key = "FontSizeLarge";
                var sp4 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                var vtp5 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[]{e6, e7, e8, __root}, typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Default"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{nameScope7, iNameScope}, dictionary);
                sp4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), vtp5);
                sp4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), vtp5);
                sp4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(682, 21)));
                object rgr3 = e3.ProvideValue(sp4);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rgr3) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rgr3, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 682, 21);
                }
                e6.Default = rgr3;
                e4.Key = "FontSizeMedium";
                var sp6 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                var vtp7 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[]{e6, e7, e8, __root}, typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Phone"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{nameScope7, iNameScope}, dictionary);
                sp6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), vtp7);
                sp6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), vtp7);
                sp6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(683, 21)));
                object rgr4 = e4.ProvideValue(sp6);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rgr4) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rgr4, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 683, 21);
                }
                e6.Phone = rgr4;
                e5.Key = "FontSizeLarge";
                var sp8 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                var vtp9 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[]{e6, e7, e8, __root}, typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Tablet"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{nameScope7, iNameScope}, dictionary);
                sp8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), vtp9);
                sp8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), vtp9);
                sp8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(684, 21)));
                object rgr5 = e5.ProvideValue(sp8);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rgr5) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rgr5, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 684, 21);
                }
                e6.Tablet = rgr5;
                var sp10 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(dictionary);
                var vtp11 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[]{e7, e8, __root}, typeof(global::Microsoft.Maui.Controls.Setter).GetProperty("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{nameScope7, iNameScope}, dictionary);
                sp10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), vtp11);
                sp10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), vtp11);
                sp10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(681, 18)));
                object rgr6 = e6.ProvideValue(sp10);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rgr6) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rgr6, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 681, 18);
                }
                e7.Value = rgr6;
                global::Microsoft.Maui.Controls.Setter s6 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                    Value = rgr6
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s6, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 679, 10);
                e8.Setters.Add(s6);
                global::Microsoft.Maui.Controls.Setter s7 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
                    Value = FontAttributes.Bold
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s7, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 688, 10);
                e8.Setters.Add(s7);
                global::Microsoft.Maui.Controls.Setter s8 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Center
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s8, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 689, 10);
                e8.Setters.Add(s8);
                global::Microsoft.Maui.Controls.Setter s9 = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Center
                };
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(s9, new global::System.Uri("Resources\\Styles\\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 690, 10);
                e8.Setters.Add(s9);
                return e8;
            }
        }
    }
}
