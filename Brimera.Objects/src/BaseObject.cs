using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Base of the business objects: raises PropertyChanged when a setter reports a change, so
    /// views bound to an object follow its values.
    /// </summary>
    [DataContract]
    public abstract class BaseObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called with no argument from a setter, the property name is the caller's.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
