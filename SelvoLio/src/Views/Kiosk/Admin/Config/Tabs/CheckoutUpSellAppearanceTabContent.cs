/*
 * Builds a scrollable editor bound to the view model's checkout up-sell appearance settings.
 */
namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;


public partial class CheckoutUpSellAppearanceTabContent : global::Microsoft.Maui.Controls.ScrollView
{
	/// <summary>
	/// Each binding yields no value, and ignores edits, while any object on its path is null.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private void InitializeComponent()
	{
		this.SetValue(global::Microsoft.Maui.Controls.ScrollView.PaddingProperty, new global::Microsoft.Maui.Thickness(15.0000));
		var __mauiInternal_namescope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, __mauiInternal_namescope);
		var VerticalStackLayout = new global::Microsoft.Maui.Controls.VerticalStackLayout();
		((global::Microsoft.Maui.Controls.Element) VerticalStackLayout).transientNamescope = __mauiInternal_namescope;
		VerticalStackLayout.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
		VerticalStackLayout.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 20.0000);
		var ProductGridLbl = new global::Microsoft.Maui.Controls.Label();
		((global::Microsoft.Maui.Controls.Element) ProductGridLbl).transientNamescope = __mauiInternal_namescope;
		ProductGridLbl.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Colonnes");
		ProductGridLbl.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 13.0000);
		ProductGridLbl.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
		ProductGridLbl.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0.0000, 10.0000, 0.0000, 5.0000));
		VerticalStackLayout.Children.Add(ProductGridLbl);
		var ProductColumns = new global::SelvoLio.Views.UIChoiceEntryView();
		((global::Microsoft.Maui.Controls.Element) ProductColumns).transientNamescope = __mauiInternal_namescope;
		ProductColumns.SetValue(global::SelvoLio.Views.UIChoiceEntryView.LabelTextProperty, "Nombre de colonnes");
		ProductColumns.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 45.0000);
		ProductColumns.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0.0000, 0.0000, 0.0000, 10.0000));
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths1 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "ProductColumns") };
		var BindingExtension0 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension0.StringFormat = "{0}";
		BindingExtension0.Path = "KioskAppearanceConfig.CheckoutUpSell.ProductColumns";
		BindingExtension0.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.Int32?>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.ProductColumns, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.ProductColumns = _v; },
			bindingPaths1
			);
		BindingExtension0.TypedBinding.StringFormat = BindingExtension0.StringFormat;
		ProductColumns.SetBinding(global::SelvoLio.Views.UIChoiceEntryView.TextProperty, BindingExtension0.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths2 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "SelectProductColumnsCheckoutUpSellCommand") };
		var BindingExtension1 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension1.Path = "SelectProductColumnsCheckoutUpSellCommand";
		BindingExtension1.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
			_s => (_s.SelectProductColumnsCheckoutUpSellCommand, true),
			null,
			bindingPaths2
			);
		ProductColumns.SetBinding(global::SelvoLio.Views.UIChoiceEntryView.AdvanceCommandProperty, BindingExtension1.TypedBinding);
		VerticalStackLayout.Children.Add(ProductColumns);
		var Title = new global::SelvoLio.Views.UITextEntryView();
		((global::Microsoft.Maui.Controls.Element) Title).transientNamescope = __mauiInternal_namescope;
		Title.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0.0000, 0.0000, 0.0000, 14.0000));
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths3 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUITextConfigurationCommand") };
		var BindingExtension2 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension2.Path = "OpenUITextConfigurationCommand";
		BindingExtension2.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UITextConfig>>(
			_s => (_s.OpenUITextConfigurationCommand, true),
			null,
			bindingPaths3
			);
		Title.SetBinding(global::SelvoLio.Views.UITextEntryView.KeyboardCommandProperty, BindingExtension2.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths4 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "Title") };
		var BindingExtension3 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension3.Path = "KioskAppearanceConfig.CheckoutUpSell.Title";
		BindingExtension3.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UITextConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.Title, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.Title = _v; },
			bindingPaths4
			);
		Title.SetBinding(global::SelvoLio.Views.UITextEntryView.KeyboardCommandParameterProperty, BindingExtension3.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths5 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "Title") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.Title, "ConfigName") };
		var BindingExtension4 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension4.Path = "KioskAppearanceConfig.CheckoutUpSell.Title.ConfigName";
		BindingExtension4.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.String>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.Title is { } _p ? (_p.ConfigName, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.Title is { } _p) _p.ConfigName = _v; },
			bindingPaths5
			);
		Title.SetBinding(global::SelvoLio.Views.UITextEntryView.LabelTextProperty, BindingExtension4.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths6 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "Title") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.Title, "Text") };
		var BindingExtension5 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension5.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
		BindingExtension5.Path = "KioskAppearanceConfig.CheckoutUpSell.Title.Text";
		BindingExtension5.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.String>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.Title is { } _p ? (_p.Text, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.Title is { } _p) _p.Text = _v; },
			bindingPaths6
			);
		BindingExtension5.TypedBinding.Mode = BindingExtension5.Mode;
		Title.SetBinding(global::SelvoLio.Views.UITextEntryView.TextProperty, BindingExtension5.TypedBinding);
		VerticalStackLayout.Children.Add(Title);
		var ProjectOverlayLbl = new global::Microsoft.Maui.Controls.Label();
		((global::Microsoft.Maui.Controls.Element) ProjectOverlayLbl).transientNamescope = __mauiInternal_namescope;
		var LabelFieldStyle = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
		LabelFieldStyle.Key = "LabelFieldStyle";
		var LabelFieldStyleServiceProvider = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
		var LabelFieldStyleValueTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[] { ProjectOverlayLbl, VerticalStackLayout, this }, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[] { __mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope }, this);
		LabelFieldStyleServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), LabelFieldStyleValueTarget);
		LabelFieldStyleServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), LabelFieldStyleValueTarget);
		LabelFieldStyleServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IRootObjectProvider), LabelFieldStyleValueTarget);
		LabelFieldStyleServiceProvider.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(29, 16)));
		var VisualElement_Style_Property_Value = LabelFieldStyle.ProvideValue(LabelFieldStyleServiceProvider);
		ProjectOverlayLbl.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, VisualElement_Style_Property_Value);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths7 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "OverlayBorder") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.OverlayBorder, "ConfigName") };
		var BindingExtension6 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension6.Path = "KioskAppearanceConfig.CheckoutUpSell.OverlayBorder.ConfigName";
		BindingExtension6.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.String>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.OverlayBorder is { } _p ? (_p.ConfigName, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.OverlayBorder is { } _p) _p.ConfigName = _v; },
			bindingPaths7
			);
		ProjectOverlayLbl.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, BindingExtension6.TypedBinding);
		VerticalStackLayout.Children.Add(ProjectOverlayLbl);
		var ProjectOverlay = new global::SelvoLio.Views.UIBorderConfigEntryView();
		((global::Microsoft.Maui.Controls.Element) ProjectOverlay).transientNamescope = __mauiInternal_namescope;
		ProjectOverlay.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10.0000, 0.0000, 0.0000, 10.0000));
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths8 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUIBorderConfigurationCommand") };
		var BindingExtension7 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension7.Path = "OpenUIBorderConfigurationCommand";
		BindingExtension7.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIBorderConfig>>(
			_s => (_s.OpenUIBorderConfigurationCommand, true),
			null,
			bindingPaths8
			);
		ProjectOverlay.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.AdvanceCommandProperty, BindingExtension7.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths9 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "OverlayBorder") };
		var BindingExtension8 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension8.Path = "KioskAppearanceConfig.CheckoutUpSell.OverlayBorder";
		BindingExtension8.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.OverlayBorder, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.OverlayBorder = _v; },
			bindingPaths9
			);
		ProjectOverlay.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.AdvanceCommandParameterProperty, BindingExtension8.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths10 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "OverlayBorder") };
		var BindingExtension9 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension9.Path = "KioskAppearanceConfig.CheckoutUpSell.OverlayBorder";
		BindingExtension9.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.OverlayBorder, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.OverlayBorder = _v; },
			bindingPaths10
			);
		ProjectOverlay.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.BorderConfigProperty, BindingExtension9.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths11 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "OverlayBorder") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.OverlayBorder, "Capacity") };
		var BindingExtension10 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension10.Path = "KioskAppearanceConfig.CheckoutUpSell.OverlayBorder.Capacity";
		BindingExtension10.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderCapacity>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.OverlayBorder is { } _p ? (_p.Capacity, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.OverlayBorder is { } _p) _p.Capacity = _v; },
			bindingPaths11
			);
		ProjectOverlay.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.CapacityProperty, BindingExtension10.TypedBinding);
		ProjectOverlay.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
		ProjectOverlay.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MaximumBorderViewHeightRequestProperty, 80.0000);
		ProjectOverlay.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MaximumBorderViewWidthRequestProperty, 200.0000);
		ProjectOverlay.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MinimumBorderViewHeightRequestProperty, 80.0000);
		ProjectOverlay.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MinimumBorderViewWidthRequestProperty, 200.0000);
		VerticalStackLayout.Children.Add(ProjectOverlay);
		var HeaderPanelLbl = new global::Microsoft.Maui.Controls.Label();
		((global::Microsoft.Maui.Controls.Element) HeaderPanelLbl).transientNamescope = __mauiInternal_namescope;
		var LabelFieldStyle4 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
		LabelFieldStyle4.Key = "LabelFieldStyle";
		var LabelFieldStyleServiceProvider4 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
		var LabelFieldStyleValueTarget4 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[] { HeaderPanelLbl, VerticalStackLayout, this }, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[] { __mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope }, this);
		LabelFieldStyleServiceProvider4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), LabelFieldStyleValueTarget4);
		LabelFieldStyleServiceProvider4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), LabelFieldStyleValueTarget4);
		LabelFieldStyleServiceProvider4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IRootObjectProvider), LabelFieldStyleValueTarget4);
		LabelFieldStyleServiceProvider4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(43, 16)));
		var VisualElement_Style_Property_Value4 = LabelFieldStyle4.ProvideValue(LabelFieldStyleServiceProvider4);
		HeaderPanelLbl.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, VisualElement_Style_Property_Value4);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths12 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "HeaderPanel") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.HeaderPanel, "ConfigName") };
		var BindingExtension11 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension11.Path = "KioskAppearanceConfig.CheckoutUpSell.HeaderPanel.ConfigName";
		BindingExtension11.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.String>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.HeaderPanel is { } _p ? (_p.ConfigName, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.HeaderPanel is { } _p) _p.ConfigName = _v; },
			bindingPaths12
			);
		HeaderPanelLbl.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, BindingExtension11.TypedBinding);
		VerticalStackLayout.Children.Add(HeaderPanelLbl);
		var HeaderPanel = new global::SelvoLio.Views.UIBorderConfigEntryView();
		((global::Microsoft.Maui.Controls.Element) HeaderPanel).transientNamescope = __mauiInternal_namescope;
		HeaderPanel.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10.0000, 0.0000, 0.0000, 10.0000));
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths13 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUIBorderConfigurationCommand") };
		var BindingExtension12 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension12.Path = "OpenUIBorderConfigurationCommand";
		BindingExtension12.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIBorderConfig>>(
			_s => (_s.OpenUIBorderConfigurationCommand, true),
			null,
			bindingPaths13
			);
		HeaderPanel.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.AdvanceCommandProperty, BindingExtension12.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths14 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "HeaderPanel") };
		var BindingExtension13 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension13.Path = "KioskAppearanceConfig.CheckoutUpSell.HeaderPanel";
		BindingExtension13.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.HeaderPanel, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.HeaderPanel = _v; },
			bindingPaths14
			);
		HeaderPanel.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.AdvanceCommandParameterProperty, BindingExtension13.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths15 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "HeaderPanel") };
		var BindingExtension14 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension14.Path = "KioskAppearanceConfig.CheckoutUpSell.HeaderPanel";
		BindingExtension14.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.HeaderPanel, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.HeaderPanel = _v; },
			bindingPaths15
			);
		HeaderPanel.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.BorderConfigProperty, BindingExtension14.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths16 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "HeaderPanel") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.HeaderPanel, "Capacity") };
		var BindingExtension15 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension15.Path = "KioskAppearanceConfig.CheckoutUpSell.HeaderPanel.Capacity";
		BindingExtension15.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderCapacity>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.HeaderPanel is { } _p ? (_p.Capacity, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.HeaderPanel is { } _p) _p.Capacity = _v; },
			bindingPaths16
			);
		HeaderPanel.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.CapacityProperty, BindingExtension15.TypedBinding);
		HeaderPanel.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
		HeaderPanel.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MaximumBorderViewHeightRequestProperty, 80.0000);
		HeaderPanel.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MaximumBorderViewWidthRequestProperty, 200.0000);
		HeaderPanel.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MinimumBorderViewHeightRequestProperty, 80.0000);
		HeaderPanel.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MinimumBorderViewWidthRequestProperty, 200.0000);
		VerticalStackLayout.Children.Add(HeaderPanel);
		var SubSectionInfoMp = new global::Microsoft.Maui.Controls.Label();
		((global::Microsoft.Maui.Controls.Element) SubSectionInfoMp).transientNamescope = __mauiInternal_namescope;
		var LabelFieldStyle0 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
		LabelFieldStyle0.Key = "LabelFieldStyle";
		var LabelFieldStyleServiceProvider0 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
		var LabelFieldStyleValueTarget0 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[] { SubSectionInfoMp, VerticalStackLayout, this }, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[] { __mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope }, this);
		LabelFieldStyleServiceProvider0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), LabelFieldStyleValueTarget0);
		LabelFieldStyleServiceProvider0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), LabelFieldStyleValueTarget0);
		LabelFieldStyleServiceProvider0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IRootObjectProvider), LabelFieldStyleValueTarget0);
		LabelFieldStyleServiceProvider0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(57, 16)));
		var VisualElement_Style_Property_Value0 = LabelFieldStyle0.ProvideValue(LabelFieldStyleServiceProvider0);
		SubSectionInfoMp.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, VisualElement_Style_Property_Value0);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths17 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "BodyPanel") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.BodyPanel, "ConfigName") };
		var BindingExtension16 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension16.Path = "KioskAppearanceConfig.CheckoutUpSell.BodyPanel.ConfigName";
		BindingExtension16.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.String>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.BodyPanel is { } _p ? (_p.ConfigName, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.BodyPanel is { } _p) _p.ConfigName = _v; },
			bindingPaths17
			);
		SubSectionInfoMp.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, BindingExtension16.TypedBinding);
		VerticalStackLayout.Children.Add(SubSectionInfoMp);
		var SubSectionInfoLogin = new global::SelvoLio.Views.UIBorderConfigEntryView();
		((global::Microsoft.Maui.Controls.Element) SubSectionInfoLogin).transientNamescope = __mauiInternal_namescope;
		SubSectionInfoLogin.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10.0000, 0.0000, 0.0000, 10.0000));
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths18 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUIBorderConfigurationCommand") };
		var BindingExtension17 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension17.Path = "OpenUIBorderConfigurationCommand";
		BindingExtension17.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIBorderConfig>>(
			_s => (_s.OpenUIBorderConfigurationCommand, true),
			null,
			bindingPaths18
			);
		SubSectionInfoLogin.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.AdvanceCommandProperty, BindingExtension17.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths19 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "BodyPanel") };
		var BindingExtension18 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension18.Path = "KioskAppearanceConfig.CheckoutUpSell.BodyPanel";
		BindingExtension18.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.BodyPanel, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.BodyPanel = _v; },
			bindingPaths19
			);
		SubSectionInfoLogin.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.AdvanceCommandParameterProperty, BindingExtension18.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths20 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "BodyPanel") };
		var BindingExtension19 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension19.Path = "KioskAppearanceConfig.CheckoutUpSell.BodyPanel";
		BindingExtension19.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.BodyPanel, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.BodyPanel = _v; },
			bindingPaths20
			);
		SubSectionInfoLogin.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.BorderConfigProperty, BindingExtension19.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths21 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "BodyPanel") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.BodyPanel, "Capacity") };
		var BindingExtension20 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension20.Path = "KioskAppearanceConfig.CheckoutUpSell.BodyPanel.Capacity";
		BindingExtension20.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderCapacity>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.BodyPanel is { } _p ? (_p.Capacity, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.BodyPanel is { } _p) _p.Capacity = _v; },
			bindingPaths21
			);
		SubSectionInfoLogin.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.CapacityProperty, BindingExtension20.TypedBinding);
		SubSectionInfoLogin.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
		SubSectionInfoLogin.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MaximumBorderViewHeightRequestProperty, 80.0000);
		SubSectionInfoLogin.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MaximumBorderViewWidthRequestProperty, 200.0000);
		SubSectionInfoLogin.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MinimumBorderViewHeightRequestProperty, 80.0000);
		SubSectionInfoLogin.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MinimumBorderViewWidthRequestProperty, 200.0000);
		VerticalStackLayout.Children.Add(SubSectionInfoLogin);
		var LocationUnderlineTxtPositionInfoLbl = new global::Microsoft.Maui.Controls.Label();
		((global::Microsoft.Maui.Controls.Element) LocationUnderlineTxtPositionInfoLbl).transientNamescope = __mauiInternal_namescope;
		var LabelFieldStyle1 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
		LabelFieldStyle1.Key = "LabelFieldStyle";
		var LabelFieldStyleServiceProvider1 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
		var LabelFieldStyleValueTarget1 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[] { LocationUnderlineTxtPositionInfoLbl, VerticalStackLayout, this }, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[] { __mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope }, this);
		LabelFieldStyleServiceProvider1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), LabelFieldStyleValueTarget1);
		LabelFieldStyleServiceProvider1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), LabelFieldStyleValueTarget1);
		LabelFieldStyleServiceProvider1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IRootObjectProvider), LabelFieldStyleValueTarget1);
		LabelFieldStyleServiceProvider1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(71, 16)));
		var VisualElement_Style_Property_Value1 = LabelFieldStyle1.ProvideValue(LabelFieldStyleServiceProvider1);
		LocationUnderlineTxtPositionInfoLbl.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, VisualElement_Style_Property_Value1);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths22 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "CenterPanel") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.CenterPanel, "ConfigName") };
		var BindingExtension21 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension21.Path = "KioskAppearanceConfig.CheckoutUpSell.CenterPanel.ConfigName";
		BindingExtension21.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.String>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.CenterPanel is { } _p ? (_p.ConfigName, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.CenterPanel is { } _p) _p.ConfigName = _v; },
			bindingPaths22
			);
		LocationUnderlineTxtPositionInfoLbl.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, BindingExtension21.TypedBinding);
		VerticalStackLayout.Children.Add(LocationUnderlineTxtPositionInfoLbl);
		var LocationUnderlineTxtPositionInfo = new global::SelvoLio.Views.UIBorderConfigEntryView();
		((global::Microsoft.Maui.Controls.Element) LocationUnderlineTxtPositionInfo).transientNamescope = __mauiInternal_namescope;
		LocationUnderlineTxtPositionInfo.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10.0000, 0.0000, 0.0000, 10.0000));
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths23 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUIBorderConfigurationCommand") };
		var BindingExtension22 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension22.Path = "OpenUIBorderConfigurationCommand";
		BindingExtension22.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIBorderConfig>>(
			_s => (_s.OpenUIBorderConfigurationCommand, true),
			null,
			bindingPaths23
			);
		LocationUnderlineTxtPositionInfo.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.AdvanceCommandProperty, BindingExtension22.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths24 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "CenterPanel") };
		var BindingExtension23 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension23.Path = "KioskAppearanceConfig.CheckoutUpSell.CenterPanel";
		BindingExtension23.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.CenterPanel, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.CenterPanel = _v; },
			bindingPaths24
			);
		LocationUnderlineTxtPositionInfo.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.AdvanceCommandParameterProperty, BindingExtension23.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths25 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "CenterPanel") };
		var BindingExtension24 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension24.Path = "KioskAppearanceConfig.CheckoutUpSell.CenterPanel";
		BindingExtension24.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.CenterPanel, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.CenterPanel = _v; },
			bindingPaths25
			);
		LocationUnderlineTxtPositionInfo.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.BorderConfigProperty, BindingExtension24.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths26 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "CenterPanel") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.CenterPanel, "Capacity") };
		var BindingExtension25 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension25.Path = "KioskAppearanceConfig.CheckoutUpSell.CenterPanel.Capacity";
		BindingExtension25.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderCapacity>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.CenterPanel is { } _p ? (_p.Capacity, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.CenterPanel is { } _p) _p.Capacity = _v; },
			bindingPaths26
			);
		LocationUnderlineTxtPositionInfo.SetBinding(global::SelvoLio.Views.UIBorderConfigEntryView.CapacityProperty, BindingExtension25.TypedBinding);
		LocationUnderlineTxtPositionInfo.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
		LocationUnderlineTxtPositionInfo.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MaximumBorderViewHeightRequestProperty, 80.0000);
		LocationUnderlineTxtPositionInfo.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MaximumBorderViewWidthRequestProperty, 200.0000);
		LocationUnderlineTxtPositionInfo.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MinimumBorderViewHeightRequestProperty, 80.0000);
		LocationUnderlineTxtPositionInfo.SetValue(global::SelvoLio.Views.UIBorderConfigEntryView.MinimumBorderViewWidthRequestProperty, 200.0000);
		VerticalStackLayout.Children.Add(LocationUnderlineTxtPositionInfo);
		var LocationUnderline = new global::Microsoft.Maui.Controls.Label();
		((global::Microsoft.Maui.Controls.Element) LocationUnderline).transientNamescope = __mauiInternal_namescope;
		var LabelFieldStyle2 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
		LabelFieldStyle2.Key = "LabelFieldStyle";
		var LabelFieldStyleServiceProvider2 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
		var LabelFieldStyleValueTarget2 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[] { LocationUnderline, VerticalStackLayout, this }, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[] { __mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope }, this);
		LabelFieldStyleServiceProvider2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), LabelFieldStyleValueTarget2);
		LabelFieldStyleServiceProvider2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), LabelFieldStyleValueTarget2);
		LabelFieldStyleServiceProvider2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IRootObjectProvider), LabelFieldStyleValueTarget2);
		LabelFieldStyleServiceProvider2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(85, 16)));
		var VisualElement_Style_Property_Value2 = LabelFieldStyle2.ProvideValue(LabelFieldStyleServiceProvider2);
		LocationUnderline.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, VisualElement_Style_Property_Value2);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths27 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "DeclineButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton, "ConfigName") };
		var BindingExtension26 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension26.Path = "KioskAppearanceConfig.CheckoutUpSell.DeclineButton.ConfigName";
		BindingExtension26.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.String>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p ? (_p.ConfigName, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p) _p.ConfigName = _v; },
			bindingPaths27
			);
		LocationUnderline.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, BindingExtension26.TypedBinding);
		VerticalStackLayout.Children.Add(LocationUnderline);
		var LocationUnderlineTxtPosition = new global::SelvoLio.Views.UIButtonConfigEntryView();
		((global::Microsoft.Maui.Controls.Element) LocationUnderlineTxtPosition).transientNamescope = __mauiInternal_namescope;
		LocationUnderlineTxtPosition.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0.0000, 4.0000, 0.0000, 24.0000));
		LocationUnderlineTxtPosition.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
		LocationUnderlineTxtPosition.SetValue(global::SelvoLio.Views.UIButtonConfigEntryView.MaximumButtonViewHeightRequestProperty, 260.0000);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths28 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "DeclineButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton, "Capacity") };
		var BindingExtension27 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension27.Path = "KioskAppearanceConfig.CheckoutUpSell.DeclineButton.Capacity";
		BindingExtension27.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIButtonCapacity>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p ? (_p.Capacity, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p) _p.Capacity = _v; },
			bindingPaths28
			);
		LocationUnderlineTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.CapacityProperty, BindingExtension27.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths29 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUIBorderConfigurationCommand") };
		var BindingExtension28 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension28.Path = "OpenUIBorderConfigurationCommand";
		BindingExtension28.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIBorderConfig>>(
			_s => (_s.OpenUIBorderConfigurationCommand, true),
			null,
			bindingPaths29
			);
		LocationUnderlineTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.BorderCommandProperty, BindingExtension28.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths30 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "DeclineButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton, "Border") };
		var BindingExtension29 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension29.Path = "KioskAppearanceConfig.CheckoutUpSell.DeclineButton.Border";
		BindingExtension29.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p ? (_p.Border, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p) _p.Border = _v; },
			bindingPaths30
			);
		LocationUnderlineTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.BorderCommandParameterProperty, BindingExtension29.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths31 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "DeclineButton") };
		var BindingExtension30 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension30.Path = "KioskAppearanceConfig.CheckoutUpSell.DeclineButton";
		BindingExtension30.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIButtonConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.DeclineButton, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.DeclineButton = _v; },
			bindingPaths31
			);
		LocationUnderlineTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.ButtonConfigProperty, BindingExtension30.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths32 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUIImageConfigurationCommand") };
		var BindingExtension31 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension31.Path = "OpenUIImageConfigurationCommand";
		BindingExtension31.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIImageConfig>>(
			_s => (_s.OpenUIImageConfigurationCommand, true),
			null,
			bindingPaths32
			);
		LocationUnderlineTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.ImageCommandProperty, BindingExtension31.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths33 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "DeclineButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton, "Image") };
		var BindingExtension32 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension32.Path = "KioskAppearanceConfig.CheckoutUpSell.DeclineButton.Image";
		BindingExtension32.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIImageConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p ? (_p.Image, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p) _p.Image = _v; },
			bindingPaths33
			);
		LocationUnderlineTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.ImageCommandParameterProperty, BindingExtension32.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths34 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUITextConfigurationCommand") };
		var BindingExtension33 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension33.Path = "OpenUITextConfigurationCommand";
		BindingExtension33.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UITextConfig>>(
			_s => (_s.OpenUITextConfigurationCommand, true),
			null,
			bindingPaths34
			);
		LocationUnderlineTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.TextCommandProperty, BindingExtension33.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths35 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "DeclineButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton, "Text") };
		var BindingExtension34 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension34.Path = "KioskAppearanceConfig.CheckoutUpSell.DeclineButton.Text";
		BindingExtension34.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UITextConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p ? (_p.Text, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.DeclineButton is { } _p) _p.Text = _v; },
			bindingPaths35
			);
		LocationUnderlineTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.TextCommandParameterProperty, BindingExtension34.TypedBinding);
		VerticalStackLayout.Children.Add(LocationUnderlineTxtPosition);
		var ValidationTxtPositionInfoLbl = new global::Microsoft.Maui.Controls.Label();
		((global::Microsoft.Maui.Controls.Element) ValidationTxtPositionInfoLbl).transientNamescope = __mauiInternal_namescope;
		var LabelFieldStyle3 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
		LabelFieldStyle3.Key = "LabelFieldStyle";
		var LabelFieldStyleServiceProvider3 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
		var LabelFieldStyleValueTarget3 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[] { ValidationTxtPositionInfoLbl, VerticalStackLayout, this }, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[] { __mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope ,__mauiInternal_namescope }, this);
		LabelFieldStyleServiceProvider3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), LabelFieldStyleValueTarget3);
		LabelFieldStyleServiceProvider3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), LabelFieldStyleValueTarget3);
		LabelFieldStyleServiceProvider3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IRootObjectProvider), LabelFieldStyleValueTarget3);
		LabelFieldStyleServiceProvider3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(100, 16)));
		var VisualElement_Style_Property_Value3 = LabelFieldStyle3.ProvideValue(LabelFieldStyleServiceProvider3);
		ValidationTxtPositionInfoLbl.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, VisualElement_Style_Property_Value3);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths36 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "ProductItemButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton, "ConfigName") };
		var BindingExtension35 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension35.Path = "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.ConfigName";
		BindingExtension35.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::System.String>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p ? (_p.ConfigName, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p) _p.ConfigName = _v; },
			bindingPaths36
			);
		ValidationTxtPositionInfoLbl.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, BindingExtension35.TypedBinding);
		VerticalStackLayout.Children.Add(ValidationTxtPositionInfoLbl);
		var ValidationTxtPosition = new global::SelvoLio.Views.UIButtonConfigEntryView();
		((global::Microsoft.Maui.Controls.Element) ValidationTxtPosition).transientNamescope = __mauiInternal_namescope;
		ValidationTxtPosition.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0.0000, 4.0000, 0.0000, 24.0000));
		ValidationTxtPosition.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
		ValidationTxtPosition.SetValue(global::SelvoLio.Views.UIButtonConfigEntryView.MaximumButtonViewHeightRequestProperty, 260.0000);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths37 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "ProductItemButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton, "Capacity") };
		var BindingExtension36 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension36.Path = "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.Capacity";
		BindingExtension36.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIButtonCapacity>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p ? (_p.Capacity, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p) _p.Capacity = _v; },
			bindingPaths37
			);
		ValidationTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.CapacityProperty, BindingExtension36.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths38 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUIBorderConfigurationCommand") };
		var BindingExtension37 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension37.Path = "OpenUIBorderConfigurationCommand";
		BindingExtension37.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIBorderConfig>>(
			_s => (_s.OpenUIBorderConfigurationCommand, true),
			null,
			bindingPaths38
			);
		ValidationTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.BorderCommandProperty, BindingExtension37.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths39 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "ProductItemButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton, "Border") };
		var BindingExtension38 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension38.Path = "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.Border";
		BindingExtension38.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIBorderConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p ? (_p.Border, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p) _p.Border = _v; },
			bindingPaths39
			);
		ValidationTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.BorderCommandParameterProperty, BindingExtension38.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths40 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "ProductItemButton") };
		var BindingExtension39 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension39.Path = "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton";
		BindingExtension39.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIButtonConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell is { } _p ? (_p.ProductItemButton, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell is { } _p) _p.ProductItemButton = _v; },
			bindingPaths40
			);
		ValidationTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.ButtonConfigProperty, BindingExtension39.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths41 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUIImageConfigurationCommand") };
		var BindingExtension40 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension40.Path = "OpenUIImageConfigurationCommand";
		BindingExtension40.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIImageConfig>>(
			_s => (_s.OpenUIImageConfigurationCommand, true),
			null,
			bindingPaths41
			);
		ValidationTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.ImageCommandProperty, BindingExtension40.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths42 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "ProductItemButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton, "Image") };
		var BindingExtension41 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension41.Path = "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.Image";
		BindingExtension41.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UIImageConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p ? (_p.Image, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p) _p.Image = _v; },
			bindingPaths42
			);
		ValidationTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.ImageCommandParameterProperty, BindingExtension41.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths43 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "OpenUITextConfigurationCommand") };
		var BindingExtension42 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension42.Path = "OpenUITextConfigurationCommand";
		BindingExtension42.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UITextConfig>>(
			_s => (_s.OpenUITextConfigurationCommand, true),
			null,
			bindingPaths43
			);
		ValidationTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.TextCommandProperty, BindingExtension42.TypedBinding);
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>[] bindingPaths44 = { new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s, "KioskAppearanceConfig") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig, "CheckoutUpSell") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell, "ProductItemButton") , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KioskConfigDialogModel, object>, string>(_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton, "Text") };
		var BindingExtension43 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
		BindingExtension43.Path = "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.Text";
		BindingExtension43.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding
		<global::SelvoLio.ViewModels.KioskConfigDialogModel, global::Brimera.Objects.UIConfig.UITextConfig>(
			_s => _s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p ? (_p.Text, true) : (default, false),
			(_s, _v) => { if (_s.KioskAppearanceConfig?.CheckoutUpSell?.ProductItemButton is { } _p) _p.Text = _v; },
			bindingPaths44
			);
		ValidationTxtPosition.SetBinding(global::SelvoLio.Views.UIButtonConfigEntryView.TextCommandParameterProperty, BindingExtension43.TypedBinding);
		VerticalStackLayout.Children.Add(ValidationTxtPosition);
		this.Content = VerticalStackLayout;
	}
}
