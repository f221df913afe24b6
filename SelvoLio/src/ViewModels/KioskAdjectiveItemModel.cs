/*
 * Holds one selectable adjective for a kiosk list, pairing the underlying Adjective with the
 * colors, border and sizes a view binds to. IsSelected and the color and border-width properties
 * raise a change notification through BaseObject only when the new value differs, so assigning the
 * same value again refreshes nothing.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using System.ComponentModel;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    public class KioskAdjectiveItemModel : BaseObject
    {
        public Adjective Adjective { get; set; } = null!;
        /// <summary>
        /// Recomputed on every read from the adjective's id (as a string) and its name, so
        /// Adjective must be assigned before this is read or the read throws a
        /// NullReferenceException.
        /// </summary>
        public string DisplayName => AdjectiveTraductionService.GetTranslatedName(Adjective.AdjectiveId.ToString(), Adjective.Name);

        private bool _IsSelected;
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                }
            }
        }

        private string _BackgroundColor = "#FFFFFF";
        public string BackgroundColor
        {
            get => _BackgroundColor;
            set
            {
                if (_BackgroundColor != value)
                {
                    _BackgroundColor = value;
                    NotifyPropertyChanged(nameof(BackgroundColor));
                }
            }
        }

        private string _BorderColor = "#CCCCCC";
        public string BorderColor
        {
            get => _BorderColor;
            set
            {
                if (_BorderColor != value)
                {
                    _BorderColor = value;
                    NotifyPropertyChanged(nameof(BorderColor));
                }
            }
        }

        private double _BorderWidth = 1;
        public double BorderWidth
        {
            get => _BorderWidth;
            set
            {
                if (_BorderWidth != value)
                {
                    _BorderWidth = value;
                    NotifyPropertyChanged(nameof(BorderWidth));
                }
            }
        }

        /// <summary>
        /// CornerRadius, Margin, FontSize and ItemHeightRequest have plain setters that raise no
        /// notification, so a change made after the view has bound to the item is not announced to
        /// it.
        /// </summary>
        public string CornerRadius { get; set; } = "10";
        public string Margin { get; set; } = "4";

        private string _TextColor = "#1A1A1A";
        public string TextColor
        {
            get => _TextColor;
            set
            {
                if (_TextColor != value)
                {
                    _TextColor = value;
                    NotifyPropertyChanged(nameof(TextColor));
                }
            }
        }

        public double FontSize { get; set; } = 20;
        public double ItemHeightRequest { get; set; } = 60;

        public KioskAppearanceConfig KioskAppearanceConfig { get; set; } = null!;
        public ICommand SelectCommand { get; set; } = null!;
    }


}
