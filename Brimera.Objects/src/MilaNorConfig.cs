/*
 * Holds the settings for the MilaNor link as a change-notifying object that round-trips through
 * ObjectHelper's string serialization. Deserialize turns a null or empty string, or a null result
 * from the helper, into a default instance built by the constructor. ApiToUse and POpt are the
 * stored ints. ApiToUseEnum, SupplierOrderPriceOption, UseApiV1 and UseApiV2 are computed from
 * them, so the int setters re-announce those views.
 */
using System;
using System.Runtime.Serialization;

#region Newtonsoft
using Newtonsoft;
using Newtonsoft.Json;
#endregion

namespace Brimera.Objects
{
    public class MilaNorConfig : BaseObject
    {
        // Méthodes de serialisation
        public static string Serialize(MilaNorConfig o)
        {
            return ObjectHelper.SerializeObject(o, false);
        }

        /// <summary>
        /// Never returns null. An empty or null s skips the helper, and a null result from the
        /// helper also falls back to a new instance with the constructor defaults.
        /// </summary>
        public static MilaNorConfig Deserialize(string s)
        {
            MilaNorConfig o = (string.IsNullOrEmpty(s) == false) ? ObjectHelper.DeserializeObject<MilaNorConfig>(s, false) : null;
            return o == null ? new MilaNorConfig() : o;
        }

        /// <summary>
        /// A fresh instance gets the default service Uri and API 1, so UseApiV1 is true and
        /// UseApiV2 false. POpt is left at 0.
        /// </summary>
        public MilaNorConfig()
        {
            this._Uri = @"http://127.0.0.1:3083/svc";
            this._ApiToUse = 1;
        }

        /// <summary>
        /// Returns the same string that Serialize produces.
        /// </summary>
        public override string ToString()
        {
            return MilaNorConfig.Serialize(this);
        }

        #region Properties

        private string _Customer;
        [DataMember]
        public string Customer
        {
            get { return _Customer; }
            set
            {
                if (_Customer != value)
                {
                    _Customer = value;
                    NotifyPropertyChanged("Customer");
                }
            }
        }

        private string _AT;
        [DataMember]
        public string AT
        {
            get { return _AT; }
            set
            {
                if (_AT != value)
                {
                    _AT = value;
                    NotifyPropertyChanged("AT");
                }
            }
        }

        private string _Uri;
        [DataMember]
        public string Uri
        {
            get { return _Uri; }
            set
            {
                if (_Uri != value)
                {
                    _Uri = value;
                    NotifyPropertyChanged("Uri");
                }
            }
        }

        private string _Usr;
        [DataMember]
        public string Usr
        {
            get { return _Usr; }
            set
            {
                if (_Usr != value)
                {
                    _Usr = value;
                    NotifyPropertyChanged("Usr");
                }
            }
        }

        private string _Pwd;
        [DataMember]
        public string Pwd
        {
            get { return _Pwd; }
            set
            {
                if (_Pwd != value)
                {
                    _Pwd = value;
                    NotifyPropertyChanged("Pwd");
                }
            }
        }

        /// <summary>
        /// Backing value for the API choice. The setter also announces UseApiV1, UseApiV2 and
        /// ApiToUseEnum because all three are computed from it.
        /// </summary>
        private int _ApiToUse;
        [DataMember]
        public int ApiToUse
        {
            get { return _ApiToUse; }
            set
            {
                if (_ApiToUse != value)
                {
                    _ApiToUse = value;
                    NotifyPropertyChanged("ApiToUse");
                    NotifyPropertyChanged("UseApiV1");
                    NotifyPropertyChanged("UseApiV2");
                    NotifyPropertyChanged("ApiToUseEnum");
                }
            }
        }

        /// <summary>
        /// Enum view of ApiToUse. The cast does no range check, so an int with no matching
        /// EApiVersion name comes back unchanged. The setter goes through ApiToUse, so its
        /// notifications still fire.
        /// </summary>
        public EApiVersion ApiToUseEnum
        {
            get { return (EApiVersion)this.ApiToUse; }
            set { this.ApiToUse = (int)value; }
        }


        private string _PosId;
        [DataMember]
        public string PosId
        {
            get { return _PosId; }
            set
            {
                if (_PosId != value)
                {
                    _PosId = value;
                    NotifyPropertyChanged("PosId");
                }
            }
        }

        /// <summary>
        /// Same pattern as ApiToUse: the price option is stored as an int that starts at 0, and its
        /// setter re-announces SupplierOrderPriceOption.
        /// </summary>
        private int _POpt;
        [DataMember]
        public int POpt
        {
            get { return _POpt; }
            set
            {
                if (_POpt != value)
                {
                    _POpt = value;
                    NotifyPropertyChanged("POpt");
                    NotifyPropertyChanged("SupplierOrderPriceOption");
                }
            }
        }

        public ESupplierOrderPriceOption SupplierOrderPriceOption
        {
            get { return (ESupplierOrderPriceOption)this.POpt; }
            set { this.POpt = (int)value; }
        }

        /// <summary>
        /// True only for 1. With 0, 3 or any other value, both UseApiV1 and UseApiV2 are false.
        /// </summary>
        public bool UseApiV1
        {
            get { return ApiToUse == 1; }
        }

        public bool UseApiV2
        {
            get { return ApiToUse == 2; }
        }

        #endregion
    }
}
