/*
 * Backs a color picker dialog: the constructor fills a named palette list and a fixed list of
 * color strings and sets the starting selection. Cancel and Valid close the dialog through the
 * view model service first and only then report the outcome through Callback, so Callback must be
 * assigned before either command runs. OpenKeyboard lets the user type a color code that replaces
 * SelectedColor.
 */
using System.Collections.ObjectModel;
using Brimera.Objects.UIConfig;
using Brimera.CarreWebComponents.Catalog;
using SelvoLio.Views;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Color select dialog view model
    /// </summary>
    public partial class ColorSelectDialogModel : BaseBusinessPageViewModel
    {
        
        [ObservableProperty] private string _Title;
        [ObservableProperty] private string _ColorInitialValue;


        public ColorSelectDialogModel(ViewModelService viewModelService, string title, string initialColor, ColorPalette colorPalette = null) : base(viewModelService)
        {            
            _Title = title;
            // Only a palette passed by the caller makes the palette visible; without one, the
            // default palette still fills PaletteColors and the keyboard overlay.
            IsPaletteVisible = colorPalette != null;

            var palette = colorPalette ?? ColorPalette.DefaultPalette;
            _ColorPaletteForKeyboard = palette;
            PaletteColors = new ObservableCollection<NamedColor>
            {
                new("Primaire", palette.Primary),
                new("Secondaire", palette.Secondary),
                new("Succès", palette.Success),
                new("Danger", palette.Danger),
                new("Avertissement", palette.Warning),
                new("Information", palette.Info),
                new("Arrière-plan", palette.Background),
                new("Surface", palette.Surface)
            };

            var colors = TouchColors.V4Colors;
            ColorList = colors.ToObservableCollection();
            // Assigned through the backing field, so no property-changed notification fires during
            // construction.
            _SelectedColor = initialColor;
        }

        public bool IsPaletteVisible { get; }

        [ObservableProperty] private ObservableCollection<NamedColor> _PaletteColors = new();
        [ObservableProperty] private ObservableCollection<string> _ColorList = new();

        private readonly ColorPalette _ColorPaletteForKeyboard;
        [ObservableProperty] string _SelectedColor;


        [RelayCommand]
        private async Task Cancel()
        {
            await ViewModelService.CloseDialogAsync();
            // A cancel reports false with a null color.
            Callback?.Invoke(false, null);
        }

        [RelayCommand]
        private async Task Valid(string color)
        {
            await ViewModelService.CloseDialogAsync();

            // Reports the command parameter, which need not equal SelectedColor.
            Callback?.Invoke(true, color);
        }

        [RelayCommand]
        private void OpenKeyboard()
        {
            ViewModelService.ShowKeyboardOverlayAsync("Couleur", "Entrer le code couleur (#RRGGBB)", SelectedColor,
                false, (dialogResult, value) =>
                {
                    // A dismissed overlay or a null value leaves the current selection untouched.
                    if (dialogResult == true && value != null)
                    {
                        SelectedColor = value;
                    }
                }, _ColorPaletteForKeyboard, false);
        }

        /// <summary>
        /// When unset, both dialog outcomes are dropped without notice.
        /// </summary>
        public System.Action<bool, string> Callback { get; set; }

        public override void Loaded()
        {
            base.Loaded();
        }
    }




}
