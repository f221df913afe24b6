/*
 * Serves as the base for managers wrapped around one SystemConfigurationState. Each subclass
 * supplies Info and a Synchronize that writes its in-memory settings into that state. This class
 * holds the state, exposes its IsActive flag with change notifications, and offers a helper that
 * turns a property's type into a column type.
 */
using System;
using System.Reflection;

namespace Brimera.Objects
{
    public abstract class SystemConfigurationStateManager : BaseObject
    {
        public abstract void Synchronize();
        public abstract string Info { get; }
        /// <summary>
        /// Set once by the constructor. Every member that reads it expects a non-null state.
        /// </summary>
        private SystemConfigurationState _SystemConfigurationState;

        public SystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
        {
            _SystemConfigurationState = systemConfigurationState;
        }

        public SystemConfigurationState SystemConfigurationState
        {
            get
            {
                return _SystemConfigurationState;
            }
        }

        protected static Type GetDataTableColumnType(PropertyInfo property)
        {
            // Nullable value types become String and other types pass through unchanged: int?
            // gives String, int gives Int32, and string stays String.
            if (Nullable.GetUnderlyingType(property.PropertyType) != null)
            {
                return typeof(String);
            }

            return property.PropertyType;
        }

        public bool IsActive
        {
            get
            {
                return SystemConfigurationState.IsActive;
            }

            set
            {
                // Assigning the current value does nothing and raises no notification. A real
                // change notifies both IsActive and Info.
                if (SystemConfigurationState.IsActive == value)
                {
                    return;
                }

                SystemConfigurationState.IsActive = value;
                NotifyPropertyChanged("IsActive");
                NotifyPropertyChanged("Info");
            }
        }
    }
}
