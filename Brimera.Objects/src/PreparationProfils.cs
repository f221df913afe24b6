/*
 * Groups the four fixed preparation profiles, created with Ids Profil1 to Profil4, into one
 * JSON-serializable object. It offers lookups by name, by Id or by 1-based index. A shared static
 * NullProfil with empty Id and Name stands for "no profile": it heads AllProfils and is what every
 * lookup returns when nothing matches.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PreparationProfils : BaseObject
    {
        private PreparationProfil _PreparationProfil1;
        private PreparationProfil _PreparationProfil2;
        private PreparationProfil _PreparationProfil3;
        private PreparationProfil _PreparationProfil4;

        /// <summary>
        /// Static and shared by every instance, so changes to it show through all of them. As a
        /// static field without DataMember, it is not part of the JSON.
        /// </summary>
        public static readonly PreparationProfil NullProfil = new PreparationProfil() { Id = string.Empty, Name = string.Empty };

        /// <summary>
        /// Empty text yields the four default profiles; otherwise ObjectHelper parses the JSON.
        /// </summary>
        public static PreparationProfils Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson) == false)
            {
                return ObjectHelper.DeserializeObject<PreparationProfils>(dataInJson, true);
            }
            else
            {
                return new PreparationProfils();
            }
        }

        public PreparationProfils()
        {
            _PreparationProfil1 = new PreparationProfil() { Id = "Profil1" };
            _PreparationProfil2 = new PreparationProfil() { Id = "Profil2" };
            _PreparationProfil3 = new PreparationProfil() { Id = "Profil3" };
            _PreparationProfil4 = new PreparationProfil() { Id = "Profil4" };
        }

        public static string Serialize(PreparationProfils options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Builds a new array on each read that holds the four profile slots in order, without
        /// NullProfil.
        /// </summary>
        public PreparationProfil[] AllNotNullProfils
        {
            get { return new PreparationProfil[] { PreparationProfil1, PreparationProfil2, PreparationProfil3, PreparationProfil4 }; }
        }

        public PreparationProfil[] AllProfils
        {
            get { return new PreparationProfil[] { NullProfil, PreparationProfil1, PreparationProfil2, PreparationProfil3, PreparationProfil4 }; }
        }

        /// <summary>
        /// Exact, case-sensitive match on Name, with NullProfil checked first, so an empty name
        /// returns NullProfil. A null name matches the first profile whose Name was never set.
        /// </summary>
        public PreparationProfil GetProfilByName(string name)
        {
            foreach (PreparationProfil item in AllProfils)
            {
                if (name == item.Name)
                {
                    return item;
                }
            }
            return NullProfil;
        }

        /// <summary>
        /// Exact, case-sensitive match on Id. An empty Id returns NullProfil because it is checked
        /// first, and unknown Ids also return NullProfil.
        /// </summary>
        public PreparationProfil GetProfilById(string id)
        {
            foreach (PreparationProfil item in AllProfils)
            {
                if (id == item.Id)
                {
                    return item;
                }
            }
            return NullProfil;
        }

        /// <summary>
        /// Accepts 1 to 4 only: 3 returns PreparationProfil3 through array slot 2, while 0, 5 or
        /// any negative value returns NullProfil.
        /// </summary>
        public PreparationProfil GetProfilIndex(int indexFrom1)
        {
            if (indexFrom1 >= 1 && indexFrom1 <= 4)
            {
                return AllNotNullProfils[indexFrom1 - 1];
            }
            return NullProfil;
        }

        [DataMember]
        public PreparationProfil PreparationProfil1 { get { return _PreparationProfil1; } set { if (_PreparationProfil1 != value) { _PreparationProfil1 = value; NotifyPropertyChanged("PreparationProfil1"); } } }
        [DataMember]
        public PreparationProfil PreparationProfil2 { get { return _PreparationProfil2; } set { if (_PreparationProfil2 != value) { _PreparationProfil2 = value; NotifyPropertyChanged("PreparationProfil2"); } } }
        [DataMember]
        public PreparationProfil PreparationProfil3 { get { return _PreparationProfil3; } set { if (_PreparationProfil3 != value) { _PreparationProfil3 = value; NotifyPropertyChanged("PreparationProfil3"); } } }
        [DataMember]
        public PreparationProfil PreparationProfil4 { get { return _PreparationProfil4; } set { if (_PreparationProfil4 != value) { _PreparationProfil4 = value; NotifyPropertyChanged("PreparationProfil4"); } } }
    }
}
