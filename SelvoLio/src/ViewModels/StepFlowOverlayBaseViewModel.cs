/*
 * Holds the shared, bindable state of a multi-step choice overlay: position flags, the step list
 * and the current step's items, total price, validation text, summary mode, and the kiosk and
 * point-of-sale contexts with their appearance settings. Subclasses supply styling, commands,
 * layout mode and the abstract completion check. Here every styling and command hook returns null,
 * with two tile columns and line layout as defaults. Helpers let subclasses recompute first/last
 * flags after changing CurrentStep or TotalSteps, test whether a step index is reachable, raise a
 * shake event for the view, and get step indicator colors from StepIndicatorVisualStateResolver.
 */
using SelvoLio.Models;
using SelvoLio.Views;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Pos;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Brimera.Objects.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SelvoLio.ViewModels;

public abstract partial class StepFlowOverlayBaseViewModel : BaseViewModel
{
    /// <summary>
    /// Kept for derived classes; the base itself never reads it.
    /// </summary>
    protected readonly ViewModelService ViewModelService;
    private KioskContext _KioskContext;
    private KioskAppearanceConfig _KioskAppearanceConfig;
    private PosContext _PosContext;
    private PosAppearanceConfig _PosAppearanceConfig;

    protected StepFlowOverlayBaseViewModel(ViewModelService viewModelService)
    {
        ViewModelService = viewModelService;
    }

    /// <summary>
    /// Each setter goes through SetProperty, so bindings are notified only when the stored
    /// reference actually changes.
    /// </summary>
    public KioskContext KioskContext
    {
        get => _KioskContext;
        set => SetProperty(ref _KioskContext, value);
    }

    public KioskAppearanceConfig KioskAppearanceConfig
    {
        get => _KioskAppearanceConfig;
        set => SetProperty(ref _KioskAppearanceConfig, value);
    }

    public PosContext PosContext
    {
        get => _PosContext;
        set => SetProperty(ref _PosContext, value);
    }

    public PosAppearanceConfig PosAppearanceConfig
    {
        get => _PosAppearanceConfig;
        set => SetProperty(ref _PosAppearanceConfig, value);
    }

    /// <summary>
    /// Reads the shared singleton on every access; with no backing field, no change notification is
    /// ever raised for it.
    /// </summary>
    public KioskLaunchContext KioskLaunchContext => KioskLaunchContext.Instance;

    [ObservableProperty]
    private bool _IsVisible;

    [ObservableProperty]
    private string _ProductName = string.Empty;

    [ObservableProperty]
    private int _CurrentStep;

    [ObservableProperty]
    private int _TotalSteps;

    /// <summary>
    /// Starts true so a new overlay counts as being on its first step before RefreshFirstLastFlags
    /// has run.
    /// </summary>
    [ObservableProperty]
    private bool _IsFirstStep = true;

    [ObservableProperty]
    private bool _IsLastStep;

    [ObservableProperty]
    private bool _IsSummaryStep;

    public ObservableCollection<IKioskStepModel> StepList { get; } = new();
    public ObservableCollection<IKioskChoiceItemModel> CurrentItems { get; } = new();

    private IKioskStepModel _SelectedStepModel;
    /// <summary>
    /// Only subclasses can assign it, and the assignment notifies bindings through SetProperty.
    /// </summary>
    public IKioskStepModel SelectedStepModel
    {
        get => _SelectedStepModel;
        protected set => SetProperty(ref _SelectedStepModel, value);
    }

    [ObservableProperty]
    private decimal _TotalPrice;

    [ObservableProperty]
    private bool _IsValidable;

    [ObservableProperty]
    private string _ValidationMessage = string.Empty;

    [ObservableProperty]
    private string _PreviousSelectionsText = string.Empty;

    [ObservableProperty]
    private bool _HasPreviousSelections;

