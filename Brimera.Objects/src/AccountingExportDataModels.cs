/*
 * Wraps a list of accounting-export configurations with a modification stamp and a code string,
 * and converts the whole set to and from a string through ObjectHelper. The constructor and the
 * Models getter keep the list non-null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class AccountingExportDataModels : BaseObject
    {
        private DateTime _xModifiedDate;
        private List<AccountingExportDataModel> _Models;

        /// <summary>
        /// A null or empty string yields a fresh instance stamped with the current time instead of
        /// calling the helper.
        /// </summary>
        public static AccountingExportDataModels Deserialize(string dataString)
        {
            if (!string.IsNullOrEmpty(dataString))
                return Brimera.Objects.ObjectHelper.DeserializeObject<AccountingExportDataModels>(dataString, true);
            return new AccountingExportDataModels();
        }

        public static string Serialize(AccountingExportDataModels businessData)
        {
            return Brimera.Objects.ObjectHelper.SerializeObject(businessData, true);
        }

        public AccountingExportDataModels()
        {
            xModifiedDate = DateTime.Now;
            _Models = new List<AccountingExportDataModel>();
        }

        [DataMember]
        public DateTime xModifiedDate
        {
            get { return _xModifiedDate; }
            set
            {
                if (_xModifiedDate != value)
                {
                    _xModifiedDate = value;
                    NotifyPropertyChanged("xModifiedDate");
                }
            }
        }

        [DataMember]
        public string BrimeraCode { get; set; }

        [DataMember]
        public List<AccountingExportDataModel> Models
        {
            // Recreates the list if it was left null, so readers never receive null; the setter
            // announces every assignment, even of the same list.
            get { return _Models ?? (_Models = new List<AccountingExportDataModel>()); }
            set { _Models = value; NotifyPropertyChanged("Models"); }
        }
    }
}
