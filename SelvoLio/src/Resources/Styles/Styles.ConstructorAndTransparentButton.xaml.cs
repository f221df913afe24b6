namespace SelvoLio.Resources.Styles;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

public partial class StylesDictionary : ResourceDictionary
{
    #region Contructors
    public StylesDictionary()
    {
        // Définition du style qui sera appliqué à tous les boutons transparents.
        // Un style nommé est déclaré avec l'attribut [x:key="TransparentButton"], puis les propriétés voulues sont définies.
        // Les styles des boutons d'icône s'appuient sur lui via l'attribut [BaseResourceKey="TransparentButton"].
        // Attention : pour supprimer les bords dans les coins arrondis tout en conservant le style des bords pour les boutons qui en sont pourvus,
        // on doit utiliser deux propriétés de même nature : BorderWidth et BorderColor.
        InitializeComponent();
        AddStylesBuiltInCode();
    }
    #endregion Contructors

    #region Styles
    // Rayon des coins arrondis des boutons : 33 sur iOS, 50 sur les autres plateformes.
    private static int ButtonCornerRadius => DeviceInfo.Platform == DevicePlatform.iOS ? 33 : 50;

    // Style des boutons transparents, sans bordure et aux coins arrondis.
    private static Style CreateTransparentButtonStyle()
    {
        Style style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Colors.Transparent });
        // The platform is read each time a style is created, not once for the class.
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = ButtonCornerRadius });
        return style;
    }

    // Style des boutons d'édition : bouton transparent placé en deuxième colonne, avec l'icône "IconEdit".
    private Style CreateEditButtonStyle()
    {
        // The "IconEdit" resource must be a string, otherwise the cast throws. This one icon
        // instance is shared by every button using the style.
        FontImageSource icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = (string)FindResource("IconEdit"),
            Size = 24d
        };
        // Black under the light theme, white under the dark one; the colour follows theme changes
        // without rebuilding the style.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // Setters here take precedence over the same properties inherited from
        // "TransparentButton".
        Style style = new Style(typeof(Button)) { BaseResourceKey = "TransparentButton" };
        style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Colors.Transparent });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = ButtonCornerRadius });
        // Column index 1 is the second column; it only has an effect inside a Grid.
        style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 1 });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    // Recherche d'une ressource dans ce dictionnaire, puis dans les ressources de l'application.
    private object FindResource(string key)
    {
        if (TryGetValue(key, out object value))
            return value;
        // Application.Current can be null when the dictionary is built before the application
        // exists; the null check skips straight to the fallback.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // When the key is in neither dictionary, this indexer throws KeyNotFoundException, so a
        // missing icon resource fails at style creation rather than showing an empty glyph.
        return this[key];
    }
    #endregion Styles
}
