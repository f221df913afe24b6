/*
 * Backs a dialog where the user ticks items from a list, optionally capped at a maximum count. The
 * constructor copies the items into an observable collection and subscribes to each item's
 * PropertyChanged. Toggles from the Selected command, the view or the select-all flag therefore
 * all pass through SelectableItem_PropertyChanged, which enforces the cap and recounts. Valid
 * collects the ticked items, closes the dialog and hands them to Callback. Cancel closes the
 * dialog and reports false with no list.
 */
using Brimera.TechnicalServices;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels
{
    public partial class MultiSelectionDialogModel : BaseViewModel
    {
        #region Fields

        private readonly IDialogService _DialogService;

        /// <summary>
        /// Set while the handler itself unticks an item, so the resulting IsSelected notification
        /// is ignored instead of re-entering the cap check.
        /// </summary>
        private bool _IsUpdatingSelection;

        #endregion

        #region Observable Properties

        [ObservableProperty]
        private LayoutOptions _VerticalOptions;

        [ObservableProperty]
        private int _ColumnsCount = 1;

        [ObservableProperty]
        private string _Message;

        [ObservableProperty]
        private ObservableCollection<SelectableItem> _SelectableItems;

        [ObservableProperty]
        private string _Title;

        [ObservableProperty]
        private List<SelectableItem> _SelectedItems;

        [ObservableProperty]
        private int? _SelectedCount;

        [ObservableProperty]
        private bool _IsAllSelected;

        [ObservableProperty]
        private bool _IsNoOneSelected;

        #endregion

        #region Constructors

        public MultiSelectionDialogModel
        (
            IDialogService dialogService,
            string title,
            string message,
            List<SelectableItem> selectableItems,
            int columnsCount = 1,
            int? maxSelectionCount = null
        )
        {
            _DialogService = dialogService;

            _Title = title;
            _Message = message;

            _ColumnsCount = columnsCount;

            MaxSelectionCount = maxSelectionCount;

            // A new collection is built, so later changes to this collection's membership do not
            // alter the caller's list.
            _SelectableItems = new ObservableCollection<SelectableItem>(selectableItems);
            _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;

            foreach (SelectableItem item in _SelectableItems)
                item.PropertyChanged += SelectableItem_PropertyChanged;

            // Both the count and the all-selected flag are set before the view binds.
            // _IsAllSelected is written to the field so OnIsAllSelectedChanged does not run.
            // Example: 3 items all pre-ticked gives SelectedCount 3 and IsAllSelected true. An
            // empty list also gives true, since 0 equals 0.
            RefreshSelectedCount();

            if (SelectedCount == SelectableItems.Count)
                _IsAllSelected = true;
        }

        #endregion

        #region Overridden Methods

        public override void Loaded()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Recounts over the whole collection on each call instead of tracking increments.
        /// </summary>
        internal void RefreshSelectedCount()
        {
            SelectedCount = SelectableItems.Count(it => it.IsSelected);
        }

        #endregion

        #region Properties

        private IDialogService DialogService => _DialogService;

        private int? MaxSelectionCount { get; }

        #endregion

        #region Events

        private void SelectableItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_IsUpdatingSelection)
                return;

            if (e.PropertyName != nameof(SelectableItem.IsSelected))
                return;

            if (sender is not SelectableItem changedItem)
                return;

            // A cap of null, zero or a negative number means unlimited. Example: with a cap of 2
            // and two items ticked, ticking a third gives a count of 3, which is over 2, so that
            // third item is unticked again.
            if (MaxSelectionCount.HasValue && MaxSelectionCount.Value > 0)
            {
                int currentSelectedCount = SelectableItems.Count(it => it.IsSelected);

                if (currentSelectedCount > MaxSelectionCount.Value)
                {
                    _IsUpdatingSelection = true;
                    changedItem.IsSelected = false;
                    _IsUpdatingSelection = false;
                }
            }

            RefreshSelectedCount();
        }

        partial void OnIsAllSelectedChanged(bool value)
        {
            // With a positive cap, turning select-all on leaves the items untouched even though
            // the flag becomes true. Turning it off still clears every item.
            if (MaxSelectionCount.HasValue && MaxSelectionCount.Value > 0 && value)
                return;

            // Each changed item also goes through SelectableItem_PropertyChanged; the final
            // recount covers the case where no item changed.
            foreach (var item in SelectableItems)
                item.IsSelected = value;

            RefreshSelectedCount();
        }

        #endregion

        #region Callback

        public Action<bool?, List<SelectableItem>> Callback { get; set; }

        #endregion

        #region Commands

        [RelayCommand]
        private async Task Valid()
        {
            // Snapshot is taken before closing, in collection order.
            SelectedItems = SelectableItems.Where(it => it.IsSelected).ToList();
            await DialogService.CloseDialogAsync();
            Callback?.Invoke(true, SelectedItems);
        }

        [RelayCommand]
        private async Task Cancel()
        {
            await DialogService.CloseDialogAsync();
            // Cancel reports null rather than an empty list.
            Callback?.Invoke(false, null);
        }

        [RelayCommand]
        private void Selected(SelectableItem selectableItem)
        {
            // Only flips the flag; the cap and the count are applied by the PropertyChanged
            // handler.
            selectableItem.IsSelected = !selectableItem.IsSelected;
        }

        #endregion
    }
}