    /// <summary>
    /// Each of these hooks returns null here; subclasses override the ones they use.
    /// </summary>
    public virtual UIBorderConfig EffectiveBorder => null;
    public virtual KioskOverlayLayout OverlayLayout => null;
    public virtual UIImageButtonConfig CloseButtonConfig => null;
    public virtual UITextConfig ProductNameConfig => null;
    public virtual UITextConfig StepCounterConfig => null;
    public virtual UITextConfig StepTitleConfig => null;
    public virtual UITextConfig RuleTextConfig => null;
    public virtual UITextConfig SummaryTitleConfig => null;
    public virtual UITextConfig SummarySubtitleConfig => null;
    public virtual UITextConfig TotalLabelConfig => null;
    public virtual UIButtonConfig CancelButtonConfig => null;
    public virtual UIButtonConfig BackButtonConfig => null;
    public virtual UIButtonConfig NextButtonConfig => null;
    public virtual UIButtonConfig FinishButtonConfig => null;
    public virtual ICommand CancelStepFlowCommand => null;
    public virtual ICommand PreviousStepFlowCommand => null;
    public virtual ICommand NextStepFlowCommand => null;
    public virtual int TileColumns => 2;
    public virtual double TileSpacing => 14;
    protected virtual EKioskItemLayoutMode ItemLayoutMode => EKioskItemLayoutMode.Line;

    /// <summary>
    /// IsLineMode and IsTileMode raise no notification of their own. ShowLineItems and
    /// ShowTileItems are announced again when IsSummaryStep changes, which hides both item lists on
    /// the summary step.
    /// </summary>
    public bool IsLineMode => ItemLayoutMode == EKioskItemLayoutMode.Line;
    public bool IsTileMode => ItemLayoutMode == EKioskItemLayoutMode.Tile;
    public bool ShowLineItems => IsLineMode && !IsSummaryStep;
    public bool ShowTileItems => IsTileMode && !IsSummaryStep;

    /// <summary>
    /// Raised by TriggerValidationShake; if nothing has subscribed, the call does nothing.
    /// </summary>
    public event Action ValidationShakeRequested;

    protected abstract bool CheckCurrentStepCompleted();

    protected void TriggerValidationShake()
    {
        ValidationShakeRequested?.Invoke();
    }

    /// <summary>
    /// Example: CurrentStep 1 and TotalSteps 3 give first true and last false. With both values at
    /// 0, both flags are true.
    /// </summary>
    protected void RefreshFirstLastFlags()
    {
        IsFirstStep = CurrentStep <= 1;
        IsLastStep = CurrentStep >= TotalSteps;
    }

    protected virtual void OnIsLastStepChangedCore(bool value)
    {
    }

    /// <summary>
    /// Index 0 is always reachable. Otherwise the limit is one past the further of the last
    /// completed step and the current step. Example: lastCompleted 2 and current 1 give a limit of
    /// 3, so index 3 passes and index 4 fails.
    /// </summary>
    protected static bool CanReachStep(int targetIndex, int lastCompletedIndex, int currentIndex)
    {
        if (targetIndex == 0) return true;
        int maxReachable = Math.Max(lastCompletedIndex + 1, currentIndex + 1);
        return targetIndex <= maxReachable;
    }

    /// <summary>
    /// The resolved colors reach the caller's setter in the order background, border, text.
    /// </summary>
    protected static void ApplyStepIndicatorVisualState(
        bool isActive,
        Action<string, string, string> setColors,
        string configuredBackColor,
        string configuredBorderColor,
        string configuredTextColor,
        string primaryColor,
        string onPrimaryColor,
        string onSurfaceColor)
    {
        var state = StepIndicatorVisualStateResolver.Resolve(
            isActive,
            configuredBackColor,
            configuredBorderColor,
            configuredTextColor,
            primaryColor,
            onPrimaryColor,
            onSurfaceColor);
        setColors(state.BackgroundColor, state.BorderColor, state.TextColor);
    }

    /// <summary>
    /// Default settings are auto-advance on with a 300 ms delay; this class never reads either
    /// value.
    /// </summary>
    protected virtual bool GetAutoAdvanceEnabled() => true;
    protected virtual int GetAutoAdvanceDelayMs() => 300;

    /// <summary>
    /// The generated hook runs after IsLastStep changes. Partial methods can't be virtual, so it
    /// forwards to OnIsLastStepChangedCore, which subclasses can override.
    /// </summary>
    partial void OnIsLastStepChanged(bool value) => OnIsLastStepChangedCore(value);
    /// <summary>
    /// ShowLineItems and ShowTileItems are computed from IsSummaryStep, so their changes must be
    /// announced by hand.
    /// </summary>
    partial void OnIsSummaryStepChanged(bool value)
    {
        OnPropertyChanged(nameof(ShowLineItems));
        OnPropertyChanged(nameof(ShowTileItems));
    }
}
