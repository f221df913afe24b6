/*
 * Builds the resource objects that the dialog page uses: solid gray shades, plain black and white,
 * a translucent shadow color, and styles for images, header buttons and grids. Each method creates
 * and returns a new object on every call, and the class holds no state, so the methods can be
 * called in any order. Most return `object`, while the grid style returns a typed `Style`. The two
 * button styles share a base style keyed "HeaderButtonStyle" and differ only in their glyph.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Shapes;
namespace SelvoLio.Views;
public partial class MultiTextItemsDialog : ContentPage
{
   /// <summary>
   /// Groups the dialog's resource factories. None of the methods read or change shared data.
   /// </summary>
   private sealed class DialogResources
   {
      internal object CreateGray212121Color()
      {
         // Each channel is the hex byte from the method name divided by 255, so 0x21 = 33 and
         // 33/255 ≈ 0.12941177. Alpha 1 makes the color fully opaque. The other gray factories
         // follow the same pattern.
         return new Microsoft.Maui.Graphics.Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
      }

      internal object CreateWhiteColor()
      {
         return Microsoft.Maui.Graphics.Colors.White;
      }

      internal object CreateGrayACACACColor()
      {
         return new Microsoft.Maui.Graphics.Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
      }

      internal object CreateGray404040Color()
      {
         return new Microsoft.Maui.Graphics.Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
      }

      /// <summary>
      /// Places an image in row 0 and column 0 of its parent grid, spanning two rows, at 36 by 36
      /// units. The Grid attached setters only take effect when the image is a child of a Grid.
      /// </summary>
      internal object CreateIconImageStyle()
      {
         Microsoft.Maui.Controls.Style f = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Image));
         Microsoft.Maui.Controls.Setter a = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.Grid.RowProperty, 
            Value = 0
         };
         f.Setters.Add(a);
         Microsoft.Maui.Controls.Setter b = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.Grid.RowSpanProperty, 
            Value = 2
         };
         f.Setters.Add(b);
         Microsoft.Maui.Controls.Setter c = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.Grid.ColumnProperty, 
            Value = 0
         };
         f.Setters.Add(c);
         // The `d` suffix keeps the value a double, which matches the type of the size properties.
         // The row and column values stay ints because those properties are ints.
         Microsoft.Maui.Controls.Setter d = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 
            Value = 36d
         };
         f.Setters.Add(d);
         Microsoft.Maui.Controls.Setter e = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, 
            Value = 36d
         };
         f.Setters.Add(e);
         return f;
      }

      internal object CreateBlackColor()
      {
         return Microsoft.Maui.Graphics.Colors.Black;
      }

      internal object CreateGrayC8C8C8Color()
      {
         return new Microsoft.Maui.Graphics.Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
      }

      internal object CreateGray6E6E6EColor()
      {
         return new Microsoft.Maui.Graphics.Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
      }

      internal object CreateGrayE1E1E1Color()
      {
         return new Microsoft.Maui.Graphics.Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
      }

      internal object CreateGray919191Color()
      {
         return new Microsoft.Maui.Graphics.Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
      }

      internal object CreateGray141414Color()
      {
         return new Microsoft.Maui.Graphics.Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
      }

      internal object CreateShadowColor()
      {
         // Black at alpha 64/255, so roughly a quarter opacity, for use as a shadow.
         return new Microsoft.Maui.Graphics.Color(0f, 0f, 0f, 0.2509804f);
      }

      internal object CreateSecondGray404040Color()
      {
         // Produces the same value as CreateGray404040Color, but as a separate instance.
         return new Microsoft.Maui.Graphics.Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
      }

      internal object CreateGrayF1F1F1Color()
      {
         return new Microsoft.Maui.Graphics.Color(0.94509804f, 0.94509804f, 0.94509804f, 1f);
      }

      internal object CreateGray303030Color()
      {
         return new Microsoft.Maui.Graphics.Color(0.1882353f, 0.1882353f, 0.1882353f, 1f);
      }

      /// <summary>
      /// Builds a Button style whose image is a font glyph drawn at size 36.
      /// </summary>
      internal object CreateMenuButtonStyle()
      {
         Microsoft.Maui.Controls.FontImageSource b = new Microsoft.Maui.Controls.FontImageSource();
         Microsoft.Maui.Controls.Style d = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Button));
         // BaseResourceKey looks up "HeaderButtonStyle" dynamically in the resources in scope. If
         // no such style is found, only the setters added here apply.
         d.BaseResourceKey = "HeaderButtonStyle";
         b.SetValue(Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIcons");
         // IconMenu
         string f = "\uE5D2";
         b.SetValue(Microsoft.Maui.Controls.FontImageSource.GlyphProperty, f);
         b.SetValue(Microsoft.Maui.Controls.FontImageSource.SizeProperty, 36d);
         // The glyph is black under the light theme and white under the dark theme, and it follows
         // theme changes while the app runs.
         b.SetAppThemeColor(Microsoft.Maui.Controls.FontImageSource.ColorProperty, Microsoft.Maui.Graphics.Colors.Black, Microsoft.Maui.Graphics.Colors.White);
         // The FontImageSource is fully configured before it is wrapped as the value of the
         // ImageSource setter.
         Microsoft.Maui.Controls.Setter h = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.Button.ImageSourceProperty, 
            Value = b
         };
         d.Setters.Add(h);
         return d;
      }

      /// <summary>
      /// Same as CreateMenuButtonStyle except for the glyph. A change to the shared size, font or
      /// colors has to be made in both methods.
      /// </summary>
      internal object CreateCloseButtonStyle()
      {
         Microsoft.Maui.Controls.FontImageSource b = new Microsoft.Maui.Controls.FontImageSource();
         Microsoft.Maui.Controls.Style d = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Button));
         d.BaseResourceKey = "HeaderButtonStyle";
         b.SetValue(Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIcons");
         // IconClose
         string f = "\uE5CD";
         b.SetValue(Microsoft.Maui.Controls.FontImageSource.GlyphProperty, f);
         b.SetValue(Microsoft.Maui.Controls.FontImageSource.SizeProperty, 36d);
         b.SetAppThemeColor(Microsoft.Maui.Controls.FontImageSource.ColorProperty, Microsoft.Maui.Graphics.Colors.Black, Microsoft.Maui.Graphics.Colors.White);
         Microsoft.Maui.Controls.Setter h = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.Button.ImageSourceProperty, 
            Value = b
         };
         d.Setters.Add(h);
         return d;
      }

      /// <summary>
      /// Removes all outer and inner spacing from a Grid, so its children sit edge to edge. It is
      /// the only factory that returns a typed Style instead of object.
      /// </summary>
      internal Microsoft.Maui.Controls.Style CreateNoSpacingGridStyle()
      {
         Microsoft.Maui.Controls.Style e = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Grid));
         Microsoft.Maui.Controls.Setter a = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.View.MarginProperty, 
            Value = new Microsoft.Maui.Thickness(0d)
         };
         e.Setters.Add(a);
         Microsoft.Maui.Controls.Setter b = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.Layout.PaddingProperty, 
            Value = new Microsoft.Maui.Thickness(0d)
         };
         e.Setters.Add(b);
         Microsoft.Maui.Controls.Setter c = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.Grid.ColumnSpacingProperty, 
            Value = 0d
         };
         e.Setters.Add(c);
         Microsoft.Maui.Controls.Setter d = new Microsoft.Maui.Controls.Setter()
         {
            Property = Microsoft.Maui.Controls.Grid.RowSpacingProperty, 
            Value = 0d
         };
         e.Setters.Add(d);
         return e;
      }
   }
}
