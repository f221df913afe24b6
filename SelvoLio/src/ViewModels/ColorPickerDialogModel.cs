/*
 * Backs a color picker dialog that keeps one color in three synced forms: 0–255 red, green, blue
 * and alpha channels, a Color value and a hex string. A change to any channel rebuilds the color
 * and hex through UpdateSelectedColor, while an edited hex string is parsed back into the
 * channels. Quick-color picks, clipboard copy and paste all feed the same channel properties, so
 * every path shares that sync. Valid and Cancel close the dialog through the injected dialog
 * service and then report the outcome through Callback.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;

namespace SelvoLio.ViewModels
{
    public partial class ColorPickerDialogModel : BaseViewModel
    {
        [ObservableProperty]
        LayoutOptions _VerticalOptions;

        [ObservableProperty]
        string _Title;

        [ObservableProperty]
        int _Red;

        [ObservableProperty]
        int _Green;

        [ObservableProperty]
        int _Blue;

        [ObservableProperty]
        int _Alpha = 255;

        [ObservableProperty]
        Color _SelectedColor = Colors.Blue;

        [ObservableProperty]
        string _HexValue = "#FF0000FF";

        [ObservableProperty]
        ObservableCollection<Color> _QuickColors;

        private readonly IDialogService _DialogService;
        private IDialogService DialogService { get => _DialogService; }

        /// <summary>
        /// With no initial color the dialog starts on blue.
        /// </summary>
        public ColorPickerDialogModel(IDialogService dialogService, string title, Color initialColor = null)
        {
            _DialogService = dialogService;
            _Title = title;

            Color col = initialColor ?? Colors.Blue;
            // The backing fields are written directly so the channel change handlers don't run
            // four times; one UpdateSelectedColor call then derives the color and hex. The cast
            // truncates, so a channel of 0.5 gives 127, not 128.
            _Red = (int)(col.Red * 255);
            _Green = (int)(col.Green * 255);
            _Blue = (int)(col.Blue * 255);
            _Alpha = (int)(col.Alpha * 255);
            UpdateSelectedColor();

            QuickColors = GetQuickColors();
        }

        /// <summary>
        /// Set by whoever opens the dialog. It receives true with the chosen color on validation,
        /// or false with null on cancel.
        /// </summary>
        public System.Action<bool?, Color> Callback { get; internal set; }

        /// <summary>
        /// Builds the color from the four channels and formats the hex string as alpha, red, green,
        /// blue, two uppercase hex digits each. For example, alpha 255, red 255, green 128 and blue
        /// 0 give "#FFFF8000".
        /// </summary>
        private void UpdateSelectedColor()
        {
            SelectedColor = Color.FromRgba(Red, Green, Blue, Alpha);

            string hex = $"#{Alpha:X2}{Red:X2}{Green:X2}{Blue:X2}";
            // The hex string is only rewritten when it differs, so an unchanged color doesn't set
            // it again.
            if (HexValue != hex)
            {
                HexValue = hex;
                OnPropertyChanged(nameof(HexValue));
            }
        }

        /*==============================================================================================================================================

                                                                           COMMANDS

        ==============================================================================================================================================*/
        [RelayCommand]
        private void SelectQuickColor(Color color)
        {
            // A null color is ignored and leaves the channels as they were.
            if (color == null) return;

            // Each setter triggers its change handler, so the color and hex are refreshed after
            // each channel that actually changes.
            Red = (int)(color.Red * 255);
            Green = (int)(color.Green * 255);
            Blue = (int)(color.Blue * 255);
            Alpha = (int)(color.Alpha * 255);
        }

        [RelayCommand]
        private async Task CopyColor()
        {
            try
            {
                await Clipboard.Default.SetTextAsync(HexValue);
                await DialogService.ShowToastAsync($"Couleur copiée : {HexValue}", 2000, "#323232", "White");
            }
            catch (Exception)
            {
                await DialogService.ShowToastAsync("Erreur lors de la copie", 2000, "#323232", "White");
            }
        }

        [RelayCommand]
        private async Task PasteColor()
        {
            try
            {
                string text = await Clipboard.Default.GetTextAsync();
                if (string.IsNullOrWhiteSpace(text))
                {
                    await DialogService.ShowToastAsync("Presse-papiers vide", 2000, "#323232", "White");
                    return;
                }

                // Text that can't be parsed throws and ends in the catch branch, which leaves the
                // channels unchanged and shows an error toast.
                Color color = Color.Parse(text.Trim());
                Red = (int)(color.Red * 255);
                Green = (int)(color.Green * 255);
                Blue = (int)(color.Blue * 255);
                Alpha = (int)(color.Alpha * 255);

                await DialogService.ShowToastAsync($"Couleur collée : {text}", 2000, "#323232", "White");
            }
            catch (Exception)
            {
                await DialogService.ShowToastAsync("Format de couleur invalide", 2000, "#323232", "White");
            }
        }

        [RelayCommand]
        private async Task Valid()
        {
            // The dialog is closed before the caller is notified, so Callback runs once the dialog
            // has been dismissed.
            await DialogService.CloseDialogAsync();
            Callback?.Invoke(true, SelectedColor);
        }

        [RelayCommand]
        private async Task Cancel()
        {
            await DialogService.CloseDialogAsync();
            Callback?.Invoke(false, null);
        }

        /*==============================================================================================================================================

                                                                      ON PROPERTY CHANGED

        ==============================================================================================================================================*/
        partial void OnRedChanged(int value)
        {
            UpdateSelectedColor();
        }

        partial void OnGreenChanged(int value)
        {
            UpdateSelectedColor();
        }

        partial void OnBlueChanged(int value)
        {
            UpdateSelectedColor();
        }

        partial void OnAlphaChanged(int value)
        {
            UpdateSelectedColor();
        }

        partial void OnHexValueChanged(string value)
        {
            // Blank input is skipped so clearing the field doesn't reset the color.
            if (string.IsNullOrWhiteSpace(value)) return;

            try
            {
                Color parsedColor = Color.Parse(value.Trim());
                // The backing fields are written and their notifications raised by hand. This
                // bypasses the channel handlers, which would rebuild the hex string and overwrite
                // the text being edited.
                _Red = (int)(parsedColor.Red * 255);
                _Green = (int)(parsedColor.Green * 255);
                _Blue = (int)(parsedColor.Blue * 255);
                _Alpha = (int)(parsedColor.Alpha * 255);
                OnPropertyChanged(nameof(Red));
                OnPropertyChanged(nameof(Green));
                OnPropertyChanged(nameof(Blue));
                OnPropertyChanged(nameof(Alpha));
                // The parsed color is used as is, not rebuilt from the truncated channel values.
                SelectedColor = parsedColor;
            }
            catch { }
        }

        /*==============================================================================================================================================

                                                                         METHODS

        ==============================================================================================================================================*/
        private static ObservableCollection<Color> GetQuickColors()
        {
            // A new collection is built on each call. The constructor binds it once, as the fixed
            // palette of twelve quick colors.
            return new ObservableCollection<Color>
            {
                Colors.Red, Colors.Orange, Colors.Yellow, Colors.Green, Colors.Blue, Colors.Purple,
                Colors.Pink, Colors.Brown, Colors.Black, Colors.Gray, Colors.LightGray, Colors.White
            };
        }
    }
}
