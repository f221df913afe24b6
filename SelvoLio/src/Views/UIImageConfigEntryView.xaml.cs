using System.Windows.Input;

namespace SelvoLio.Views;

/// <summary>
/// Composant d'affichage d'une image de configuration UI.
/// Affiche l'image et des indicateurs sur le mode d'étirement et les dimensions.
/// </summary>
public partial class UIImageConfigEntryView
{
    /// <summary>
    /// The default value is one UIImageConfig instance created when the class loads, so every view
    /// that never sets ImageConfig shares that same object.
    /// </summary>
    public static readonly BindableProperty ImageConfigProperty =
        BindableProperty.Create(nameof(ImageConfig), typeof(Brimera.Objects.UIConfig.UIImageConfig), typeof(UIImageConfigEntryView),
            new Brimera.Objects.UIConfig.UIImageConfig(),
            BindingMode.TwoWay,
            propertyChanged: OnImageConfigChanged);

    /// <summary>
    /// Configuration de l'image (Source, Width, Height, etc.).
    /// </summary>
    public Brimera.Objects.UIConfig.UIImageConfig ImageConfig
    {
        get => (Brimera.Objects.UIConfig.UIImageConfig)GetValue(ImageConfigProperty);
        set => SetValue(ImageConfigProperty, value);
    }

    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(UIImageConfigEntryView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnImageSourceChanged);

