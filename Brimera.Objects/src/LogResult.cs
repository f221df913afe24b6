/*
 * Pairs an array of EventLog entries with an integer count that is set separately from the array's
 * length.
 */
namespace Brimera.Objects
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LogResult
    {
        #region properties

        [DataMember]
        public EventLog[] Logs { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        #endregion
    }
}
