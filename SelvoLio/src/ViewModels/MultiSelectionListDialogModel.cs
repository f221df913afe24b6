/*
 * Backs a dialog in which the user builds an ordered target list by moving strings over from a
 * source list. The constructor wraps each input string in a ChoiceItem whose Value and Name are
 * both that string, and it preselects the last item of each list. Add and Remove shift the
 * selected item between the two lists, either moving it or copying it depending on
 * RemoveFromSource, and MoveUp and MoveDown reorder the target list. Valid checks the target count
 * against MinSelection and MaxSelection, then closes the dialog and passes the target names to
 * Callback, while Cancel closes it and passes false with null.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class MultiSelectionListDialogModel : BaseViewModel
{
    #region TechnicalServices

    private readonly IDialogService _DialogService;

    private IDialogService DialogService => _DialogService;

    #endregion TechnicalServices

    #region [-- FIELD PROPERTIES --]

    [ObservableProperty] private int? _MinSelection;

    [ObservableProperty] private int? _MaxSelection;

    [ObservableProperty] private bool _IsReOrderVisible;

    [ObservableProperty] private bool _RemoveFromSource;

    [ObservableProperty] private string _Message;

    [ObservableProperty] private ChoiceItem? _SelectedSourceItem;
    [ObservableProperty] private ChoiceItem _SelectedTargetItem;

    [ObservableProperty] private ObservableCollection<ChoiceItem> _SourceItems;

    [ObservableProperty] private ObservableCollection<ChoiceItem> _TargetItems;

    [ObservableProperty] private string _Title;

    #endregion [-- FIELD PROPERTIES --]

    #region Constructors

    public MultiSelectionListDialogModel(IDialogService dialogService, string title, string message,  bool isReOrderVisible, IEnumerable<string> sourceItems, IEnumerable<string> targetItems, 
        bool removeItemFromSource, int? minSelection = null, int? maxSelection = null) : base()
    {
        _DialogService = dialogService;
        _Title = title;
        _Message = message;
        _RemoveFromSource = removeItemFromSource;
        _MinSelection = minSelection;
        _MaxSelection = maxSelection;
        _IsReOrderVisible = isReOrderVisible;
        _SourceItems = new ObservableCollection<ChoiceItem>(sourceItems.Select(it => new ChoiceItem() { Value = it, Name = it}));
        _TargetItems = new ObservableCollection<ChoiceItem>(targetItems.Select(it => new ChoiceItem() { Value = it, Name = it }));

        // Preselecting the last item lets Add or Remove act at once; when a list is empty its
        // selection starts as null.
        _SelectedSourceItem = _SourceItems.LastOrDefault();
        _SelectedTargetItem = _TargetItems.LastOrDefault();
        
    }
    #endregion Constructors

    #region LifeCycle
    public override void Loaded()
    {

    }
    #endregion LifeCycle

    #region Commands

    /// <summary>
    /// Receives true with the target names in display order from Valid, or false with null from
    /// Cancel; if it is unset, the result is silently dropped.
    /// </summary>
    public Action<bool?, List<string>?> Callback { get; set; }

    [RelayCommand]
    void Add()
    {
        // With MaxSelection 3 and three items already in the target, the popup shows and nothing
        // moves.
        if(MaxSelection != null && TargetItems.Count >= MaxSelection.Value)
        {
            DialogService.ShowPopupAsync($"Max {MaxSelection.Value}", 2_000, "#323232", "White");
            return;
        }
        
        if(SelectedSourceItem != null)
        {
            var tmpSelectedSourceItem = SelectedSourceItem;

            if(RemoveFromSource)
            {
                // The index is read before removal so the selection can land on the item that
                // slides into the freed slot: removing index 2 of 5 selects the new index 2,
                // removing the last of 5 selects the new last, and emptying the list leaves null.
                var index = SourceItems.IndexOf(tmpSelectedSourceItem);

                TargetItems.Add(tmpSelectedSourceItem);
                SourceItems.Remove(tmpSelectedSourceItem);
                SelectedTargetItem = tmpSelectedSourceItem;
                            
                if(index < SourceItems.Count)
                {
                    SelectedSourceItem = SourceItems[index];
                }
                else
                {
                    SelectedSourceItem = SourceItems.LastOrDefault();
                }
            }
            else
            {
                // A fresh ChoiceItem is added, so the same value can appear several times in the
                // target, and each copy is a separate instance for IndexOf and Remove.
                var tmpChoiceItem = new ChoiceItem() { Value = SelectedSourceItem.Value, Name = SelectedSourceItem.Name};
                TargetItems.Add(tmpChoiceItem);
                SelectedTargetItem = tmpChoiceItem;
            }
            
        }
    }

    [RelayCommand]
    void Remove()
    {
        if(SelectedTargetItem != null)
        {
            var tmpSelectedTargetItem = SelectedTargetItem;

            var indexAtTarget = TargetItems.IndexOf(tmpSelectedTargetItem);

            TargetItems.Remove(tmpSelectedTargetItem);
            // Values are compared here rather than instances, so a copy made without removal is
            // not added back while its value is still in the source.
            if(!SourceItems.Any(it => it.Value == tmpSelectedTargetItem.Value))
            {
                SourceItems.Add(tmpSelectedTargetItem);
                SelectedSourceItem = tmpSelectedTargetItem;
            }

            // Same reselection rule as in Add, applied to the target list.
            if(indexAtTarget < TargetItems.Count)
            {
                SelectedTargetItem = TargetItems[indexAtTarget];
            }
            else
            {
                SelectedTargetItem = TargetItems.LastOrDefault();
            }
        }
    }

    [RelayCommand]
    void MoveUp()
    {
        if(SelectedTargetItem == null)
        {
            return;
        }

        var index = TargetItems.IndexOf(SelectedTargetItem);

        // Both -1 (item not found) and 0 (already first) stop here.
        if(index <= 0)
        {
            return;
        }

        TargetItems.Move(index, index - 1);
    }

    [RelayCommand]
    void MoveDown()
    {
        if(SelectedTargetItem == null)
        {
            return;
        }

        var index = TargetItems.IndexOf(SelectedTargetItem);

        // The explicit -1 check is needed because -1 alone would pass the upper-bound test.
        if(index >= (TargetItems.Count - 1) || index < 0)
        {
            return;
        }

        TargetItems.Move(index, index + 1);
    }

    [RelayCommand]
    async Task Valid()
    {
        if(MinSelection != null && TargetItems.Count < MinSelection.Value)
        {
            DialogService.ShowPopupAsync($"Min {MinSelection.Value}", 2_000, "#323232", "White");
            return;
        }

        // This is checked again because the initial target list given to the constructor is not
        // limited by MaxSelection.
        if(MaxSelection != null && TargetItems.Count > MaxSelection.Value)
        {
            DialogService.ShowPopupAsync($"Max {MaxSelection.Value}", 2_000, "#323232", "White");
            return;
        }
        // The close is awaited before the callback runs, so the callback never sees the dialog
        // still open.
        await DialogService.CloseDialogAsync();
        Callback?.Invoke(true, TargetItems.Select(it => it.Name).ToList());
    }
    [RelayCommand]
    async Task Cancel()
    {
        await DialogService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }
    #endregion Commands
}
