/*
 * Describes one option held by a customer as a data contract: ids, free texts, a status code, one
 * nullable date per stage, the owning CustomerId and a nested FidelityProgram. The class holds no
 * logic, and nothing here ties OptionStatus to which stage dates are set.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos;

[DataContract]
public class CustomerOption
{
    public CustomerOption()
    {
    }

    [DataMember]
    public System.Guid CustomerOptionId
    {
        get;
        set;
    }

    [DataMember]
    public System.DateTime xModifiedDate
    {
        get;
        set;
    }

    [DataMember]
    public string AdditionalInfo
    {
        get;
        set;
    }

    [DataMember]
    public string Comment
    {
        get;
        set;
    }

    [DataMember]
    public string Reference
    {
        get;
        set;
    }

    [DataMember]
    public int OptionStatus
    {
        get;
        set;
    }

    /// <summary>
    /// Each stage date is nullable; null means that stage carries no date.
    /// </summary>
    [DataMember]
    public System.DateTime? NewDate
    {
        get;
        set;
    }

    [DataMember]
    public System.DateTime? ProcessingDate
    {
        get;
        set;
    }

    [DataMember]
    public System.DateTime? ValidatedDate
    {
        get;
        set;
    }

    [DataMember]
    public System.DateTime? StartedDate
    {
        get;
        set;
    }

    [DataMember]
    public System.DateTime? SuspendedDate
    {
        get;
        set;
    }

    [DataMember]
    public System.DateTime? ObsoletedDate
    {
        get;
        set;
    }

    [DataMember]
    public System.DateTime? CanceledDate
    {
        get;
        set;
    }

    [DataMember]
    public System.DateTime? ClosedDate
    {
        get;
        set;
    }

    /// <summary>
    /// Non-nullable, unlike CustomerLine.CustomerId, so an unset owner reads as Guid.Empty rather
    /// than null.
    /// </summary>
    [DataMember]
    public System.Guid CustomerId
    {
        get;
        set;
    }

    /// <summary>
    /// A reference that can be null when no programme is sent, so readers must check it before use.
    /// </summary>
    [DataMember]
    public FidelityProgram FidelityProgram
    {
        get;
        set;
    }
}
