/*
 * Backs a multi-choice overlay. The constructor copies the items into an observable list and
 * counts the ones already checked. Toggle and SelectAll flip IsChecked on items and then recount
 * into SelectedCount, which is what the optional cap is checked against. Confirm or Cancel hands
 * the outcome to the callback given at construction.
 */
using System.Collections.ObjectModel;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class MultiSelectChoiceOverlayViewModel : BaseViewModel
{
    private readonly Action<bool?, IEnumerable<MultiSelectChoiceItem>?> _Callback;
    [ObservableProperty] public partial string Title { get; set; }
    [ObservableProperty] public partial string Message { get; set; }
    [ObservableProperty] public partial bool HasMessage { get; set; }

    public ColorPalette ColorPalette { get; }
    [ObservableProperty] public partial ObservableCollection<MultiSelectChoiceItem> Items { get; set; } = new();
    [ObservableProperty] public partial int SelectedCount { get; set; }
    public int? MaxSelectionCount { get; }

    public MultiSelectChoiceOverlayViewModel(string title, string message, IEnumerable<MultiSelectChoiceItem> items,
        Action<bool?, IEnumerable<MultiSelectChoiceItem>?> callback, ColorPalette? colorPalette = null,
        int? maxSelectionCount = null)
    {
        _Callback = callback;
        Title = title;
        Message = message;
        HasMessage = !string.IsNullOrEmpty(message);
        ColorPalette = colorPalette ?? AppPalette.Current;
        Items = new ObservableCollection<MultiSelectChoiceItem>(items);
        MaxSelectionCount = maxSelectionCount;
        // Pre-checked items are counted so the cap applies from the first toggle; nothing here
        // unchecks items that already exceed the cap.
        SelectedCount = Items.Count(i => i.IsChecked);
    }

    [RelayCommand]
    private void Toggle(MultiSelectChoiceItem item)
    {
        // Unchecking is always allowed; checking is refused once SelectedCount has reached
        // MaxSelectionCount.
        if (!item.IsChecked && IsAtMaxSelection)
            return; // Refuse d'ajouter la sélection au delà du maximum
        item.IsChecked = !item.IsChecked;
        SelectedCount = Items.Count(i => i.IsChecked);
    }

    private bool IsAtMaxSelection => MaxSelectionCount.HasValue && SelectedCount >= MaxSelectionCount.Value;

    [RelayCommand]
    private void SelectAll()
    {
        // When every item is checked, this clears them all; otherwise it checks from the start of
        // the list. An empty list counts as all checked, so nothing changes.
        var allChecked = Items.All(i => i.IsChecked);
        if (allChecked)
        {
            foreach (var item in Items)
                item.IsChecked = false;
        }
        else
        {
            // With a cap of 2 and five items, remaining runs 2, 1, 0, -1, -2, so only the first
            // two items end up checked; with no cap, every item is checked.
            var remaining = MaxSelectionCount ?? Items.Count;
            foreach (var item in Items)
                item.IsChecked = remaining-- > 0;
        }

        SelectedCount = Items.Count(i => i.IsChecked);
    }

    /// <summary>
    /// Only the checked items are passed, as a new list, with true; Cancel passes false and null
    /// instead.
    /// </summary>
    [RelayCommand]
    private void Confirm()
        => _Callback.Invoke(true, Items.Where(i => i.IsChecked).ToList());

    [RelayCommand]
    private void Cancel() => _Callback.Invoke(false, null);
}
