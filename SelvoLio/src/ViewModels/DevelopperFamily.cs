/*
 * Observable selectable item with a name, whose name and selection flag notify bound views on
 * change.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    public partial class DevelopperFamily : ObservableObject
    {
        [ObservableProperty] private string _Name;
        [ObservableProperty] private bool _IsSelected;

        public DevelopperFamily(string name)
        {
            _Name = name;
        }
    }

}
