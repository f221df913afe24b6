using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Represents a single toggle option in a choice group (e.g. Comté or Mozzarella).
    /// </summary>
    public partial class PosToggleItemModel : ObservableObject
    {
        /// <summary>
        /// Set once when the option is built; only IsApplied changes afterwards.
        /// </summary>
        public string Name { get; init; } = string.Empty;

        /// <summary>True when this option is the active choice.</summary>
        [ObservableProperty]
        public partial bool IsApplied { get; set; }
    }
}
