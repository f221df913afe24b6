namespace SelvoLio.Resources.Styles
{
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage(@"ApiDesign", @"RS0016:Add public types and members to the declared API", Justification = "Public types created by MAUI's Xaml Source Generator will not appear in PublicAPI.")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage(@"MicrosoftCodeAnalysisCorrectness", @"RS1035:Do not use APIs banned for analyzers", Justification = "XamlG has different restrictions on file access. Since it's a compile-time-only tool, this API ban is not relevant.")]
#if WINDOWS
  [global::WinRT.WinRTExposedType(typeof(global::WinRT.RenriLia_KioskVtableClasses.SelvoLio_Resources_Styles_StylesDictionaryWinRTTypeDetails))]
  [global::WinRT.WinRTRuntimeClassName("Windows.Foundation.Collections.IMap`2<String, Object>")]
#endif
  public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
  {
    private sealed partial class StyleBuilder
    {
      /// <summary>
      /// Builds the style for BorderlessEditor: font family, a font size that depends on the device
      /// idiom, and a minimum height. Every StaticResource key is looked up once, here, and the
      /// result is fixed into the style. A later change to those resources does not reach a style
      /// that has already been built. A key that cannot be found makes the StaticResource lookup
      /// throw, so the whole style fails to build.
      /// </summary>
      internal object CreateBorderlessEditorStyle()
      {
        Microsoft.Maui.Controls.Xaml.StaticResourceExtension fontFamilyResource = new Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        // The numbers record the line and column of the declaration in Styles.xaml. They are used
        // only by visual diagnostics to map runtime objects back to markup, and do not affect
        // layout.
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontFamilyResource, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1260, 39);
        Microsoft.Maui.Controls.Setter fontFamilySetter = new Microsoft.Maui.Controls.Setter();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontFamilySetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1260, 10);
        Microsoft.Maui.Controls.Xaml.StaticResourceExtension tabletFontSizeResource = new Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(tabletFontSizeResource, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 37);
        Microsoft.Maui.Controls.Xaml.StaticResourceExtension defaultFontSizeResource = new Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(defaultFontSizeResource, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 37);
        Microsoft.Maui.Controls.Xaml.StaticResourceExtension phoneFontSizeResource = new Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(phoneFontSizeResource, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 37);
        Microsoft.Maui.Controls.Xaml.OnIdiomExtension fontSizeOnIdiom = new Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontSizeOnIdiom, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 37);
        Microsoft.Maui.Controls.Setter fontSizeSetter = new Microsoft.Maui.Controls.Setter();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontSizeSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 10);
        // The setters below use Editor's bindable properties on a style targeting
        // BorderlessEditor.
        Microsoft.Maui.Controls.Style editorStyle = new Microsoft.Maui.Controls.Style(typeof(global::SelvoLio.Controls.BorderlessEditor));
        // The style's own source position points at the Style element, which is separate from the
        // positions of its setters.
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(editorStyle, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1259, 6);

        new global::Microsoft.Maui.Controls.Internals.NameScope();
        global::Microsoft.Maui.Controls.Internals.INameScope fontFamilyScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
        global::Microsoft.Maui.Controls.Internals.INameScope fontSizeScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
        new global::Microsoft.Maui.Controls.Internals.NameScope();
        // The property is set before its value is resolved. IProvideValueTarget can then report
        // which bindable property the resource is for.
        fontFamilySetter.Property = global::Microsoft.Maui.Controls.Editor.FontFamilyProperty;
        // The key is looked up in the resource dictionaries reachable from the parent chain below,
        // up to the root.
        fontFamilyResource.Key = "DefaultFontFamily";
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider fontFamilyServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(this.dictionary);
        // The chain runs Setter, then Style, then root. The target property reported to the
        // extension is Setter.Value.
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider fontFamilyTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(
        new object[] {
            fontFamilySetter,
            editorStyle,
            this.__root
        },
        typeof(global::Microsoft.Maui.Controls.Setter).GetProperty("Value"),
        new global::Microsoft.Maui.Controls.Internals.INameScope[] {
            fontFamilyScope,
            this.iNameScope
        },
        this.dictionary);
        // The same target provider serves both reference lookup and value-target queries, so both
        // see one consistent parent chain.
        fontFamilyServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), fontFamilyTarget);
        fontFamilyServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), fontFamilyTarget);
        // The line info is given to the extension so that a failed lookup can report where it was
        // declared.
        fontFamilyServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1260, 39)));
        object fontFamilyValue = fontFamilyResource.ProvideValue(fontFamilyServiceProvider);
        // The source position is recorded only when none is present. Resolved resources are shared
        // instances, so without this check every style that uses them would overwrite where the
        // value was first declared.
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(fontFamilyValue) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontFamilyValue, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1260, 39);
        fontFamilySetter.Value = fontFamilyValue;
        // A fresh Setter carrying the same resolved value is what goes into the style. The value
        // object is shared between the two setters, not copied.
        global::Microsoft.Maui.Controls.Setter fontFamilyStyleSetter = new global::Microsoft.Maui.Controls.Setter() {
          Property = global::Microsoft.Maui.Controls.Editor.FontFamilyProperty, 
          Value = fontFamilyValue
        };
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(fontFamilyStyleSetter) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontFamilyStyleSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1260, 10);
        // Setters are applied in the order they are added, so font family comes before font size
        // and height.
        editorStyle.Setters.Add(fontFamilyStyleSetter);
        fontSizeSetter.Property = global::Microsoft.Maui.Controls.Editor.FontSizeProperty;
        defaultFontSizeResource.Key = "FontSizeMedium";
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider defaultServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(this.dictionary);
        // The parent chain runs from the innermost object out to the dictionary root: OnIdiom,
        // then the Setter, then the Style, then the root. StaticResource walks this chain to find
        // resource dictionaries. Dropping the root entry would hide the app-level resources from
        // the lookup.
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider defaultTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(
        new object[] {
            fontSizeOnIdiom,
            fontSizeSetter,
            editorStyle,
            this.__root
        },
        typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Default"),
        new global::Microsoft.Maui.Controls.Internals.INameScope[] {
            fontSizeScope,
            this.iNameScope
        },
        this.dictionary);
        defaultServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), defaultTarget);
        defaultServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), defaultTarget);
        defaultServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1261, 37)));
        // The default size is resolved first. It is what every idiom without its own entry falls
        // back to.
        object defaultFontSize = defaultFontSizeResource.ProvideValue(defaultServiceProvider);
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(defaultFontSize) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(defaultFontSize, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 37);
        fontSizeOnIdiom.Default = defaultFontSize;
        // Phones are the only idiom that gets the smaller FontSizeNormal key.
        phoneFontSizeResource.Key = "FontSizeNormal";
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider phoneServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(this.dictionary);
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider phoneTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(
        new object[] {
            fontSizeOnIdiom,
            fontSizeSetter,
            editorStyle,
            this.__root
        },
        typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Phone"),
        new global::Microsoft.Maui.Controls.Internals.INameScope[] {
            fontSizeScope,
            this.iNameScope
        },
        this.dictionary);
        phoneServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), phoneTarget);
        phoneServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), phoneTarget);
        phoneServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1261, 37)));
        object phoneFontSize = phoneFontSizeResource.ProvideValue(phoneServiceProvider);
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(phoneFontSize) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(phoneFontSize, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 37);
        fontSizeOnIdiom.Phone = phoneFontSize;
        // The tablet size uses the same key as Default. Changing one of them without the other
        // makes tablets differ from desktop and the other idioms.
        tabletFontSizeResource.Key = "FontSizeMedium";
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider tabletServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(this.dictionary);
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider tabletTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(
        new object[] {
            fontSizeOnIdiom,
            fontSizeSetter,
            editorStyle,
            this.__root
        },
        typeof(global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Tablet"),
        new global::Microsoft.Maui.Controls.Internals.INameScope[] {
            fontSizeScope,
            this.iNameScope
        },
        this.dictionary);
        tabletServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), tabletTarget);
        tabletServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), tabletTarget);
        tabletServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1261, 37)));
        object tabletFontSize = tabletFontSizeResource.ProvideValue(tabletServiceProvider);
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(tabletFontSize) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(tabletFontSize, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 37);
        fontSizeOnIdiom.Tablet = tabletFontSize;
        // This provider targets Setter.Value, because the OnIdiom result, not a single resource,
        // becomes the setter's value.
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider fontSizeServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(this.dictionary);
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider fontSizeTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(
        new object[] {
            fontSizeSetter,
            editorStyle,
            this.__root
        },
        typeof(global::Microsoft.Maui.Controls.Setter).GetProperty("Value"),
        new global::Microsoft.Maui.Controls.Internals.INameScope[] {
            fontSizeScope,
            this.iNameScope
        },
        this.dictionary);
        fontSizeServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), fontSizeTarget);
        fontSizeServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), fontSizeTarget);
        fontSizeServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1261, 37)));
        // The OnIdiom extension is evaluated only after Default, Phone and Tablet have all been
        // assigned above. If this call moves earlier, the unset idioms stay null and the setter
        // gets no usable size. Phone resolves to FontSizeNormal. Tablet and Default both resolve
        // to FontSizeMedium. Any other idiom, such as desktop, falls back to Default and so also
        // gets FontSizeMedium.
        object fontSizeValue = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)fontSizeOnIdiom).ProvideValue(fontSizeServiceProvider);
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(fontSizeValue) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontSizeValue, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 37);
        // The value produced by the idiom extension is the size for the current device, chosen at
        // this point.
        fontSizeSetter.Value = fontSizeValue;
        global::Microsoft.Maui.Controls.Setter fontSizeStyleSetter = new global::Microsoft.Maui.Controls.Setter() {
          Property = global::Microsoft.Maui.Controls.Editor.FontSizeProperty, 
          Value = fontSizeValue
        };
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(fontSizeStyleSetter) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontSizeStyleSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1261, 10);
        // The font size setter is added after font family. Both are needed before the height
        // setter.
        editorStyle.Setters.Add(fontSizeStyleSetter);
        // The value is boxed as a double because MinimumHeightRequestProperty is double-typed. An
        // int literal here would not match the property type. The 80 is in device-independent
        // units.
        global::Microsoft.Maui.Controls.Setter minimumHeightSetter = new global::Microsoft.Maui.Controls.Setter() {
          Property = global::Microsoft.Maui.Controls.VisualElement.MinimumHeightRequestProperty, 
          Value = 80D
        };
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(minimumHeightSetter) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(minimumHeightSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1262, 10);
        editorStyle.Setters.Add(minimumHeightSetter);
        // The style is returned as object. Callers receive a fully populated Style whose setters
        // hold already-resolved values.
        return editorStyle;
      }

      /// <summary>
      /// Builds the Label style: bold text, the FontSizeNormal size, and a grey text colour that
      /// follows the app theme. The same rules apply as in the editor style. Each key is resolved
      /// once at build time, and a missing key throws.
      /// </summary>
      internal object CreateBoldGreyLabelStyle()
      {
        Microsoft.Maui.Controls.Xaml.StaticResourceExtension fontSizeResource = new Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontSizeResource, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1269, 37);
        Microsoft.Maui.Controls.Setter fontSizeSetter = new Microsoft.Maui.Controls.Setter();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontSizeSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1269, 10);
        Microsoft.Maui.Controls.Xaml.StaticResourceExtension lightColorResource = new Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(lightColorResource, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1270, 38);
        Microsoft.Maui.Controls.Xaml.StaticResourceExtension darkColorResource = new Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(darkColorResource, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1270, 38);
        Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension textColorTheme = new Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(textColorTheme, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1270, 38);
        Microsoft.Maui.Controls.Setter textColorSetter = new Microsoft.Maui.Controls.Setter();
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(textColorSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1270, 10);
        // Only Label gets this style. It uses Label's own bindable properties for every setter.
        Microsoft.Maui.Controls.Style labelStyle = new Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
        Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(labelStyle, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1267, 6);

        new global::Microsoft.Maui.Controls.Internals.NameScope();
        new global::Microsoft.Maui.Controls.Internals.NameScope();
        global::Microsoft.Maui.Controls.Internals.INameScope fontSizeScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
        global::Microsoft.Maui.Controls.Internals.INameScope textColorScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
        // The enum value is boxed to match the object-typed Setter.Value. Bold is set before size
        // and colour, following the order in which the setters are applied.
        global::Microsoft.Maui.Controls.Setter fontAttributesSetter = new global::Microsoft.Maui.Controls.Setter() {
          Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty, 
          Value = FontAttributes.Bold
        };
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(fontAttributesSetter) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontAttributesSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1268, 10);
        labelStyle.Setters.Add(fontAttributesSetter);
        fontSizeSetter.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
        // The label size uses the same key the editor style uses on phones. Changing
        // FontSizeNormal affects both.
        fontSizeResource.Key = "FontSizeNormal";
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider fontSizeServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(this.dictionary);
        // The chain is Setter, then Style, then root. The target property is Setter.Value.
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider fontSizeTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(
        new object[] {
            fontSizeSetter,
            labelStyle,
            this.__root
        },
        typeof(global::Microsoft.Maui.Controls.Setter).GetProperty("Value"),
        new global::Microsoft.Maui.Controls.Internals.INameScope[] {
            fontSizeScope,
            this.iNameScope
        },
        this.dictionary);
        fontSizeServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), fontSizeTarget);
        fontSizeServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), fontSizeTarget);
        fontSizeServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1269, 37)));
        object fontSizeValue = fontSizeResource.ProvideValue(fontSizeServiceProvider);
        // As with the editor values, an existing source position on a shared resource is left
        // untouched.
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(fontSizeValue) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontSizeValue, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1269, 37);
        fontSizeSetter.Value = fontSizeValue;
        // The setter added to the style shares the resolved size object with the setter above.
        global::Microsoft.Maui.Controls.Setter fontSizeStyleSetter = new global::Microsoft.Maui.Controls.Setter() {
          Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, 
          Value = fontSizeValue
        };
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(fontSizeStyleSetter) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(fontSizeStyleSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1269, 10);
        labelStyle.Setters.Add(fontSizeStyleSetter);
        textColorSetter.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
        lightColorResource.Key = "Gray500";
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider lightServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(this.dictionary);
        // The parent chain is AppThemeBinding, then Setter, then Style, then root, so the resource
        // lookup can reach the app dictionaries through the root. The target property is reported
        // as Light.
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider lightTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(
        new object[] {
            textColorTheme,
            textColorSetter,
            labelStyle,
            this.__root
        },
        typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Light"),
        new global::Microsoft.Maui.Controls.Internals.INameScope[] {
            textColorScope,
            this.iNameScope
        },
        this.dictionary);
        lightServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), lightTarget);
        lightServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), lightTarget);
        lightServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1270, 38)));
        object lightColor = lightColorResource.ProvideValue(lightServiceProvider);
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(lightColor) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(lightColor, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1270, 38);
        // This light value is copied into the AppThemeBinding below. The extension object itself
        // is not what ends up in the style.
        textColorTheme.Light = lightColor;
        darkColorResource.Key = "Gray300";
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider darkServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider(this.dictionary);
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider darkTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(
        new object[] {
            textColorTheme,
            textColorSetter,
            labelStyle,
            this.__root
        },
        typeof(global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension).GetProperty("Dark"),
        new global::Microsoft.Maui.Controls.Internals.INameScope[] {
            textColorScope,
            this.iNameScope
        },
        this.dictionary);
        darkServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), darkTarget);
        darkServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), darkTarget);
        darkServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1270, 38)));
        object darkColor = darkColorResource.ProvideValue(darkServiceProvider);
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(darkColor) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(darkColor, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1270, 38);
        // As with Light, this dark value is read only through the AppThemeBinding built next.
        textColorTheme.Dark = darkColor;
        // An AppThemeBinding is stored instead of a single colour, so labels switch between
        // Gray500 in the light theme and Gray300 in the dark theme at run time without the style
        // being rebuilt. Both Light and Dark must already be resolved before this object is
        // created.
        BindingBase textColorBinding = AppThemeValue.Binding(lightColor, darkColor);
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(textColorBinding) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(textColorBinding, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1270, 38);
        // The one binding instance is shared by both setters.
        textColorSetter.Value = textColorBinding;
        // The setter that goes into the style holds the binding object itself, not a resolved
        // colour. The theme is chosen when the style is applied, not here.
        global::Microsoft.Maui.Controls.Setter textColorStyleSetter = new global::Microsoft.Maui.Controls.Setter() {
          Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, 
          Value = textColorBinding
        };
        if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(textColorStyleSetter) == null)
          global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(textColorStyleSetter, new global::System.Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 1270, 10);
        labelStyle.Setters.Add(textColorStyleSetter);
        // The style is returned with three setters in fixed order: attributes, then size, then
        // colour.
        return labelStyle;
      }

    }

  }
}
