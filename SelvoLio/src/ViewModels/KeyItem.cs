using CommunityToolkit.Mvvm.ComponentModel;
#if WINDOWS
using WinRT;
using WinRT.Interop;
#endif

namespace SelvoLio.ViewModels {
    public partial class KeyItem(string value1, string value2, string value3) : ObservableObject {
        [ObservableProperty]
        private string _Value1 = value1;
        [ObservableProperty]
        private string _Value2 = value2;
        [ObservableProperty]
        private string _Value3 = value3;

        /// <summary>
        /// Changing State also raises PropertyChanged for Value, so a bound key label refreshes.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Value))]
        private int _State = 0;

        public string Value {
            get {
                // States 0 and 1 both show Value1; 2 shows Value2; any other number, negative
                // included, falls through to Value3.
                if (State == 0 || State == 1)
                    return Value1;
                else if (State == 2)
                    return Value2;
                return Value3;
            }
        }
    }
}
