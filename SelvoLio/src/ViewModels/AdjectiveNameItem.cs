/*
 * Pairs a fixed Adjective with four editable name strings, one per language code, all starting
 * empty rather than read from the Adjective.
 */
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

public partial class AdjectiveNameItem : ObservableObject
{
    public Adjective Adjective { get; }

    /// <summary>
    /// The toolkit generates a change-notifying NameFR property from this field, which is why the
    /// class must stay partial.
    /// </summary>
    [ObservableProperty] private string _nameFR = string.Empty;
    [ObservableProperty] private string _nameEN = string.Empty;
    [ObservableProperty] private string _nameES = string.Empty;
    [ObservableProperty] private string _nameDE = string.Empty;

    public AdjectiveNameItem(Adjective adjective)
    {
        Adjective = adjective;
    }
}
