namespace SelvoLio.Views;

using System.CodeDom.Compiler;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;

[XamlFilePath("Views\\Settings\\Tpe\\CreditCartTransactionFormDialog.xaml")]
[XamlCompilation(XamlCompilationOptions.Compile)]
[GeneratedCode("Microsoft.Maui.Controls.SourceGen, Version=11.0.0.0, Culture=neutral, PublicKeyToken=null", "11.0.0.0")]
public partial class CreditCartTransactionFormDialog : ContentPage {
	private sealed partial class ResourceFactory {
		internal Style CreateButtonStyle() {
			return new Style(typeof(Button)) {
				Setters = { new Setter {
						Property = Button.TextColorProperty,
						Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
							Light = ((VisualElement)__root).Resources["Black"], 
							Dark = ((VisualElement)__root).Resources["White"]
						})
					}, new Setter {
						Property = Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
						Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
							Light = ((VisualElement)__root).Resources["Gray100"], 
							Dark = ((VisualElement)__root).Resources["Gray600"]
						})
					}, new Setter {
						Property = Button.FontFamilyProperty,
						Value = "OpenSansRegular"
					}, new Setter {
						Property = Button.FontSizeProperty,
						Value = double0
					}, new Setter {
						Property = Button.CornerRadiusProperty,
						Value = 8
					}, new Setter {
						Property = Button.PaddingProperty,
						Value = new Thickness(10)
					}, new Setter {
						Property = View.MarginProperty,
						Value = new Thickness(0)
					}, new Setter {
						Property = VisualStateManager.VisualStateGroupsProperty,
						Value = new VisualStateGroupList
						{
							new VisualStateGroup {
								Name = "CommonStates",
								States = { new VisualState {
										Name = "Normal"
									}, new VisualState {
										Name = "Disabled",
										Setters = { new Setter {
												Property = Button.TextColorProperty,
												Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
													Light = ((VisualElement)__root).Resources["Gray400"], 
													Dark = ((VisualElement)__root).Resources["Gray200"]
												})
											}, new Setter {
												Property = Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
												Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
													Light = ((VisualElement)__root).Resources["Gray200"], 
													Dark = ((VisualElement)__root).Resources["Gray600"]
												})
											} }
									}, new VisualState {
										Name = "Pressed",
										Setters = { new Setter {
												Property = Button.TextColorProperty,
												Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
													Light = ((VisualElement)__root).Resources["Gray950"], 
													Dark = ((VisualElement)__root).Resources["Gray200"]
												})
											}, new Setter {
												Property = Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
												Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
													Light = ((VisualElement)__root).Resources["Ripple"], 
													Dark = ((VisualElement)__root).Resources["Ripple"]
												})
											} }
									} }
							}
						}
					} }
			};
		}
	}
}
