using Brimera.Kiosk.Maui.Dictionary;
using Brimera.Kiosk.Maui.ViewModels;
namespace Brimera.Kiosk.Maui;

/// <summary>
/// LanguagePage - Replacement for Identity language selection page
/// </summary>
public partial class LanguagePage
{
    /// <summary>
    /// Binding the view model after InitializeComponent means the XAML bindings resolve against it;
    /// the title comes from the localized dictionary.
    /// </summary>
    public LanguagePage(LanguageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        Title = DictionaryVisitor.LanguagePage;
    }
}
