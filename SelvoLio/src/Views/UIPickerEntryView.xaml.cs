/*
 * Wraps a picker from the XAML markup, named InternalPicker, with a label, a reset command and
 * sizing and font settings, all exposed as bindable properties for a page to bind. How each item
 * is shown comes from one of three sources: an explicit ItemDisplayBinding, enum display names
 * through EnumToDisplayNameConverter, or a property path. The constructor checks them in that
 * order, but later changes arrive through property-changed callbacks, so whichever source is set
 * last replaces the picker's display binding. Any change to SelectedItem or ResetCommand
 * recomputes two derived flags, ShouldShowFloatingLabel and ShouldShowResetButton.
 * InitializeComponent must run before any display binding is pushed to InternalPicker.
 */
using System.Collections;
using System.Windows.Input;
using SelvoLio.Converters;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UIPickerEntryView : ContentView
{
    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(nameof(LabelText), typeof(string), typeof(UIPickerEntryView), string.Empty, BindingMode.OneWay);

    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(UIPickerEntryView), null, BindingMode.OneWay);

    /// <summary>
    /// Two-way by default, so a selection flows back to the bound source without the caller asking
    /// for it; the change callback keeps the derived visibility flags in step.
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(UIPickerEntryView), null, 
            BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);

    /// <summary>
    /// A null value is ignored by the callback, so clearing this property leaves the picker's
    /// current display binding in place.
    /// </summary>
    public static readonly BindableProperty ItemDisplayBindingProperty =
        BindableProperty.Create(nameof(ItemDisplayBinding), typeof(BindingBase), typeof(UIPickerEntryView), null, 
            BindingMode.OneWay, propertyChanged: OnItemDisplayBindingChanged);

    /// <summary>
    /// Only a change to true acts; setting it back to false leaves the converter binding on the
    /// picker.
    /// </summary>
    public static readonly BindableProperty UseEnumDisplayNamesProperty =
        BindableProperty.Create(nameof(UseEnumDisplayNames), typeof(bool), typeof(UIPickerEntryView), false, 
            BindingMode.OneWay, propertyChanged: OnUseEnumDisplayNamesChanged);

    /// <summary>
    /// Null or empty paths are ignored by the callback, so the picker keeps its previous display
    /// binding.
    /// </summary>
    public static readonly BindableProperty ItemDisplayPropertyPathProperty =
        BindableProperty.Create(nameof(ItemDisplayPropertyPath), typeof(string), typeof(UIPickerEntryView), null, 
            BindingMode.OneWay, propertyChanged: OnItemDisplayPropertyPathChanged);

    public static readonly BindableProperty ResetCommandProperty =
        BindableProperty.Create(nameof(ResetCommand), typeof(ICommand), typeof(UIPickerEntryView), null, 
            BindingMode.OneWay, propertyChanged: OnResetCommandChanged);

    public static readonly BindableProperty ResetCommandParameterProperty =
        BindableProperty.Create(nameof(ResetCommandParameter), typeof(object), typeof(UIPickerEntryView), null, 
            BindingMode.OneWay);

    public static readonly BindableProperty PickerHeightProperty =
        BindableProperty.Create(nameof(PickerHeight), typeof(double), typeof(UIPickerEntryView), 50.0, BindingMode.OneWay);

    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(UIPickerEntryView), false, BindingMode.OneWay);

    public static readonly BindableProperty LabelFontSizeProperty =
        BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(UIPickerEntryView), 10.0, BindingMode.OneWay);

    public static readonly BindableProperty PickerFontSizeProperty =
        BindableProperty.Create(nameof(PickerFontSize), typeof(double), typeof(UIPickerEntryView), -1.0, BindingMode.OneWay);

    /// <summary>
    /// Backs a flag that this class sets only through UpdateVisibilityFlags, using the private
    /// setter below.
    /// </summary>
    public static readonly BindableProperty ShouldShowFloatingLabelProperty =
        BindableProperty.Create(nameof(ShouldShowFloatingLabel), typeof(bool), typeof(UIPickerEntryView), false, BindingMode.OneWay);

    public static readonly BindableProperty ShouldShowResetButtonProperty =
        BindableProperty.Create(nameof(ShouldShowResetButton), typeof(bool), typeof(UIPickerEntryView), false, BindingMode.OneWay);

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public IList? ItemsSource
    {
        get => (IList?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public object? SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public BindingBase? ItemDisplayBinding
    {
        get => (BindingBase?)GetValue(ItemDisplayBindingProperty);
        set => SetValue(ItemDisplayBindingProperty, value);
    }

    private static void OnItemDisplayBindingChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // A new value that is not a BindingBase, null included, falls through and changes nothing.
        if (bindable is UIPickerEntryView view && newValue is BindingBase binding)
        {
            // InternalPicker is only created by InitializeComponent, so a value set before that is
            // skipped here and handled by the constructor instead.
            if (view.InternalPicker != null)
            {
                view.InternalPicker.ItemDisplayBinding = binding;
            }
        }
    }

    public bool UseEnumDisplayNames
    {
        get => (bool)GetValue(UseEnumDisplayNamesProperty);
        set => SetValue(UseEnumDisplayNamesProperty, value);
    }

    private static void OnUseEnumDisplayNamesChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIPickerEntryView view && (bool)newValue)
        {
            if (view.InternalPicker != null)
            {
                view.ApplyEnumDisplayNameBinding();
            }
        }
    }

    public string? ItemDisplayPropertyPath
    {
        get => (string?)GetValue(ItemDisplayPropertyPathProperty);
        set => SetValue(ItemDisplayPropertyPathProperty, value);
    }

    private static void OnItemDisplayPropertyPathChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIPickerEntryView view && newValue is string propertyPath && !string.IsNullOrEmpty(propertyPath))
        {
            if (view.InternalPicker != null)
            {
                view.ApplyPropertyPathBinding(propertyPath);
            }
        }
    }

    private void ApplyEnumDisplayNameBinding()
    {
        // The path "." binds to the item itself, so the converter gets the whole enum value and
        // returns the text the picker shows for it.
        var binding = new Binding
        {
            Path = ".",
            Converter = new EnumToDisplayNameConverter()
        };
        InternalPicker.ItemDisplayBinding = binding;
    }

    private void ApplyPropertyPathBinding(string path)
    {
        // The path is resolved against each item; for example, "Name" shows item.Name for every
        // entry in ItemsSource.
        var binding = new Binding
        {
            Path = path
        };
        InternalPicker.ItemDisplayBinding = binding;
    }

    public ICommand? ResetCommand
    {
        get => (ICommand?)GetValue(ResetCommandProperty);
        set => SetValue(ResetCommandProperty, value);
    }

    public object? ResetCommandParameter
    {
        get => GetValue(ResetCommandParameterProperty);
        set => SetValue(ResetCommandParameterProperty, value);
    }

    public double PickerHeight
    {
        get => (double)GetValue(PickerHeightProperty);
        set => SetValue(PickerHeightProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    public double LabelFontSize
    {
        get => (double)GetValue(LabelFontSizeProperty);
        set => SetValue(LabelFontSizeProperty, value);
    }

    public double PickerFontSize
    {
        get => (double)GetValue(PickerFontSizeProperty);
        set => SetValue(PickerFontSizeProperty, value);
    }

    // ShouldShowFloatingLabel: true whenever SelectedItem is not null
    public bool ShouldShowFloatingLabel
    {
        get => (bool)GetValue(ShouldShowFloatingLabelProperty);
        private set => SetValue(ShouldShowFloatingLabelProperty, value);
    }

    // ShouldShowResetButton: true whenever ResetCommand is not null AND SelectedItem is not null
    public bool ShouldShowResetButton
    {
        get => (bool)GetValue(ShouldShowResetButtonProperty);
        private set => SetValue(ShouldShowResetButtonProperty, value);
    }

    public UIPickerEntryView()
    {
        // Creates InternalPicker; every Apply call below dereferences it, so this has to come
        // first.
        InitializeComponent();
        
        // Sets the initial flags; with the default null SelectedItem both come out false.
        UpdateVisibilityFlags();
        
        // Picks a single display source in priority order: an explicit binding, then enum names,
        // then a property path. Values assigned in XAML are normally applied after the constructor
        // returns, so those reach the picker through the changed callbacks rather than through
        // this chain.
        if (ItemDisplayBinding != null)
        {
            InternalPicker.ItemDisplayBinding = ItemDisplayBinding;
        }
        else if (UseEnumDisplayNames)
        {
            ApplyEnumDisplayNameBinding();
        }
        else if (!string.IsNullOrEmpty(ItemDisplayPropertyPath))
        {
            ApplyPropertyPathBinding(ItemDisplayPropertyPath);
        }
    }

    /// <summary>
    /// Runs on every change of SelectedItem, including a change to or from null, so the flags are
    /// recomputed each time.
    /// </summary>
    private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIPickerEntryView view)
        {
            view.UpdateVisibilityFlags();
        }
    }

    /// <summary>
    /// Assigning or clearing the command can flip the reset button flag even when the selection
    /// stays the same.
    /// </summary>
    private static void OnResetCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIPickerEntryView view)
        {
            view.UpdateVisibilityFlags();
        }
    }

    /// <summary>
    /// Derives both flags from the current state rather than tracking changes. For example, with
    /// SelectedItem set and ResetCommand null, the label flag is true and the reset flag is false;
    /// setting a command afterwards turns the reset flag true through OnResetCommandChanged.
    /// </summary>
    private void UpdateVisibilityFlags()
    {
        var hasSelectedItem = SelectedItem != null;
        
        // ShouldShowFloatingLabel: true whenever SelectedItem is not null
        ShouldShowFloatingLabel = hasSelectedItem;
        
        // ShouldShowResetButton: true whenever ResetCommand is not null AND SelectedItem is not null
        ShouldShowResetButton = ResetCommand != null && hasSelectedItem;
    }
}
