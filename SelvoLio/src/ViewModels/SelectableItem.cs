using CommunityToolkit.Mvvm.ComponentModel;
#if WINDOWS
using WinRT;
using WinRT.Interop;
#endif

namespace SelvoLio.ViewModels {
    public partial class SelectableItem : ObservableObject {
        [ObservableProperty]
        private string? _Value;

        [ObservableProperty]
        private string _Name;

        [ObservableProperty]
        private object? _Tag;

        [ObservableProperty]
        private bool _IsSelected;

        [ObservableProperty]
        private string? _ImageSource;

        [ObservableProperty]
        private string? _AdditionalInfo;
    }
}
