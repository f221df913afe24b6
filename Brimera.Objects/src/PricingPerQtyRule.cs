/*
 * Parses, stores and formats quantity-based pricing rules, and tests whether a quantity falls in a
 * rule's range. DeserializeFromCSV splits text into lines, builds one rule per non-blank line
 * through the string constructor, then pads the result to at least five rules. SerializeToCSV
 * writes each rule's ToString output as one line, in the layout the string constructor reads back.
 * Every property setter raises change notification only when the value differs. IsMatch combines
 * the on flag with an inclusive MinQty to MaxQty test.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Data;
using System.Globalization;
using Brimera.Common;

namespace Brimera.Objects
{
    #region PricingPerQtyRule 
    [DataContract]
    public class PricingPerQtyRule : BaseObject
    {
        #region Static member and constructor
        static public PricingPerQtyRule[] DeserializeFromCSV(string csvData)
        {
            var listRules = new List<PricingPerQtyRule>();
            // Null, empty or whitespace-only input skips parsing entirely and yields just the five
            // padding rules.
            if (!string.IsNullOrWhiteSpace(csvData))
            {
                string line = null;
                using (var sr = new System.IO.StringReader(csvData))
                {
                    while ((line = sr.ReadLine())!= null)
                    {
                        // Blank lines are dropped. A non-blank line with fewer than six fields
                        // still adds a rule, left at default values by the constructor.
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            listRules.Add(new PricingPerQtyRule(line));
                        }
                    }
                }
            }
            //Rule padding
            if (listRules.Count < 5)
            {
                // Padding continues Pos from the current count: with two parsed rules it adds Pos
                // 2, 3 and 4. With five or more rules nothing is added and nothing is trimmed, and
                // parsed rules' own Pos values are not checked.
                for (int i = listRules.Count; i < 5; i ++)
                {
                    // Padding rules are off, so IsMatch returns false for them whatever the
                    // quantity.
                    listRules.Add(new PricingPerQtyRule() { IsOn = false, MaxQty = 0, MinQty = 0, Mode = 0, Pos = i, UnitPrice = 0 });
                }
            }
            return listRules.ToArray();    
        }

        static public string SerializeToCSV(PricingPerQtyRule[] rules)
        {
            // A null array gives null rather than an empty string; an empty array gives an empty
            // string.
            if (rules == null)
            {
                return null;
            }
            var strb = new StringBuilder();
            foreach (var r in rules)
            {
                // AppendLine ends every rule, the last included, with a newline.
                // StringReader.ReadLine in DeserializeFromCSV treats that final newline as a line
                // end, not as an extra line.
                strb.AppendLine(r.ToString());
            }
            return strb.ToString();
        }

        /// <summary>
        /// Fields are '|'-separated in the order Pos, IsOn, MinQty, MaxQty, Mode, UnitPrice. Fields
        /// after the sixth are ignored, and Name is never read from this format.
        /// </summary>
        public PricingPerQtyRule(string line)
        {
            if (!string.IsNullOrWhiteSpace(line))
            {
                var items = line.Split('|');
                // With fewer than six fields, every property stays at its default instead of the
                // constructor failing.
                if (items.Length >= 6)
                {
                    this.Pos = items[0].ToInt();
                    this.IsOn = items[1].ToBool();
                    this.MinQty = items[2].ToInt();
                    this.MaxQty = items[3].ToInt();
                    this.Mode = items[4].ToInt();
                    // UnitPrice uses the invariant culture on both read and write, so a price
                    // written as 9.5 reads back as 9.5 whatever the machine's culture.
                    this.UnitPrice = items[5].ToDecimal(CultureInfo.InvariantCulture);
                }
            }
        }

        public override string ToString()
        {
            // Example: Pos 0, on, range 1 to 5, Mode 2 and price 9.5 format as "0|True|1|5|2|9.5".
            // The bool is written as True or False, which ToBool has to read back for a round
            // trip.
            return string.Format("{0}|{1}|{2}|{3}|{4}|{5}", Pos, IsOn, MinQty, MaxQty, Mode, UnitPrice.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Chains to the string constructor with null, which skips parsing and leaves every
        /// property at its default.
        /// </summary>
        public PricingPerQtyRule()
            :this(null)
        {
        }
        #endregion
        #region Member variables

        /// <summary>
        /// Backing field for Name. Neither ToString nor the string constructor touches it, so a
        /// name is lost on a round trip through the '|' format.
        /// </summary>
        string _Name;
        bool _IsOn;
        int _Pos;
        int _MinQty;
        int _MaxQty;
        int _Mode;
        decimal _UnitPrice;
        #endregion
        #region Properties

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set 
            {
                if(_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
       
        [DataMember]
        public bool IsOn
        {
            get { return _IsOn; }
            set 
            {
                if(_IsOn != value)
                {
                    _IsOn = value;
                    NotifyPropertyChanged("IsOn");
                }
            }
        }
       
        [DataMember]
        public int Pos
        {
            get { return _Pos; }
            set 
            {
                if(_Pos != value)
                {
                    _Pos = value;
                    NotifyPropertyChanged("Pos");
                }
            }
        }

        /// <summary>
        /// One-based display form of Pos: Pos 0 shows as "1", Pos 4 as "5".
        /// </summary>
        public string PosAsString { get { return (Pos + 1).ToString(); } }
       
        [DataMember]
        public int MinQty
        {
            get { return _MinQty; }
            set 
            {
                if(_MinQty != value)
                {
                    _MinQty = value;
                    NotifyPropertyChanged("MinQty");
                }
            }
        }
       
        [DataMember]
        public int MaxQty
        {
            get { return _MaxQty; }
            set 
            {
                if(_MaxQty != value)
                {
                    _MaxQty = value;
                    NotifyPropertyChanged("MaxQty");
                }
            }
        }
       
        [DataMember]
        public int Mode
        {
            get { return _Mode; }
            set 
            {
                if(_Mode != value)
                {
                    _Mode = value;
                    NotifyPropertyChanged("Mode");
                }
            }
        }
       
        [DataMember]
        public decimal UnitPrice
        {
            get { return _UnitPrice; }
            set 
            {
                if(_UnitPrice != value)
                {
                    _UnitPrice = value;
                    NotifyPropertyChanged("UnitPrice");
                }
            }
        }
        #endregion

        private bool IsQtyMatch(double qty)
        {
            // Both bounds are inclusive, and the integer bounds widen to double. With MinQty 1 and
            // MaxQty 3, quantities 1, 2.5 and 3 match, but 3.01 does not. If MinQty is above
            // MaxQty, nothing matches.
            return qty >= MinQty && qty <= MaxQty;
        }
        public bool IsMatch(double qty)
        {
            // IsOn is tested first, so a rule that is off never matches, even when the quantity is
            // in range.
            return  IsOn && IsQtyMatch(qty);
        }
    }
    #endregion
}
