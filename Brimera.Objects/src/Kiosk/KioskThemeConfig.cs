using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    /// <summary>
    /// Theme settings for the kiosk; FontFactor, ScreenFactor and SizeFactor are computed on each
    /// read and are not data members, so only the raw sizes are serialized.
    /// </summary>
    [DataContract]
    public sealed class KioskThemeConfig
    {
        /// <summary>
        /// Taille de police de référence à laquelle sont calibrées les dimensions des composants du kiosk.
        /// Sert de dénominateur pour calculer le FontFactor à partir de BaseFontSize.
        /// </summary>
        public const double ReferenceFontSize = 24.0;

        /// <summary>
        /// Largeur logique de référence du kiosk en orientation portrait.
        /// Sert de dénominateur pour calculer le ScreenFactor quand l'écran est en portrait.
        /// </summary>
        public const double ReferencePortraitWidth = 1080.0;

        /// <summary>
        /// Largeur logique de référence du kiosk en orientation paysage.
        /// Sert de dénominateur pour calculer le ScreenFactor quand l'écran est en paysage.
        /// </summary>
        public const double ReferenceLandscapeWidth = 1920.0;

        /// <summary>
        /// Facteur d'échelle dérivé : taille de police courante divisée par la référence 24.
        /// Utilisé par la propriété SizeFactor ci-dessous.
        /// </summary>
        public double FontFactor => BaseFontSize > 0 ? BaseFontSize / ReferenceFontSize : 1.0;

        /// <summary>
        /// Facteur d'écran calculé à partir de la largeur logique courante de l'écran et de la référence selon l'orientation.
        /// Multiplie le FontFactor pour produire le SizeFactor.
        /// </summary>
        public double ScreenFactor
        {
            get
            {
                // A zero or negative dimension, for example an unset deserialized value, yields a
                // neutral factor of 1.0 instead of a division result or a wrong orientation guess.
                if (ScreenWidth <= 0 || ScreenHeight <= 0)
                    return 1.0;

                // On prend la largeur de référence ReferencePortraitWidth ou ReferenceLandscapeWidth
                // selon l'orientation du kiosk (largeur >= hauteur => paysage).
                double referenceWidth = ScreenWidth >= ScreenHeight
                    ? ReferenceLandscapeWidth
                    : ReferencePortraitWidth;
                // Example: a 1280x1024 screen counts as landscape, so 1280 / 1920 gives about
                // 0.667; a 1080x1920 screen is portrait and gives exactly 1.0.
                return ScreenWidth / referenceWidth;
            }
        }

        /// <summary>
        /// Facteur composite combinant FontFactor et ScreenFactor.
        /// </summary>
        public double SizeFactor => FontFactor * ScreenFactor;

        /// <summary>
        /// Largeur logique de l'écran courant.
        /// Sert à calculer le ScreenFactor combiné avec les largeurs de référence ReferencePortraitWidth et ReferenceLandscapeWidth.
        /// </summary>
        [DataMember]
        public int ScreenWidth { get; set; }

        /// <summary>
        /// Hauteur logique de l'écran courant.
        /// Sert à déterminer l'orientation (portrait ou paysage) pour choisir la bonne largeur de référence.
        /// </summary>
        [DataMember]
        public int ScreenHeight { get; set; }

        /// <summary>
        /// Taille de police de base des textes du kiosk : FontFactor en découle via BaseFontSize / 24.
        /// </summary>
        [DataMember]
        public double BaseFontSize { get; set; } = 24.0;

        /// <summary>
        /// Serialized with a default of 1.0; no factor in this class reads it.
        /// </summary>
        [DataMember]
        public double MarginScale { get; set; } = 1.0;

        /// <summary>
        /// Famille de polices principale utilisée par le kiosk pour le rendu des textes.
        /// </summary>
        [DataMember]
        public string FontFamily { get; set; }

        /// <summary>
        /// Nom de la palette de couleurs sélectionnée.
        /// </summary>
        [DataMember]
        public string PaletteName { get; set; }

        /// <summary>
        /// Palette de couleurs active du thème.
        /// </summary>
        [DataMember]
        public Brimera.Objects.UIConfig.ColorPalette Palette { get; set; }

        /// <summary>
        /// Nombre de colonnes utilisées pour afficher les produits.
        /// </summary>
        [DataMember]
        public int ProductColumns { get; set; }

        /// <summary>
        /// Forme utilisée par les boutons et conteneurs du kiosk.
        /// Square produit des coins à 0, sinon les rayons par défaut sont utilisés.
        /// </summary>
        [DataMember]
        public EKioskThemeButtonShape ButtonShape { get; set; }

        /// <summary>
        /// Rayon des coins appliqué aux boutons.
        /// Renvoie 0 pour Square et 12 sinon.
        /// </summary>
        public string ButtonCornerRadius
        {
            // Returns a string rather than a number; any shape other than Square, including values
            // added to the enum later, gets the rounded radius.
            get
            {
                if (ButtonShape == EKioskThemeButtonShape.Square)
                    return "0";

                return "12";
            }
        }

        /// <summary>
        /// Rayon des coins appliqué aux cartes (14) selon la forme demandée par le thème.
        /// </summary>
        public string CardCornerRadius
        {
            get
            {
                // Cards use 14 against 12 for buttons and panels, so the three rounded radii are
                // not one shared value.
                if (ButtonShape == EKioskThemeButtonShape.Square)
                    return "0";

                return "14";
            }
        }

        /// <summary>
        /// Rayon des coins appliqué aux panneaux du kiosk, aligné sur celui des boutons.
        /// </summary>
        public string PanelCornerRadius
        {
            get
            {
                if (ButtonShape == EKioskThemeButtonShape.Square)
                    return "0";

                return "12";
            }
        }
    }
}
