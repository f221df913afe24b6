/*
 * Serializes two pad display choices, a nullable appearance mode and a wallpaper blob code,
 * through ObjectHelper. Each setter notifies only when the value changes. Deserialize turns null
 * or empty text, and a null parse result, into a new instance.
 */
using Brimera.Objects.Pad;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Tablet appearance settings.
    /// </summary>
    [DataContract]
    public class PadConfigGeneral : BaseObject
    {
        public PadConfigGeneral()
        {
        }

        public static PadConfigGeneral Deserialize(string dataInJson)
        {
            PadConfigGeneral? result = null;
            if (!string.IsNullOrEmpty(dataInJson))
                result = ObjectHelper.DeserializeObject<PadConfigGeneral>(dataInJson);
            // A null from ObjectHelper falls back to a fresh instance, so callers always get an
            // object.
            return result ?? new PadConfigGeneral();
        }        

        public static string Serialize(PadConfigGeneral data)
        {
            return ObjectHelper.SerializeObject(data);

        }
        private EPadAppearanceMode? _AppearanceMode;

        /// <summary>
        /// Le mode d'apparence des pads. <c>null</c> = pas encore choisi.
        /// </summary>
        [DataMember]
        public EPadAppearanceMode? AppearanceMode
        {
            get => _AppearanceMode;
            set
            {
                if (_AppearanceMode != value)
                {
                    _AppearanceMode = value;
                    NotifyPropertyChanged(nameof(AppearanceMode));
                }
            }
        }

        string _PadBlobCode;
        /// <summary>Code of the blob holding the pads' wallpaper; null for the bundled one.</summary>
        [DataMember]
        public string PadBlobCode
        {
            get => _PadBlobCode;
            // The notification name is a string literal rather than nameof, so renaming the
            // property means updating this text by hand.
            set { if (_PadBlobCode != value) { _PadBlobCode = value; NotifyPropertyChanged("PadBlobCode"); } }
        }

        public override string ToString() => Serialize(this);        
    }
}
