/*
 * A Blazor dialog component that edits a color palette held by its view model. On initialization
 * it subscribes to change notifications from both the view model and its palette and queues a
 * re-render through InvokeAsync, so changes raised off the render context still refresh the UI.
 * UpdateColor takes a property name as a string, assigns the new color to the matching palette
 * property and re-renders. A static helper yields eight of the palette's colors for a preview.
 */
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid
{
    public partial class UIColorPaletteDialog : ComponentBase
    {
        [Parameter]
        public UIColorPaletteDialogModel ViewModel { get; set; }

        private bool _ShowInfo = false;
        private void ToggleInfo() => _ShowInfo = !_ShowInfo;

        protected override void OnInitialized()
        {
            // ViewModel must be set before initialization, or this line throws a
            // NullReferenceException.
            ViewModel.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
            // This subscribes to the palette instance present at initialization.
            ViewModel.ColorPalette.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
        }

        private void UpdateColor(string propName, string newColor)
        {
            // Names must match exactly and are case-sensitive, so "primary" falls to the default
            // branch.
            switch (propName)
            {
                case "Primary": ViewModel.ColorPalette.Primary = newColor; break;
                case "Secondary": ViewModel.ColorPalette.Secondary = newColor; break;
                case "Background": ViewModel.ColorPalette.Background = newColor; break;
                case "Surface": ViewModel.ColorPalette.Surface = newColor; break;
                case "Success": ViewModel.ColorPalette.Success = newColor; break;
                case "Danger": ViewModel.ColorPalette.Danger = newColor; break;
                case "Warning": ViewModel.ColorPalette.Warning = newColor; break;
                case "Info": ViewModel.ColorPalette.Info = newColor; break;
                case "OnPrimary": ViewModel.ColorPalette.OnPrimary = newColor; break;
                case "OnSecondary": ViewModel.ColorPalette.OnSecondary = newColor; break;
                case "OnSurface": ViewModel.ColorPalette.OnSurface = newColor; break;
                case "OnBackground": ViewModel.ColorPalette.OnBackground = newColor; break;
                case "Outline": ViewModel.ColorPalette.Outline = newColor; break;
                case "OutlinePrimary": ViewModel.ColorPalette.OutlinePrimary = newColor; break;
                // An unknown name leaves the palette unchanged and skips the re-render below.
                default: return;
            }

            StateHasChanged();
        }

        /// <summary>Les 8 couleurs principales d'un aperçu de palette, dans l'ordre d'affichage.</summary>
        private static IEnumerable<string> GetPaletteColors(ColorPalette palette)
        {
            // Iterator method: each property is read only when the caller enumerates, not when the
            // method is called.
            yield return palette.Primary;
            yield return palette.Secondary;
            yield return palette.Background;
            yield return palette.Surface;
            yield return palette.Success;
            yield return palette.Danger;
            yield return palette.Warning;
            yield return palette.Info;
        }
    }
}
