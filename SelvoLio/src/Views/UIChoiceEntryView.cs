/*
 * Builds this field in code: themed styles, then a bordered grid whose labels and buttons bind to
 * this view's own properties.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UIChoiceEntryView : ContentView
    {
        /// <summary>
        /// Points back to this view and is registered under the same name in its name scope.
        /// </summary>
        private UIChoiceEntryView Self;

        [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(Self))]
        private void InitializeComponent()
        {
            var resourceDictionary = new ResourceDictionary();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Self", this);
            StyleId ??= "Self";
            Self = this;
            Resources = resourceDictionary;

            global::Microsoft.Maui.Controls.BindingBase Themed(string lightKey, string darkKey) =>
                AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources[lightKey], Dark = Resources[darkKey] });

            resourceDictionary["IconClose"] = "\uE5CD";
            resourceDictionary["IconArrowDropDown"] = "\uE5C5";
            resourceDictionary["DefaultFontFamily"] = "OpenSansRegular";
            resourceDictionary["FontSizeNormal"] = 14d;
            resourceDictionary["Gray300"] = Color.FromArgb("#ACACAC");
            resourceDictionary["Gray600"] = Color.FromArgb("#404040");
            resourceDictionary["Gray900"] = Color.FromArgb("#212121");
            resourceDictionary["White"] = Colors.White;
            resourceDictionary["Gray200"] = Color.FromArgb("#C8C8C8");
            resourceDictionary["Gray500"] = Color.FromArgb("#6E6E6E");
            resourceDictionary["Gray100"] = Color.FromArgb("#E1E1E1");
            resourceDictionary["Ripple"] = Color.FromArgb("#40000000");
            resourceDictionary["Black"] = Colors.Black;
            resourceDictionary["FontSizeMedium"] = 18d;

            var fontFamily = (string)Resources["DefaultFontFamily"];
            var fontSizeNormal = (double)Resources["FontSizeNormal"];
            var fontSizeMedium = (double)Resources["FontSizeMedium"];

            resourceDictionary["LabelBorderStyle"] = new Style(typeof(Border))
            {
                Setters =
                {
                    new Setter { Property = Border.StrokeProperty, Value = Themed("Gray200", "Gray200") },
                    new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(5) } },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("White", "Black") },
                }
            };

            resourceDictionary["LabelFieldStyle"] = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = fontFamily },
                    new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Phone = fontSizeNormal, Default = fontSizeNormal } },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) },
                }
            };

            resourceDictionary["LabelFieldValueStyle"] = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = fontFamily },
                    new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = fontSizeMedium, Phone = fontSizeNormal, Tablet = fontSizeMedium } },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d },
                    new Setter { Property = Label.PaddingProperty, Value = new Thickness(4, 0, 0, 0) },
                }
            };

            resourceDictionary["TransparentImageButton"] = new Style(typeof(ImageButton))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                    new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 },
                    new Setter { Property = ImageButton.BorderWidthProperty, Value = 0d },
                    new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                        {
                            new VisualStateGroup
                            {
                                Name = "CommonStates",
                                States =
                                {
                                    new VisualState { Name = "Normal" },
                                    new VisualState
                                    {
                                        Name = "Disabled",
                                        Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Gray200", "Gray600") } }
                                    },
                                    new VisualState
                                    {
                                        Name = "Pressed",
                                        Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Ripple", "Ripple") } }
                                    },
                                }
                            }
                        }
                    },
                }
            };

            resourceDictionary.Add(new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Themed("Gray900", "White") },
                    new Setter { Property = Label.FontFamilyProperty, Value = fontFamily },
                    new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                        {
                            new VisualStateGroup
                            {
                                Name = "CommonStates",
                                States =
                                {
                                    new VisualState { Name = "Normal" },
                                    new VisualState
                                    {
                                        Name = "Disabled",
                                        Setters = { new Setter { Property = Label.TextColorProperty, Value = Themed("Gray300", "Gray600") } }
                                    },
                                }
                            }
                        }
                    },
                }
            });

            resourceDictionary.Add(new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                    new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
                }
            });

            resourceDictionary.Add(new Style(typeof(Border))
            {
                Setters =
                {
                    new Setter { Property = Border.StrokeProperty, Value = Themed("Gray200", "Gray500") },
                    new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
                }
            });

            resourceDictionary.Add(new Style(typeof(ImageButton))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Gray100", "Gray600") },
                    new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 },
                    new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(10) },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                        {
                            new VisualStateGroup
                            {
                                Name = "CommonStates",
                                States =
                                {
                                    new VisualState { Name = "Normal" },
                                    new VisualState
                                    {
                                        Name = "Disabled",
                                        Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Gray200", "Gray600") } }
                                    },
                                    new VisualState
                                    {
                                        Name = "Pressed",
                                        Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Ripple", "Ripple") } }
                                    },
                                }
                            }
                        }
                    },
                }
            });

            var fieldBorder = new Border { BindingContext = this };
            fieldBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("HeightRequest"));
            fieldBorder.Style = (Style)Resources["LabelBorderStyle"];

            var fieldGrid = new Grid();

            var captionLabel = new Label
            {
                Margin = new Thickness(8, 2, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                InputTransparent = true,
                Style = (Style)Resources["LabelFieldStyle"],
                VerticalOptions = LayoutOptions.Start,
            };
            captionLabel.SetBinding(Label.FontSizeProperty, new Binding("FloatingLabelFontSize"));
            captionLabel.SetBinding(Label.TextProperty, new Binding("LabelText"));
            captionLabel.SetAppThemeColor(Label.TextColorProperty, Colors.Gray, Colors.LightGray);
            fieldGrid.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                Margin = new Thickness(8, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)Resources["LabelFieldValueStyle"],
                VerticalOptions = LayoutOptions.Fill,
            };
            valueLabel.SetBinding(Label.FontSizeProperty, new Binding("LabelFontSize"));
            valueLabel.SetBinding(Label.TextProperty, new Binding("Text"));
            valueLabel.SetAppThemeColor(Label.TextColorProperty, Colors.Black, Colors.White);
            valueLabel.Behaviors.Add(new SelvoLio.Behaviors.PressTouchBehavior());
            var valueTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            valueTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AdvanceCommand"));
            valueTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("AdvanceCommandParameter"));
            valueLabel.GestureRecognizers.Add(valueTap);
            fieldGrid.Children.Add(valueLabel);

            var resetButton = new ImageButton
            {
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)Resources["TransparentImageButton"],
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 40d,
            };
            resetButton.SetBinding(ImageButton.CommandProperty, new Binding("ResetCommand"));
            resetButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("ResetCommandParameter"));
            resetButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShouldShowResetButton"));
            var resetIcon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = (string)Resources["IconClose"],
                Size = 28d,
            };
            resetIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Gray, Colors.LightGray);
            resetButton.Source = resetIcon;
            fieldGrid.Children.Add(resetButton);

            var advanceButton = new ImageButton
            {
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)Resources["TransparentImageButton"],
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 40d,
            };
            advanceButton.SetBinding(ImageButton.CommandProperty, new Binding("AdvanceCommand"));
            advanceButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("AdvanceCommandParameter"));
            advanceButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShouldShowAdvanceButton"));
            var advanceIcon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = (string)Resources["IconArrowDropDown"],
                Size = 28d,
            };
            advanceIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Gray, Colors.LightGray);
            advanceButton.Source = advanceIcon;
            fieldGrid.Children.Add(advanceButton);

            fieldBorder.Content = fieldGrid;
            Content = fieldBorder;
        }
    }
}
