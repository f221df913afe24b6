/*
 * Describes GeHo settings: an on/off switch, an endpoint string, and three lists that pair GeHo
 * tax, category and payment codes with point-of-sale codes, names or ids. Each mapping entry is an
 * observable data-contract object whose setters notify only on change. GeHoConfig turns to and
 * from JSON through ObjectHelper, returns a default instance for null or empty input, and gives
 * that same JSON from ToString.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class GeHoTaxMapping : BaseObject
    {
        /// <summary>
        /// Tax codes are strings on both sides, and the point-of-sale side also keeps a name next
        /// to its code.
        /// </summary>
        private string _geHoTaxcode;
        private string _posTaxName;
        private string _posTaxCode;


        [DataMember]
        public string GeHoTaxCode
        {
            get => _geHoTaxcode;
            set
            {
                if (_geHoTaxcode != value)
                {
                    _geHoTaxcode = value;
                    NotifyPropertyChanged(nameof(GeHoTaxCode));
                }
            }
        }

        [DataMember]
        public string PosTaxName
        {
            get => _posTaxName;
            set
            {
                if (_posTaxName != value)
                {
                    _posTaxName = value;
                    NotifyPropertyChanged(nameof(PosTaxName));
                }
            }
        }

        [DataMember]
        public string PosTaxCode
        {
            get => _posTaxCode;
            set
            {
                if (_posTaxCode != value)
                {
                    _posTaxCode = value;
                    NotifyPropertyChanged(nameof(PosTaxCode));
                }
            }
        }
    }

    [DataContract]
    public class GeHoCategoryMapping : BaseObject
    {
        /// <summary>
        /// GeHo category codes are ints, while the point-of-sale category is identified by a Guid,
        /// with its name kept alongside.
        /// </summary>
        private int _geHoCategoryCode;
        private string _posCategoryName;
        private Guid _posCategoryId;


        [DataMember]
        public int GeHoCategoryCode
        {
            get => _geHoCategoryCode;
            set
            {
                if (_geHoCategoryCode != value)
                {
                    _geHoCategoryCode = value;
                    NotifyPropertyChanged(nameof(GeHoCategoryCode));
                }
            }
        }


        [DataMember]
        public string PosCategoryName
        {
            get => _posCategoryName;
            set
            {
                if (_posCategoryName != value)
                {
                    _posCategoryName = value;
                    NotifyPropertyChanged(nameof(PosCategoryName));
                }
            }
        }

        [DataMember]
        public Guid PosCategoryId
        {
            get => _posCategoryId;
            set
            {
                if (_posCategoryId != value)
                {
                    _posCategoryId = value;
                    NotifyPropertyChanged(nameof(PosCategoryId));
                }
            }
        }

    }

    [DataContract]
    public class GeHoPaymentMapping : BaseObject
    {
        /// <summary>
        /// Payment codes are int on the GeHo side and string on the point-of-sale side.
        /// </summary>
        private int _geHoPaymentCode;
        private string _posPaymentCode;

        [DataMember]
        public int GeHoPaymentCode
        {
            get => _geHoPaymentCode;
            set
            {
                if (_geHoPaymentCode != value)
                {
                    _geHoPaymentCode = value;
                    NotifyPropertyChanged(nameof(GeHoPaymentCode));
                }
            }
        }

        [DataMember]
        public string PosPaymentCode
        {
            get => _posPaymentCode;
            set
            {
                if (_posPaymentCode != value)
                {
                    _posPaymentCode = value;
                    NotifyPropertyChanged(nameof(PosPaymentCode));
                }
            }
        }
    }

    [DataContract]
    public class GeHoConfig : BaseObject
    {
        private bool _active;
        /// <summary>
        /// The default endpoint holds until it is replaced by assignment or deserialized data. The
        /// three mapping lists start null.
        /// </summary>
        private string _endpoint = "http://pms-soap.example:8012/soap/";
        private IEnumerable<GeHoTaxMapping> _taxMapping;
        private IEnumerable<GeHoCategoryMapping> _categoryMapping;
        private IEnumerable<GeHoPaymentMapping> _paymentMapping;

        /// <summary>
        /// Null or empty JSON yields a fresh instance with Active false, the default endpoint and
        /// null mappings. Any other input is passed to ObjectHelper with the flag true.
        /// </summary>
        public static GeHoConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new GeHoConfig();
            }

            return ObjectHelper.DeserializeObject<GeHoConfig>(dataInJson, true);

        }

        public static string Serialize(GeHoConfig config)
        {
            return ObjectHelper.SerializeObject(config, true);
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public bool Active
        {
            get => _active;
            set
            {
                if (_active != value)
                {
                    _active = value;
                    NotifyPropertyChanged(nameof(Active));
                }
            }
        }

        [DataMember]
        public string EndPoint
        {
            get => _endpoint;
            set
            {
                if (_endpoint != value)
                {
                    _endpoint = value;
                    NotifyPropertyChanged(nameof(EndPoint));
                }
            }
        }

        /// <summary>
        /// The collection setters have no equality test, so every assignment notifies, even of the
        /// same reference. Changes made inside the collection itself raise nothing here.
        /// </summary>
        [DataMember]
        public IEnumerable<GeHoTaxMapping> TaxMapping
        {
            get => _taxMapping;
            set
            {
                _taxMapping = value;
                NotifyPropertyChanged(nameof(TaxMapping));
            }
        }

        [DataMember]
        public IEnumerable<GeHoCategoryMapping> CategoryMapping
        {
            get => _categoryMapping;
            set
            {
                _categoryMapping = value;
                NotifyPropertyChanged(nameof(CategoryMapping));
            }
        }

        [DataMember]
        public IEnumerable<GeHoPaymentMapping> PaymentMapping
        {
            get => _paymentMapping;
            set
            {
                _paymentMapping = value;
                NotifyPropertyChanged(nameof(PaymentMapping));
            }
        }
    }



}
