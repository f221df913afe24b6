#pragma warning disable 1591

namespace SelvoLio.Views {
    public partial class CarreBOLoginDialog : global::Microsoft.Maui.Controls.ContentPage
    {
        private partial class Style0 : global::Microsoft.Maui.Controls.Style
        {
            /// <summary>
            /// Every instance gets the same five setters. Each setter targets a different property,
            /// so the order in which they are added has no effect.
            /// </summary>
            public Style0() : 
                    base(typeof(global::Microsoft.Maui.Controls.Label))
            {
                    // 'Setter (System.String)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                            Value = 
                            "OpenSansRegular"
                        }
                        );
                    }
                    // 'Setter (System.Double)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            // The lookup and the cast run once, during construction. They throw if
                            // App.Current is null, if the FontSizeMedium key cannot be found, or
                            // if the stored value is not a boxed double; a boxed int such as 16
                            // fails to unbox. The number is stored in the setter at that point, so
                            // later changes to the resource do not reach this style.
                            Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                            Value = ((double)App.Current.Resources["FontSizeMedium"])
                        }
                        );
                    }
                    // 'Setter (Microsoft.Maui.Thickness)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            // Thickness(0, 10, 0, 10) adds 10 device-independent units above and
                            // below the label and none at the sides.
                            Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                            Value = 
                            new global::Microsoft.Maui.Thickness(left: 0
                                    , top: 10
                                    , right: 0
                                    , bottom: 10)
                        }
                        );
                    }
                    // 'Setter (Microsoft.Maui.TextAlignment)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            // Together with the vertical setter below, this centers the text
                            // within the label's own bounds. The label's position inside its
                            // parent is still decided by the parent layout.
                            Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
                            Value = global::Microsoft.Maui.TextAlignment.Center
                        }
                        );
                    }
                    // 'Setter (Microsoft.Maui.TextAlignment)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                            Value = global::Microsoft.Maui.TextAlignment.Center
                        }
                        );
                    }
            }
        }

        private partial class Style1 : global::Microsoft.Maui.Controls.Style
        {
            /// <summary>
            /// Style1 has six setters. Unlike Style0, it also sets layout options, which place the
            /// label itself within its parent rather than the text inside it.
            /// </summary>
            public Style1() : 
                    base(typeof(global::Microsoft.Maui.Controls.Label))
            {
                    // 'Setter (System.String)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                            Value = 
                            "OpenSansRegular"
                        }
                        );
                    }
                    // 'Setter (System.Double)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            // The device idiom is checked once, when the style is built. Both
                            // branches read FontSizeNormal, so every device gets that resource's
                            // value, under the same cast rules as in Style0.
                            Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                            Value = (global::Microsoft.Maui.Devices.DeviceInfo.Idiom == global::Microsoft.Maui.Devices.DeviceIdiom.Phone)
                                ? ((double)App.Current.Resources["FontSizeNormal"])
                                : ((double)App.Current.Resources["FontSizeNormal"])
                        }
                        );
                    }
                    // 'Setter (Microsoft.Maui.TextAlignment)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
                            Value = global::Microsoft.Maui.TextAlignment.Start
                        }
                        );
                    }
                    // 'Setter (Microsoft.Maui.Controls.LayoutOptions)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            // End puts the label at the lower edge of any extra vertical space its
                            // container gives it. For example, in a taller grid row the label sits
                            // on the row's bottom edge.
                            Property = global::Microsoft.Maui.Controls.View.VerticalOptionsProperty,
                            Value = 
                            global::Microsoft.Maui.Controls.LayoutOptions.End
                        }
                        );
                    }
                    // 'Setter (Microsoft.Maui.Controls.LayoutOptions)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty,
                            Value = 
                            global::Microsoft.Maui.Controls.LayoutOptions.Start
                        }
                        );
                    }
                    // 'Setter (Microsoft.Maui.Thickness)'
                    {
                        this.@Setters.Add(new global::Microsoft.Maui.Controls.Setter
                        {
                            // A zero Thickness leaves no space around the label, so any spacing
                            // between it and its neighbours comes only from the parent layout.
                            Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                            Value = 
                            new global::Microsoft.Maui.Thickness(left: 0
                                    , top: 0
                                    , right: 0
                                    , bottom: 0)
                        }
                        );
                    }
            }
        }
    }
}
#pragma warning restore 1591
