using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A named file kept by the server for the establishment (images, translations, kiosk and pad
    /// configurations): its code, category and bytes.
    /// </summary>
    [DataContract]
    public class BlobData : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public string Code { get; set { field = value; NotifyPropertyChanged(); } }
        [DataMember] public string Category { get; set; }
        [DataMember] public string Name { get; set { field = value; NotifyPropertyChanged(); } }
        [DataMember] public string Description { get; set { field = value; NotifyPropertyChanged(); } }
        [DataMember] public byte[] Data { get; set { field = value; NotifyPropertyChanged(); } }
        [DataMember] public int xFlags { get; set; }
        [DataMember] public int? ExtraI1 { get; set; }
    }
}
