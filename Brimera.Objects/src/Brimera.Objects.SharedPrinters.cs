/*
 * Keeps exactly six shared printer slots as one JSON-serializable object. A new instance fills
 * them with ids "1" to "6" and names "Printer1" to "Printer6". Deserialize returns that default
 * for empty input and otherwise returns ObjectHelper's result. GetByName and GetById resolve a key
 * to one slot, and AllPrinters lists all six in slot order.
 */
namespace Brimera.Objects
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SharedPrinters : BaseObject
    {
        public static SharedPrinters Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<SharedPrinters>(dataInJson, true);

            return new SharedPrinters();
        }

        /// <summary>
        /// Slots are filled through the fields, so no notifications fire here, and each slot gets
        /// its own item instance.
        /// </summary>
        public SharedPrinters()
        {
            _Printer1 = new SharedPrinterItem() { Id = "1", Name = "Printer1" };
            _Printer2 = new SharedPrinterItem() { Id = "2", Name = "Printer2" };
            _Printer3 = new SharedPrinterItem() { Id = "3", Name = "Printer3" };
            _Printer4 = new SharedPrinterItem() { Id = "4", Name = "Printer4" };
            _Printer5 = new SharedPrinterItem() { Id = "5", Name = "Printer5" };
            _Printer6 = new SharedPrinterItem() { Id = "6", Name = "Printer6" };
        }

        public static string Serialize(SharedPrinters options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }
        public override string ToString()
        {
            return Serialize(this);
        }
        SharedPrinterItem _Printer1;
        [DataMember]
        public SharedPrinterItem Printer1
        {
            get => _Printer1;
            // The comparison is by reference, so editing the item's own properties does not notify
            // on this property.
            set { if (_Printer1 != value) { _Printer1 = value; NotifyPropertyChanged("Printer1"); } }
        }
        SharedPrinterItem _Printer2;
        [DataMember]
        public SharedPrinterItem Printer2
        {
            get => _Printer2;
            set { if (_Printer2 != value) { _Printer2 = value; NotifyPropertyChanged("Printer2"); } }
        }
        SharedPrinterItem _Printer3;
        [DataMember]
        public SharedPrinterItem Printer3
        {
            get => _Printer3;
            set { if (_Printer3 != value) { _Printer3 = value; NotifyPropertyChanged("Printer3"); } }
        }
        SharedPrinterItem _Printer4;
        [DataMember]
        public SharedPrinterItem Printer4
        {
            get => _Printer4;
            set { if (_Printer4 != value) { _Printer4 = value; NotifyPropertyChanged("Printer4"); } }
        }
        SharedPrinterItem _Printer5;
        [DataMember]
        public SharedPrinterItem Printer5
        {
            get => _Printer5;
            set { if (_Printer5 != value) { _Printer5 = value; NotifyPropertyChanged("Printer5"); } }
        }
        SharedPrinterItem _Printer6;
        [DataMember]
        public SharedPrinterItem Printer6
        {
            get => _Printer6;
            set { if (_Printer6 != value) { _Printer6 = value; NotifyPropertyChanged("Printer6"); } }
        }

        /// <summary>
        /// Checks slots from 6 down to 2 and returns Printer1 for anything else. With the default
        /// names, "Printer9" therefore yields Printer1, and when two slots share a name the
        /// higher-numbered slot wins. Every slot must be non-null because its Name is read, and
        /// string equality here is ordinal and case-sensitive.
        /// </summary>
        public SharedPrinterItem GetByName(string name)
        {
            if (name == Printer6.Name)
                return Printer6;
            else if (name == Printer5.Name)
                return Printer5;
            else if (name == Printer4.Name)
                return Printer4;
            else if (name == Printer3.Name)
                return Printer3;
            else if (name == Printer2.Name)
                return Printer2;
            else
                return Printer1;
        }

        /// <summary>
        /// Uses the same order and fallback as GetByName: with the default ids, "4" returns
        /// Printer4, while "9" or null returns Printer1.
        /// </summary>
        public SharedPrinterItem GetById(string id)
        {
            if (id == Printer6.Id)
                return Printer6;
            else if (id == Printer5.Id)
                return Printer5;
            else if (id == Printer4.Id)
                return Printer4;
            else if (id == Printer3.Id)
                return Printer3;
            else if (id == Printer2.Id)
                return Printer2;
            else
                return Printer1;
        }

        /// <summary>
        /// Builds a new array on every access, in slot order 1 to 6; the array is new, but its
        /// items are the live slot objects.
        /// </summary>
        public SharedPrinterItem[] AllPrinters => new[] { Printer1, Printer2, Printer3, Printer4, Printer5, Printer6 };
    }
}
