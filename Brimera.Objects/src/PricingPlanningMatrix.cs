/*
 * Holds a sales type name and an array of time-based pricing rules, and picks the rule that
 * applies now. Rules is created lazily with five default rules when it is read while unset.
 * GetCurrentRule scans that array from the end, so the highest-indexed matching rule wins.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    #region PricingPlanningMatrix 
    [DataContract]
    public class PricingPlanningMatrix : BaseObject
    {
        #region Constructor

        #endregion
        #region Member variables

        private string _SalesTypeName;
        private PricingPlanningRule[] _Rules;
        #endregion
        #region Properties

        /// <summary>
        /// Has no DataMember attribute, so under the DataContract it is not serialized, unlike
        /// Rules.
        /// </summary>
        public string SalesTypeName
        {
            get { return _SalesTypeName; }
            set 
            {
                if(_SalesTypeName != value)
                {
                    _SalesTypeName = value;
                    NotifyPropertyChanged("SalesTypeName");
                }
            }
        }
       
        [DataMember]
        public PricingPlanningRule[] Rules
        {
            get 
            {
                // Any read while the field is null builds the defaults, including a read after
                // Rules was set to null. This path assigns the field directly and raises no
                // notification.
                if(_Rules == null)
                {
                    const int MAX_RULE_COUNT = 5;

                    // DayOfWeek runs from Sunday 0 to Saturday 6, so this lists every day. The
                    // single array instance is shared by all five default rules, so changing its
                    // contents through one rule changes it for all five.
                    int[] days = new int[]{(int)DayOfWeek.Sunday, (int)DayOfWeek.Monday, (int)DayOfWeek.Tuesday, (int)DayOfWeek.Wednesday, 
                    (int)DayOfWeek.Thursday, (int)DayOfWeek.Friday, (int)DayOfWeek.Saturday};
                    int margin = 0;
                    int price = 0;
                    _Rules = new PricingPlanningRule[MAX_RULE_COUNT] {
                        new PricingPlanningRule() { Pos = 0, Begin = 0, End = 0, Days = days, Kb = margin, Price = price},
                        new PricingPlanningRule() { Pos = 1, Begin = 0, End = 0, Days = days, Kb = margin, Price = price}, 
                        new PricingPlanningRule() { Pos = 2, Begin = 0, End = 0, Days = days, Kb = margin, Price = price}, 
                        new PricingPlanningRule() { Pos = 3, Begin = 0, End = 0, Days = days, Kb = margin, Price = price}, 
                      new PricingPlanningRule() { Pos = 4, Begin = 0, End = 0, Days = days, Kb = margin, Price = price}
                    };
                }
                return _Rules;
            }
            set 
            {
                if(_Rules != value)
                {
                    _Rules = value;
                    NotifyPropertyChanged("Rules");
                }
            }
        }
        #endregion

        // Get the last rule matching the current time
        public PricingPlanningRule GetCurrentRule()
        {
            // Read once so every rule is judged against the same local-time instant.
            var now = DateTime.Now;
            // Walks from the last index down and returns on the first match, so a later rule
            // overrides an earlier one when both match. With no match, it returns null.
            for(int i = Rules.Length - 1; i >= 0; i --)
            {
                if(Rules[i].IsMatch(now))
                {
                    return Rules[i];
                }
            }
            return null;
        }
    }
    #endregion
}
