/*
 * JSON data contracts for reservations: a filter for searching them, the full data of one
 * reservation, and a list wrapper that pairs the reservations with a count. Each class has the
 * same three helpers. Deserialize turns a JSON string into an instance through ObjectHelper.
 * Serialize turns an instance back into JSON through the same helper. ToString returns that JSON,
 * so logging or string formatting shows the serialized form. Only members marked DataMember take
 * part in serialization, and nested models such as GuestModel or MonetaryValueModel are carried as
 * members of the item.
 */
using System.Runtime.Serialization;
using Brimera.Objects;


namespace Brimera.Apaleo
{

    #region REST API v1 Objects

    #region ReservationAPI1

    //see https://rest.apaleo.com/reservation

    [DataContract]
    public class ReservationFilter
    {
        /// <summary>
        /// A null or empty input yields a new filter with every member unset instead of null, so
        /// callers can read the members without a null check on the result.
        /// </summary>
        public static ReservationFilter Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<ReservationFilter>(dataInJson, true);
            }
            return new ReservationFilter();
        }
        /// <summary>
        /// Whatever ObjectHelper.SerializeObject does with a null item is what callers get here.
        /// </summary>
        public static string Serialize(ReservationFilter item)
        {
            return ObjectHelper.SerializeObject(item, true);
        }
        /// <summary>
        /// Returning the serialized JSON means any string conversion of a filter, such as in
        /// logging, shows its members.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
        /// <summary>
        /// Arrays let one filter carry several statuses or property ids at once.
        /// </summary>
        [DataMember]
        public string[] status { get; set; }
        [DataMember]
        public string[] propertyIds { get; set; }
        [DataMember]
        public string textSearch { get; set; }
        //https://{domain}.{tld}/reservation/v1/reservations?status=<status1>&status=status3>&textSearch=fragment
    }

    /// <summary>
    /// One reservation as carried in JSON. Member names stay lower camel case so they match the
    /// JSON keys one to one.
    /// </summary>
    [DataContract]
    public class ReservationItemModel
    {
        /// <summary>
        /// Like the filter, an empty or null string gives a default item rather than null.
        /// </summary>
        public static ReservationItemModel Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<ReservationItemModel>(dataInJson, true);
            }
            return new ReservationItemModel();
        }
        public static string Serialize(ReservationItemModel item)
        {
            return ObjectHelper.SerializeObject(item, true);
        }
        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public string id { get; set; }
        [DataMember]
        public string bookingId { get; set; }
        [DataMember]
        public string blockId { get; set; }
        [DataMember]
        public string groupName { get; set; }
        [DataMember]
        public string status { get; set; }
        /// <summary>
        /// The time members are non-nullable DateTimeOffset values, so an unset time reads as the
        /// default DateTimeOffset rather than null.
        /// </summary>
        [DataMember]
        public System.DateTimeOffset checkInTime { get; set; }
        [DataMember]
        public System.DateTimeOffset cancellationTime { get; set; }
        [DataMember]
        public System.DateTimeOffset noShowTime { get; set; }
        [DataMember]
        public EmbeddedUnitGroupModel unitGroup { get; set; }
        [DataMember]
        public EmbeddedUnitModel unit { get; set; }
        [DataMember]
        public MonetaryValueModel totalGrossAmount { get; set; }
        [DataMember]
        public System.DateTimeOffset arrival { get; set; }
        [DataMember]
        public System.DateTimeOffset departure { get; set; }
        [DataMember]
        public System.DateTimeOffset created { get; set; }
        [DataMember]
        public System.DateTimeOffset modified { get; set; }
        [DataMember]
        public int adults { get; set; }
        /// <summary>
        /// Holds one entry per child, so its length is the number of children and each value is
        /// that child's age.
        /// </summary>
        [DataMember]
        public int[] childrenAges { get; set; }
        [DataMember]
        public string comment { get; set; }
        [DataMember]
        public string guestComment { get; set; }
        [DataMember]
        public string externalCode { get; set; }
        [DataMember]
        public string channelCode { get; set; }
        [DataMember]
        public string source { get; set; }
        [DataMember]
        public GuestModel primaryGuest { get; set; }
        [DataMember]
        public ReservationAssignedUnitModel[] assignedUnits { get; set; }
        /// <summary>
        /// These two flags are held as strings, not booleans, so readers compare or parse the text
        /// themselves.
        /// </summary>
        [DataMember]
        public string allFoliosHaveInvoice { get; set; }
        [DataMember]
        public string hasCityTax { get; set; }
        [DataMember]
        public string promoCode { get; set; }
        [DataMember]
        public EmbeddedRatePlanModel ratePlan { get; set; }
        [DataMember]
        public EmbeddedPropertyModel property { get; set; }
    }

    /// <summary>
    /// Wraps a page or set of reservations together with a count.
    /// </summary>
    [DataContract]
    public class ReservationListModel
    {
        /// <summary>
        /// Same empty-input rule: the result is a list whose reservations array is null and whose
        /// count is zero.
        /// </summary>
        public static ReservationListModel Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<ReservationListModel>(dataInJson, true);
            }
            return new ReservationListModel();
        }
        public static string Serialize(ReservationListModel item)
        {
            return ObjectHelper.SerializeObject(item, true);
        }
        public override string ToString()
        {
            return Serialize(this);
        }
        [DataMember]
        public ReservationItemModel[] reservations { get; set; }
        /// <summary>
        /// The count is kept as its own member; nothing in this class ties it to the length of
        /// reservations.
        /// </summary>
        [DataMember]
        public int count { get; set; }
    } 

    #endregion

    #endregion

}
