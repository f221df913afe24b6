/*
 * Builds two styles in code, one for labels and one for pages. Each reads theme colors from the
 * page's Resources and picks the light or dark value through an app theme binding. The Resources
 * entries must already exist when these methods run, because the lookups and casts happen before
 * any style is built.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class ColorSelectDialog : ContentPage
	{

		Style CreateLabelStyle(double fontSizeNormal)
		{
			// The colors are read once here, so later changes to these resource entries do not
			// reach a style that has already been built.
			Color gray900=(Color)Resources["Gray900"];
			Color white=(Color)Resources["White"];
			Color gray300=(Color)Resources["Gray300"];
			Color gray600=(Color)Resources["Gray600"];

			return new Style(typeof(Label)){Setters={
				new Setter(){Property=Label.TextColorProperty,Value=AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {Light=gray900,Dark=white})},
				new Setter(){Property=Label.FontFamilyProperty,Value="OpenSansRegular"},
				new Setter(){Property=Label.PaddingProperty,Value=new Thickness(0)},
				new Setter(){Property=Label.MarginProperty,Value=new Thickness(0)},
				new Setter(){Property=Label.FontSizeProperty,Value=fontSizeNormal},
				new Setter(){Property=VisualStateManager.VisualStateGroupsProperty,Value=new VisualStateGroupList
				{
					new VisualStateGroup
					{Name="CommonStates",
						States=
						{
							new VisualState{Name="Normal"},
							new VisualState
							{
								Name="Disabled",
								Setters={ new Setter{ Property=Label.TextColorProperty, Value=AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
			// Disabled swaps only the text color. Normal has no setters, so re-enabling a label
			// falls back to the base text color setter.
			Light=gray300, Dark=gray600})}}
							}
						}
					}
				}
			}
		}};
		}

		Style CreatePageStyle()
		{
			Color white=(Color)Resources["White"];
			Color black=(Color)Resources["Black"];

			// ApplyToDerivedTypes lets ContentPage and other page subclasses pick up this style.
			// The iOS safe area is turned off, so the padding, which follows PageSafeAreaPadding
			// as it changes, is what provides the inset.
			return new Style(typeof(Page)){ApplyToDerivedTypes=true,Setters={
				new Setter(){Property=Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,Value=false},
				new Setter(){Property=Page.PaddingProperty,Value=new DynamicResource("PageSafeAreaPadding")},
				new Setter(){Property=VisualElement.BackgroundColorProperty,Value=AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {Light=white,Dark=black})}
			}};
		}
	}
}
