/*
 * Part of the cash counter page that takes no scan: the constructor builds the XAML tree, wires
 * CardPayType to this page and sets the total label from localized strings. Any exception during
 * that setup is written to debug output and swallowed, so the page can open half-built. The class
 * also offers pound sterling and euro as currency choices. Two helpers build label and border
 * styles whose colors and font size come from the page's resource dictionary, using the theme and
 * device type at the time they are called.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using SelvoLio.Services;
using SelvoLio.Models;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;
using Colors = Microsoft.Maui.Graphics.Colors;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Color = Microsoft.Maui.Graphics.Color;
using Font = Microsoft.Maui.Graphics.Font;
using SizeD = System.Drawing.SizeF;
using Brimera.CarreWebComponents.KioskManager;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using System.Windows.Input;
using Microsoft.Maui.Devices;
using System.Diagnostics;

namespace SelvoLio.Views
{
	public partial class CashCounterWithoutScanView : ContentPage
	{
        PosExtensionRequestEntity requestEntity = new PosExtensionRequestEntity();

        public Action? CashCounterCountChanged;

        public CashCounterWithoutScanView()
		{

            try
            {
                InitializeComponent();
                CardPayType.InitializeComponent(this);
                LoadResources();
                // The string table is fully qualified because inside the page the bare name
                // Resources means the page's own resource dictionary.
                CashChange_Label.Text = global::SelvoLio.Resources.Strings.Resources.CashUpTotal;
            } 
            catch (Exception ex)
			{
				System.Diagnostics.Debug.WriteLine(ex.Message);
				System.Diagnostics.Debug.WriteLine(ex.StackTrace);
			}
		}

		public CashCounterMode CashCounterMode { get; set; }

        public List<CurrencyOption> CurrencyOptions { get; } = new()
        {
            new CurrencyOption { Currency = Currency.Poundsterling, Symbol = "£"},
            new CurrencyOption { Currency = Currency.Euro, Symbol = "€"}
        };

        public void LoadResources()
        {
        }

        private Style CreateTitleLabelStyle()
        {
            // When Application.Current is null the comparison is false, so the light colors are
            // used.
            bool isDark = Application.Current?.RequestedTheme == AppTheme.Dark;

            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = isDark ? (Color)Resources["White"] : (Color)Resources["Gray900"]
            });
            style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Microsoft.Maui.TextAlignment.Center });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = Microsoft.Maui.TextAlignment.Center });

            // The OnIdiom value turns into a plain double by device type: a phone gets
            // FontSizeMedium, and a tablet or any other device gets FontSizeLarge.
            double fontSize = new OnIdiom<double>
            {
                Default = (double)Resources["FontSizeLarge"],
                Phone = (double)Resources["FontSizeMedium"],
                Tablet = (double)Resources["FontSizeLarge"]
            };
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });

            return style;
        }

        private Style CreateCardBorderStyle()
        {
            bool isDark = Application.Current?.RequestedTheme == AppTheme.Dark;

            var style = new Style(typeof(Border));
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = new SolidColorBrush((Color)Resources["Gray200"])
            });

            // Every Border that uses this style shares this one shape object.
            var shape = new RoundRectangle { CornerRadius = new Microsoft.Maui.CornerRadius(8) };
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = shape });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(0) });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = isDark ? (Color)Resources["Gray900"] : (Color)Resources["White"]
            });

            return style;
        }

    }
}
