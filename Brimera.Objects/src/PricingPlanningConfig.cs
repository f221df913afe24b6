/*
 * Holds one pricing-planning matrix for each of seven sales channels and round-trips the whole set
 * as JSON through ObjectHelper. Deserialize either parses the JSON or falls back to the
 * constructor, which creates and names every matrix. GetRule maps a channel code to its matrix and
 * asks that matrix for the last of its rules that matches the current local time. Each property
 * setter raises a change notification only when a different matrix reference is assigned.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    #region PricingPlanningConfig 
    /// <summary>
    /// Time-based pricing rules, with one matrix per sales channel. It is stored as JSON.
    /// </summary>
    [DataContract]
    public class PricingPlanningConfig : BaseObject
    {
        #region Static member and constructor

        /// <summary>
        /// Null or empty text gives a fresh config with all seven channel matrices created by the
        /// constructor.
        /// </summary>
        public static PricingPlanningConfig Deserialize(string dataInJson)
        {
            // Only null or "" takes the fallback. Whitespace-only text is not caught here and is
            // handed to the deserializer.
            if (!string.IsNullOrEmpty(dataInJson))
            {
                // SalesTypeName is not a DataMember, so the JSON never supplies the names of the
                // loaded matrices.
                return ObjectHelper.DeserializeObject<PricingPlanningConfig>(dataInJson, true);
            }
            else
            {
                return new PricingPlanningConfig();
            }
        }

        /// <summary>
        /// Every channel gets a matrix here, so GetRule can call into a matrix without a null check
        /// on a new config. The UBE matrix is named "UBER EATS", the code that GetRule expects.
        /// </summary>
        public PricingPlanningConfig()
        {
            // No rules are built here. Each matrix creates its five default rules the first time
            // its Rules property is read.
            _SP = new PricingPlanningMatrix();
            _SP.SalesTypeName = "SP";
            _BAR = new PricingPlanningMatrix();
            _BAR.SalesTypeName = "BAR";
            _TER = new PricingPlanningMatrix();
            _TER.SalesTypeName = "TER";
            _LIM = new PricingPlanningMatrix();
            _LIM.SalesTypeName = "LIM";
            _DIR = new PricingPlanningMatrix();
            _DIR.SalesTypeName = "DIR";
            _UBE = new PricingPlanningMatrix();
            _UBE.SalesTypeName = "UBER EATS";
            _EMP = new PricingPlanningMatrix();
            _EMP.SalesTypeName = "EMP";
        }

        /// <summary>
        /// ToString returns this same JSON, so logging an instance writes its full settings.
        /// </summary>
        public static string Serialize(PricingPlanningConfig options)
        {
            // ObjectHelper receives the same true flag here as in Deserialize.
            return ObjectHelper.SerializeObject(options, true);
        }

        public override string ToString()
        {
            return PricingPlanningConfig.Serialize(this);
        }
        #endregion
        #region Member variables

        private PricingPlanningMatrix _SP;
        private PricingPlanningMatrix _EMP;
        private PricingPlanningMatrix _DIR;
        private PricingPlanningMatrix _BAR;
        private PricingPlanningMatrix _LIM;
        private PricingPlanningMatrix _TER;
        /// <summary>
        /// The property and notification use the short name UBE, while the channel code checked in
        /// GetRule and stored in SalesTypeName is "UBER EATS".
        /// </summary>
        private PricingPlanningMatrix _UBE;
        #endregion
        #region Properties

        [DataMember]
        public PricingPlanningMatrix SP
        {
            get { return _SP; }
            set 
            {
                // This compares references, so reassigning the same matrix raises nothing. Editing
                // rules inside a matrix raises no "SP" notification at this level either.
                if(_SP != value)
                {
                    _SP = value;
                    NotifyPropertyChanged("SP");
                }
            }
        }
       
        [DataMember]
        public PricingPlanningMatrix EMP
        {
            get { return _EMP; }
            set 
            {
                if(_EMP != value)
                {
                    _EMP = value;
                    NotifyPropertyChanged("EMP");
                }
            }
        }
       
        [DataMember]
        public PricingPlanningMatrix DIR
        {
            get { return _DIR; }
            set 
            {
                if(_DIR != value)
                {
                    _DIR = value;
                    NotifyPropertyChanged("DIR");
                }
            }
        }
       
        [DataMember]
        public PricingPlanningMatrix BAR
        {
            get { return _BAR; }
            set 
            {
                if(_BAR != value)
                {
                    _BAR = value;
                    NotifyPropertyChanged("BAR");
                }
            }
        }
       
        [DataMember]
        public PricingPlanningMatrix LIM
        {
            get { return _LIM; }
            set 
            {
                if(_LIM != value)
                {
                    _LIM = value;
                    NotifyPropertyChanged("LIM");
                }
            }
        }
       
        [DataMember]
        public PricingPlanningMatrix TER
        {
            get { return _TER; }
            set 
            {
                if(_TER != value)
                {
                    _TER = value;
                    NotifyPropertyChanged("TER");
                }
            }
        }

        [DataMember]
        public PricingPlanningMatrix UBE
        {
            get { return _UBE; }
            set
            {
                if (_UBE != value)
                {
                    _UBE = value;
                    NotifyPropertyChanged("UBE");
                }
            }
        }
        /// <summary>
        /// Get the current rule depending on the sales type code
        /// </summary>
        /// <param name="salesTypeCode"></param>
        /// <returns></returns>
        public PricingPlanningRule GetRule(string salesTypeCode)
        {
            // Codes are matched with exact, case-sensitive string equality. "sp" or "UBE" falls
            // through every branch and returns null.
            if(salesTypeCode == "SP")
            {
                // The matrix scans its rules from the highest index down and returns the first one
                // matching DateTime.Now. With rules at indexes 1 and 3 both matching, the rule at
                // index 3 is returned.
                return this.SP.GetCurrentRule();
            }
            else if(salesTypeCode == "DIR")
            {
                return this.DIR.GetCurrentRule();
            }
            else if(salesTypeCode == "BAR")
            {
                return this.BAR.GetCurrentRule();
            }
            else if(salesTypeCode == "TER")
            {
                return this.TER.GetCurrentRule();
            }
            else if(salesTypeCode == "LIM")
            {
                return this.LIM.GetCurrentRule();
            }
            else if (salesTypeCode == "UBER EATS")
            {
                // The code checked here must match the "UBER EATS" name that the constructor gives
                // the UBE matrix.
                return this.UBE.GetCurrentRule();
            }
            else if (salesTypeCode == "EMP")
            {
                return this.EMP.GetCurrentRule();
            }
            // A null result covers two cases: an unknown code, or a known channel with no rule
            // matching now. The caller cannot tell these apart from the return value alone.
            return null;
        }
        #endregion
    }
    #endregion
}
