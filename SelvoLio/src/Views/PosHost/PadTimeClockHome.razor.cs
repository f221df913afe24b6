/*
 * Renders the time-clock home for the supplied view model and re-renders on each of its property
 * changes until disposed. Activity resets the inactivity timer, and Dot maps a task status to a
 * colour.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

public partial class PadTimeClockHome : ComponentBase, IDisposable
{
    [Parameter, EditorRequired]
    public TimeTrackingUserHomeViewModel Vm { get; set; } = null!;

    protected override void OnInitialized()
    {
        // Paired with the unsubscribe in Dispose, so the view model stops calling this component
        // once it is gone.
        Vm.PropertyChanged += OnChanged;
    }

    void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        _ = InvokeAsync(StateHasChanged);
    }

    void Activity()
    {
        Vm.ViewModelService.InactivityTimeoutService.ResetTimer();
    }

    static string Dot(EUserTaskStatus status)
    {
        // Statuses not listed get a transparent dot; Created and Progress share one colour, as do
        // Paused and Cancelled.
        return status switch
        {
            EUserTaskStatus.Created or EUserTaskStatus.Progress => "#A5D6A7",
            EUserTaskStatus.Started => "#FFFACD",
            EUserTaskStatus.Paused or EUserTaskStatus.Cancelled => "#919191",
            EUserTaskStatus.Closed => "#EF9A9A",
            _ => "transparent",
        };
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
    }
}
