// Stand-in for the CommunityToolkit.Maui.Markup package, which no registry here serves: bindings
// and small helpers for views built in C#. A typed getter (vm => vm.A.B) becomes a binding on the
// path "A.B" of the binding context (or of source), so it follows property changes like any
// binding. Holds only what the app calls.
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Markup;

public static class BindableObjectExtensions
{
    public static TBindable Bind<TBindable>(this TBindable bindable, BindableProperty targetProperty, string path = ".",
        BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
        string stringFormat = null, object source = null)
        where TBindable : BindableObject
    {
        bindable.SetBinding(targetProperty, new Binding(path, mode, converter, converterParameter, stringFormat, source));
        return bindable;
    }

    // The typed forms bind the getter's path; a two-way binding writes back through that same
    // path, which is what the callers' setters do, so the setter is not called.

    public static TBindable Bind<TBindable, TBindingContext, TSource>(this TBindable bindable, BindableProperty targetProperty,
        Expression<Func<TBindingContext, TSource>> getter, Action<TBindingContext, TSource> setter = null,
        BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
        string stringFormat = null, object source = null)
        where TBindable : BindableObject =>
        bindable.Bind(targetProperty, PathOf(getter), mode, converter, converterParameter, stringFormat, source);

    public static TBindable Bind<TBindable, TBindingContext, TSource, TDest>(this TBindable bindable, BindableProperty targetProperty,
        Expression<Func<TBindingContext, TSource>> getter, Action<TBindingContext, TSource> setter = null,
        BindingMode mode = BindingMode.Default, Func<TSource, TDest> convert = null, Func<TDest, TSource> convertBack = null,
        string stringFormat = null, object source = null)
        where TBindable : BindableObject =>
        bindable.Bind(targetProperty, PathOf(getter), mode, new FuncValueConverter<TSource, TDest>(convert, convertBack),
            null, stringFormat, source);

    /// <summary>Sets the property to <paramref name="light"/> or <paramref name="dark"/> as the app's theme is.</summary>
    public static TBindable AppThemeBinding<TBindable, T>(this TBindable bindable, BindableProperty targetProperty, T light, T dark)
        where TBindable : BindableObject
    {
        bindable.SetAppTheme(targetProperty, light, dark);
        return bindable;
    }

    public static TBindable Invoke<TBindable>(this TBindable bindable, Action<TBindable> action)
        where TBindable : BindableObject
    {
        action(bindable);
        return bindable;
    }

    /// <summary>Adds a tap gesture whose command is bound to <paramref name="commandPath"/> (of <paramref name="commandSource"/> when given).</summary>
    public static TView BindTapGesture<TView>(this TView view, string commandPath, object commandSource = null,
        string parameterPath = null, object parameterSource = null, int numberOfTapsRequired = 1)
        where TView : View
    {
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = numberOfTapsRequired };
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: commandSource));
        if (parameterPath is not null)
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(parameterPath, source: parameterSource));
        view.GestureRecognizers.Add(tap);
        return view;
    }

    /// <summary>The binding path a getter reads: "A.B" for vm => vm.A.B, "." for vm => vm.</summary>
    private static string PathOf<TBindingContext, TSource>(Expression<Func<TBindingContext, TSource>> getter)
    {
        var names = new List<string>();
        var node = getter.Body;
        while (node is UnaryExpression { NodeType: ExpressionType.Convert or ExpressionType.ConvertChecked } convert)
            node = convert.Operand;
        while (node is MemberExpression member)
        {
            names.Insert(0, member.Member.Name);
            node = member.Expression;
        }
        if (node != getter.Parameters[0])
            throw new ArgumentException($"The getter must read properties of its argument: {getter}", nameof(getter));
        return names.Count == 0 ? "." : string.Join('.', names);
    }

    private sealed class FuncValueConverter<TSource, TDest>(Func<TSource, TDest> convert, Func<TDest, TSource> convertBack) : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            convert is null ? value : convert(value is TSource source ? source : default);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            convertBack is null ? value : convertBack(value is TDest dest ? dest : default);
    }
}