    /// <summary>
    /// ImageSource de l'image.
    /// </summary>
    public ImageSource? ImageSource
    {
        get => (ImageSource?)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public static readonly BindableProperty SelectCommandProperty =
        BindableProperty.Create(nameof(SelectCommand), typeof(ICommand), typeof(UIImageConfigEntryView),
            null,
            BindingMode.TwoWay);

    /// <summary>
    /// Command exécuté au tap sur l'image.
    /// </summary>
    public ICommand? SelectCommand
    {
        get => (ICommand?)GetValue(SelectCommandProperty);
        set => SetValue(SelectCommandProperty, value);
    }

    /// <summary>
    /// Handed as-is to the tap gesture on the image; it may be null.
    /// </summary>
    public static readonly BindableProperty SelectCommandParameterProperty =
        BindableProperty.Create(nameof(SelectCommandParameter), typeof(object), typeof(UIImageConfigEntryView),
            null,
            BindingMode.TwoWay);

    /// <summary>
    /// Paramètre passé au Command de sélection (ex: this pour identifier le composant).
    /// </summary>
    public object? SelectCommandParameter
    {
        get => GetValue(SelectCommandParameterProperty);
        set => SetValue(SelectCommandParameterProperty, value);
    }

    public static readonly BindableProperty AdvanceCommandProperty =
        BindableProperty.Create(nameof(AdvanceCommand), typeof(ICommand), typeof(UIImageConfigEntryView),
            null,
            BindingMode.TwoWay);

    /// <summary>
    /// Command exécuté au clic du bouton "Advance".
    /// </summary>
    public ICommand AdvanceCommand
    {
        get => (ICommand)GetValue(AdvanceCommandProperty);
        set => SetValue(AdvanceCommandProperty, value);
    }

    public static readonly BindableProperty AdvanceCommandParameterProperty =
        BindableProperty.Create(nameof(AdvanceCommandParameter), typeof(object), typeof(UIImageConfigEntryView),
            null,
            BindingMode.TwoWay);

    /// <summary>
    /// Paramètre passé au Command Advance (ex: this pour identifier le composant).
    /// </summary>
    public object? AdvanceCommandParameter
    {
        get => GetValue(AdvanceCommandParameterProperty);
        set => SetValue(AdvanceCommandParameterProperty, value);
    }

    public static readonly BindableProperty ResetCommandProperty =
        BindableProperty.Create(nameof(ResetCommand), typeof(ICommand), typeof(UIImageConfigEntryView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnResetCommandChanged);

    /// <summary>
    /// Command exécuté au clic du bouton discret de réinitialisation.
    /// </summary>
    public ICommand? ResetCommand
    {
        get => (ICommand?)GetValue(ResetCommandProperty);
        set => SetValue(ResetCommandProperty, value);
    }

    public static readonly BindableProperty ResetCommandParameterProperty =
        BindableProperty.Create(nameof(ResetCommandParameter), typeof(object), typeof(UIImageConfigEntryView),
            null,
            BindingMode.TwoWay);

    /// <summary>
    /// Paramètre passé au Command Reset (ex: this pour identifier le composant).
    /// </summary>
    public object? ResetCommandParameter
    {
        get => GetValue(ResetCommandParameterProperty);
        set => SetValue(ResetCommandParameterProperty, value);
    }

    /// <summary>
    /// ImageHeight and ImageMaxWidth are not bound in the layout shown, which fixes the image at
    /// 200 by 200 with Aspect Fill.
    /// </summary>
    public static readonly BindableProperty ImageHeightProperty =
        BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(UIImageConfigEntryView), 200.0,
            BindingMode.TwoWay);

    /// <summary>
    /// Hauteur de l'image en pixels.
    /// </summary>
    public double ImageHeight
    {
        get => (double)GetValue(ImageHeightProperty);
        set => SetValue(ImageHeightProperty, value);
    }

    public static readonly BindableProperty ImageMaxWidthProperty =
        BindableProperty.Create(nameof(ImageMaxWidth), typeof(double), typeof(UIImageConfigEntryView), 400.0,
            BindingMode.TwoWay);

    /// <summary>
    /// Largeur maximale de l'image en pixels.
    /// </summary>
    public double ImageMaxWidth
    {
        get => (double)GetValue(ImageMaxWidthProperty);
        set => SetValue(ImageMaxWidthProperty, value);
    }

    /// <summary>
    /// Defaults to AllStretch; what that value contains is set where the enum is defined, and the
    /// visibility flags follow from whichever bits it holds.
    /// </summary>
    public static readonly BindableProperty CapacityProperty =
        BindableProperty.Create(nameof(Capacity), typeof(Brimera.Objects.UIConfig.UIImageCapacity), typeof(UIImageConfigEntryView),
            Brimera.Objects.UIConfig.UIImageCapacity.AllStretch,
            BindingMode.TwoWay,
            propertyChanged: OnCapacityChanged);

    /// <summary>
    /// Définit ce qui peut être configuré par l'utilisateur (Source, Size, Stretch).
    /// </summary>
    public Brimera.Objects.UIConfig.UIImageCapacity Capacity
    {
        get => (Brimera.Objects.UIConfig.UIImageCapacity)GetValue(CapacityProperty);
        set => SetValue(CapacityProperty, value);
    }

    /// <summary>
    /// Derived from ResetCommand and the image state; any value set from outside is overwritten on
    /// the next change to one of those inputs.
    /// </summary>
    public static readonly BindableProperty ShouldShowResetButtonProperty =
        BindableProperty.Create(nameof(ShouldShowResetButton), typeof(bool), typeof(UIImageConfigEntryView), false,
            BindingMode.TwoWay);

    /// <summary>
    /// Affiche ou non le bouton de réinitialisation.
    /// </summary>
    public bool ShouldShowResetButton
    {
        get => (bool)GetValue(ShouldShowResetButtonProperty);
        set => SetValue(ShouldShowResetButtonProperty, value);
    }

    /// <summary>
    /// The defaults of true hold only until the constructor calls UpdateVisibilityFlags, which
    /// replaces them with values derived from Capacity.
    /// </summary>
    public static readonly BindableProperty ShouldShowStretchModeProperty =
        BindableProperty.Create(nameof(ShouldShowStretchMode), typeof(bool), typeof(UIImageConfigEntryView), true,
            BindingMode.TwoWay);

    /// <summary>
    /// Affiche ou non le mode d'étirement dans l'indicateur (basé sur Capacity).
    /// </summary>
    public bool ShouldShowStretchMode
    {
        get => (bool)GetValue(ShouldShowStretchModeProperty);
        set => SetValue(ShouldShowStretchModeProperty, value);
    }

    public static readonly BindableProperty ShouldShowHeightProperty =
        BindableProperty.Create(nameof(ShouldShowHeight), typeof(bool), typeof(UIImageConfigEntryView), true,
            BindingMode.TwoWay);

    /// <summary>
    /// Affiche ou non les dimensions dans l'indicateur (basé sur Capacity).
    /// </summary>
    public bool ShouldShowHeight
    {
        get => (bool)GetValue(ShouldShowHeightProperty);
        set => SetValue(ShouldShowHeightProperty, value);
    }

    /// <summary>
    /// Computed like the other flags, but the layout shown binds nothing to it.
    /// </summary>
    public static readonly BindableProperty ShouldShowWidthProperty =
        BindableProperty.Create(nameof(ShouldShowWidth), typeof(bool), typeof(UIImageConfigEntryView), true,
            BindingMode.TwoWay);

    /// <summary>
    /// Indique si la largeur est configurable (basé sur Capacity).
    /// </summary>
    public bool ShouldShowWidth
    {
        get => (bool)GetValue(ShouldShowWidthProperty);
        set => SetValue(ShouldShowWidthProperty, value);
    }

    public UIImageConfigEntryView()
    {
        InitializeComponent();
        // Runs once after InitializeComponent because the default values (an empty UIImageConfig,
        // AllStretch) do not raise propertyChanged, so the flags would otherwise keep their own
        // defaults until some input changed.
        UpdateVisibilityFlags();
    }
    
    /// <summary>
    /// propertyChanged fires only when the whole ImageConfig instance is replaced; editing Source
    /// on the same instance does not reach this handler or refresh ShouldShowResetButton.
    /// </summary>
    private static void OnImageConfigChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIImageConfigEntryView view)
        {
            view.UpdateVisibilityFlags();
        }
    }

    private static void OnImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIImageConfigEntryView view)
        {
            view.UpdateVisibilityFlags();
        }
    }

    private static void OnResetCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIImageConfigEntryView view)
        {
            view.UpdateVisibilityFlags();
        }
    }

    private static void OnCapacityChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIImageConfigEntryView view)
        {
            view.UpdateVisibilityFlags();
        }
    }

    /// <summary>
    /// Recomputes every derived flag from ImageConfig, ImageSource, ResetCommand and Capacity, so
    /// it has to run whenever any of those four changes; a new input that affects a flag needs its
    /// own propertyChanged hook calling this method.
    /// </summary>
    private void UpdateVisibilityFlags()
    {
        // An image counts as present when the config has a non-empty Source or when ImageSource is
        // set; either one alone is enough, and a null ImageConfig only drops the first test.
        bool hasImage = (ImageConfig != null && !string.IsNullOrEmpty(ImageConfig.Source)) || ImageSource != null;
        // The reset button is offered only when there is both a command to run and an image to
        // clear.
        ShouldShowResetButton = ResetCommand != null && hasImage;
        // Each flag tests a single Capacity bit through HasFlag, so combined Capacity values turn
        // on every section whose bit they contain.
        ShouldShowStretchMode = Capacity.HasFlag(Brimera.Objects.UIConfig.UIImageCapacity.ConfigureStretch);
        // The dimensions row in the XAML shows both Width and Height but is bound only to
        // ShouldShowHeight, so the ConfigureHeight bit alone decides whether that row appears.
        ShouldShowHeight = Capacity.HasFlag(Brimera.Objects.UIConfig.UIImageCapacity.ConfigureHeight);
        ShouldShowWidth = Capacity.HasFlag(Brimera.Objects.UIConfig.UIImageCapacity.ConfigureWidth);
    }
}
