/*
 * Exposes text display settings as bindable properties and turns property changes inside the
 * nested TextConfig object into a change notification for TextConfig itself. The view listens to
 * its config's PropertyChanged only while loaded. Loaded subscribes and raises a change, Unloaded
 * unsubscribes, and a new TextConfig value re-subscribes only when the view is already loaded.
 * _SubscribedConfig remembers the one instance holding the handler, so the handler is detached
 * from the right object.
 */
using System.ComponentModel;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views;

public partial class UITextView : ContentView
{
	/// <summary>
	/// 表示文本配置对象的可绑定属性
	/// </summary>
	public static readonly BindableProperty TextConfigProperty =
		BindableProperty.Create(
		nameof(TextConfig),
		typeof(UITextConfig),
		typeof(UITextView),
		default(UITextConfig),
		BindingMode.OneWay,
		null,
		OnTextConfigChanged,
		null,
		null,
		b => new UITextConfig());

	/// <summary>
	/// 表示裸文本属性的可绑定属性
	/// </summary>
	public static readonly BindableProperty TextProperty =
		BindableProperty.Create(
		nameof(Text),
		typeof(string),
		typeof(UITextView),
		default(string),
		BindingMode.OneWay);

	/// <summary>
	/// 表示换行模式属性的可绑定属性
	/// </summary>
	public static readonly BindableProperty LineBreakModeProperty =
		BindableProperty.Create(
		nameof(LineBreakMode),
		typeof(LineBreakMode),
		typeof(UITextView),
		LineBreakMode.WordWrap,
		BindingMode.OneWay);

	/// <summary>
	/// 表示最大行数属性的可绑定属性
	/// </summary>
	public static readonly BindableProperty MaxLinesProperty =
		BindableProperty.Create(
		nameof(MaxLines),
		typeof(int),
		typeof(UITextView),
		-1,
		BindingMode.OneWay);

	/// <summary>
	/// 表示字符间距属性的可绑定属性
	/// </summary>
	public static readonly BindableProperty CharacterSpacingProperty =
		BindableProperty.Create(
		nameof(CharacterSpacing),
		typeof(double),
		typeof(UITextView),
		0.0d,
		BindingMode.OneWay);

	/// <summary>
	/// Config instance currently holding this view's handler, or null. It is kept apart from the
	/// bindable value so the old instance can still be unhooked after TextConfig has already been
	/// replaced.
	/// </summary>
	private UITextConfig? _SubscribedConfig;

	public UITextView()
	{
		InitializeComponent();

		// Tying the subscription to load and unload lets an unloaded view drop its handler from a
		// config that may outlive it.
		this.Loaded += OnViewLoaded;
		this.Unloaded += OnViewUnloaded;
	}

	/// <summary>
	/// TextConfig变化处理
	/// </summary>
	private static void OnTextConfigChanged(BindableObject bindable, object? oldValue, object? newValue)
	{
		// Before load nothing is subscribed, and OnViewLoaded picks up whatever value is current
		// then.
		if (bindable is UITextView UITextView && UITextView.IsLoaded)
		{
			UITextView.SubscribeToConfig();
		}
	}

	/// <summary>
	/// 文本配置属性变化处理
	/// </summary>
	private void OnTextConfigPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		// The reference is unchanged, so without this, bindings on TextConfig would not
		// re-evaluate when an inner setting changes.
		this.OnPropertyChanged(nameof(TextConfig));
	}

	/// <summary>
	/// 视图加载完成后的处理
	/// </summary>
	private void OnViewLoaded(object? sender, EventArgs e)
	{
		SubscribeToConfig();
		// Raised even when SubscribeToConfig returns early, so bindings read the config once after
		// load.
		this.OnPropertyChanged(nameof(TextConfig));
	}

	/// <summary>
	/// 视图卸载时的处理
	/// </summary>
	private void OnViewUnloaded(object? sender, EventArgs e)
	{
		UnsubscribeFromConfig();
	}

	/// <summary>
	/// 订阅配置变化事件
	/// 当文本配置属性发生变化时，将接收通知并尝试重新设置样式
	/// </summary>
	private void SubscribeToConfig()
	{
		// When unset, this returns the per-instance config built by the default value creator
		// rather than null.
		UITextConfig? NewConfig = (UITextConfig?)GetValue(TextConfigProperty);

		// 如果相同，无需处理
		if (_SubscribedConfig == NewConfig)
		{
			// Guards against attaching the handler twice, for example on a repeated Loaded event.
			return;
		}

		// 取消旧的订阅
		UnsubscribeFromConfig();

		_SubscribedConfig = NewConfig;

		if (_SubscribedConfig is not null)
		{
			_SubscribedConfig.PropertyChanged += OnTextConfigPropertyChanged;
		}
	}

	/// <summary>
	/// 取消订阅配置变化事件
	/// </summary>
	private void UnsubscribeFromConfig()
	{
		if (_SubscribedConfig is null)
		{
			return;
		}

		_SubscribedConfig.PropertyChanged -= OnTextConfigPropertyChanged;
		// Clearing the field lets a later subscribe to the same instance pass the equality check.
		_SubscribedConfig = null;
	}

	/// <summary>
	/// 获取或设置一个对象，该对象包含文本相关配置参数
	/// </summary>
	public UITextConfig? TextConfig
	{
		get => (UITextConfig?)GetValue(TextConfigProperty);
		set => SetValue(TextConfigProperty, value);
	}

	/// <summary>
	/// 获取或设置显示文本
	/// </summary>
	public string? Text
	{
		get => (string?)GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}

	/// <summary>
	/// 换行模式
	/// </summary>
	public LineBreakMode LineBreakMode
	{
		get => (LineBreakMode)GetValue(LineBreakModeProperty);
		set => SetValue(LineBreakModeProperty, value);
	}

	/// <summary>
	/// 最大行数
	/// </summary>
	public int MaxLines
	{
		get => (int)GetValue(MaxLinesProperty);
		set => SetValue(MaxLinesProperty, value);
	}

	/// <summary>
	/// 字符间距
	/// </summary>
	public double CharacterSpacing
	{
		get => (double)GetValue(CharacterSpacingProperty);
		set => SetValue(CharacterSpacingProperty, value);
	}
}
