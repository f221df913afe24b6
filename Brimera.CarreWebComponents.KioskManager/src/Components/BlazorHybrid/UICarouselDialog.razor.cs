/*
 * Re-renders the carousel dialog whenever its view model, its carousel config or any of the
 * config's three images raises PropertyChanged, using handlers attached once at initialization.
 */
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid;

public partial class UICarouselDialog : ComponentBase
{
    [Inject] private KioskConfigStateService ConfigService { get; set; } = default!;
    /// <summary>
    /// Must be set before OnInitialized runs; handlers bind to the instances present then, so a
    /// replaced CarouselConfig or image goes unobserved.
    /// </summary>
    [Parameter] public UICarouselDialogModel ViewModel { get; set; } = default!;
    protected override void OnInitialized()
    {
        // InvokeAsync routes the re-render onto the renderer's context, since change events may
        // fire from other threads.
        ViewModel.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
        ViewModel.CarouselConfig.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
        ViewModel.CarouselConfig.Image1.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
        ViewModel.CarouselConfig.Image2.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
        ViewModel.CarouselConfig.Image3.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
    }
}
