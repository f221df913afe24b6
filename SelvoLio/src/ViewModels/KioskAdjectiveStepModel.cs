/*
 * Describes one category step in a kiosk adjective picker: a category name, its position in Index,
 * and the Items offered in that step. Selection and completion are tracked separately in
 * IsSelected and IsCompleted. Those two flags, together with the background, text and border
 * values, notify only when a value actually changes. Sizes, corner radius, margin and font sizes
 * are plain properties, so changes to them after binding are not announced. SelectCommand starts
 * as null and must be assigned by whoever builds the step.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    public class KioskAdjectiveStepModel : BaseObject
    {
        public int Index { get; set; }
        public string CategoryName { get; set; } = string.Empty;
        /// <summary>
        /// The same CategoryName is passed as both arguments to the translation lookup, and the
        /// result is recomputed on every read rather than stored.
        /// </summary>
        public string DisplayCategoryName => AdjectiveTraductionService.GetTranslatedCategory(CategoryName, CategoryName);
        /// <summary>
        /// Starts as an empty list rather than null; adding to it or replacing it raises no
        /// notification from this class.
        /// </summary>
        public List<KioskAdjectiveItemModel> Items { get; set; } = new();

        public KioskAppearanceConfig KioskAppearanceConfig { get; set; } = null!;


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
        private bool _IsCompleted;
        public bool IsCompleted
        {
            get => _IsCompleted;
            set
            {
                if (_IsCompleted != value)
                {
                    _IsCompleted = value;
                    NotifyPropertyChanged(nameof(IsCompleted));
                }
            }
        }

        private string _BackgroundColor = "Transparent";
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

        private double _BorderWidth = 2;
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
        /// The default radius of 25 is exactly half of the default 50 Width and Height.
        /// </summary>
        public string CornerRadius { get; set; } = "25";
        public string Margin { get; set; } = "5";
        public double Width { get; set; } = 50;
        public double Height { get; set; } = 50;

        public double FontSize { get; set; } = 16;
        public double TitleFontSize { get; set; } = 12;
        public string OnSurfaceColor { get; set; } = "#1A1A1A";
        public ICommand SelectCommand { get; set; } = null!;
    }


}
