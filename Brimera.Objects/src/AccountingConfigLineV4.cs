/*
 * Holds one accounting configuration row tying a group code and key to a journal, an account
 * number and label, and the side on which amounts post. Rows are read from tab-separated text by
 * TryLoadFromString and written back in the same field order by ToString. Each property setter
 * raises NotifyPropertyChanged only when the value actually changes. SetValue applies a row to an
 * AccountingExportLine, flipping the sign when asked and placing the amount on the debit or credit
 * side chosen by IsDebit and the sign.
 */
using Brimera.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Only the properties marked DataMember take part in data-contract serialization; the backing
    /// fields do not.
    /// </summary>
    [DataContract]
    public class AccountingConfigLineV4 : BaseObject
    {
        public AccountingConfigLineV4()
        {
        }

        /// <summary>
        /// Splits on tabs and needs at least seven fields, in the order GroupCode, Key,
        /// JournalCode, CompteNum, CompteLib, IsInverseValue, IsDebit. Fields past the seventh are
        /// ignored, fewer than seven makes it return false with a null result, and line must not be
        /// null.
        /// </summary>
        public static bool TryLoadFromString(string line, out AccountingConfigLineV4 result)
        {
            string[] vTab = line.Split('\t');
            if (vTab.Length < 7)
            {
                result = null;
                return false;
            }
            result = new AccountingConfigLineV4();
            result.GroupCode = vTab[0];
            result.Key = vTab[1];
            result.JournalCode = vTab[2];
            result.CompteNum = vTab[3];
            result.CompteLib = vTab[4];
            // Any flag that ToNullableBool turns into null ends up false through
            // GetValueOrDefault.
            result.IsInverseValue = vTab[5].ToNullableBool().GetValueOrDefault();
            result.IsDebit = vTab[6].ToNullableBool().GetValueOrDefault();
            return true;
        }

        public override string ToString()
        {
            // Null string properties print as empty fields, so the output always has seven
            // columns.
            return $"{GroupCode}\t{Key}\t{JournalCode}\t{CompteNum}\t{CompteLib}\t{IsInverseValue}\t{IsDebit}";
        }

        string _GroupCode;
        [DataMember]
        public string GroupCode
        {
            get { return _GroupCode; }
            set
            {
                if (_GroupCode != value)
                {
                    _GroupCode = value;
                    NotifyPropertyChanged("GroupCode");
                }
            }
        }

        string _Key;
        [DataMember]
        public string Key
        {
            get { return _Key; }
            set
            {
                if (_Key != value)
                {
                    _Key = value;
                    NotifyPropertyChanged("Key");
                }
            }
        }

        string _JournalCode;
        [DataMember]
        public string JournalCode
        {
            get { return _JournalCode; }
            set
            {
                if (_JournalCode != value)
                {
                    _JournalCode = value;
                    NotifyPropertyChanged("JournalCode");
                }
            }
        }

        string _CompteNum;
        [DataMember]
        public string CompteNum
        {
            get { return _CompteNum; }
            set
            {
                if (_CompteNum != value)
                {
                    _CompteNum = value;
                    NotifyPropertyChanged("CompteNum");
                }
            }
        }

        string _CompteLib;
        [DataMember]
        public string CompteLib
        {
            get { return _CompteLib; }
            set
            {
                if (_CompteLib != value)
                {
                    _CompteLib = value;
                    NotifyPropertyChanged("CompteLib");
                }
            }
        }

        bool _IsInverseValue;
        [DataMember]
        public bool IsInverseValue
        {
            get { return _IsInverseValue; }
            set
            {
                if (_IsInverseValue != value)
                {
                    _IsInverseValue = value;
                    NotifyPropertyChanged("IsInverseValue");
                }
            }
        }

        bool _IsDebit;
        [DataMember]
        public bool IsDebit
        {
            get { return _IsDebit; }
            set
            {
                if (_IsDebit != value)
                {
                    _IsDebit = value;
                    NotifyPropertyChanged("IsDebit");
                }
            }
        }

        /// <summary>
        /// Posts value to line on one side and returns the signed amount after any inversion. Debit
        /// rows put non-negative amounts in Debit and negative ones, made positive, in Credit,
        /// while credit rows do the reverse. Only one of Debit and Credit is assigned and the other
        /// keeps its previous value; zero lands on the row's own side. Example: with IsInverseValue
        /// and IsDebit both true and value 50, the value becomes -50, so Credit is set to 50 and
        /// -50 is returned.
        /// </summary>
        public decimal SetValue(AccountingExportLine line, decimal value)
        {
            if (IsInverseValue)
            {
                value = -value;
            }

            if (IsDebit)
            {
                if (value >= 0)
                {
                    line.Debit = value;
                }
                else
                {
                    line.Credit = -value;
                }
            }
            else
            {
                if (value >= 0)
                {
                    line.Credit = value;
                }
                else
                {
                    line.Debit = -value;
                }
            }

            return value;
        }
    }
}
