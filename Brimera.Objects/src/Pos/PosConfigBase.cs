using Brimera.Objects.Config;
using Brimera.Objects.Pos;
using System.Runtime.Serialization;

namespace Brimera.Objects.Pos
{
    /// <summary>
    /// Base pour les configurations Pos.
    /// </summary>
    [DataContract]
    public abstract class PosConfigBase : ConfigBase
    {
        /// <summary>Section du Pos concernée par cette configuration.</summary>
        public abstract EPosSection PosSection { get; }

        /// <summary>
        /// Starts true, so a section accepts an override unless this flag is turned off.
        /// </summary>
        private bool _IsOverridable = true;
        /// <summary>
        /// Indique si cette config peut être surchargée par la configuration de config
        /// s'il y en a une.
        /// </summary>
        [DataMember]
        public bool IsOverridable
        {
            get => _IsOverridable;
            set
            {
                // The equality check keeps change notifications to real changes, so assigning the
                // current value raises nothing.
                if (_IsOverridable != value)
                {
                    _IsOverridable = value;
                    NotifyPropertyChanged(nameof(IsOverridable));
                }
            }
        }
    }
}
