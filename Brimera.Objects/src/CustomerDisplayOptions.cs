using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Customer display settings of a machine, kept as JSON in the configuration state: a text
    /// display on a port ("COM") with its messages, or an external screen ("EXTSCREEN") with its
    /// layout (EExtScreenFormat), palette and the content of its header and body
    /// (EScreenContentType; 3 is a carousel turning every so many seconds).
    /// </summary>
    [DataContract]
    public class CustomerDisplayOptions : BaseObject
    {
        public const string ExtScreenPrintMethod = "EXTSCREEN";

        [DataMember] public string PrintMethod { get; set; } = "COM";
        public bool IsEXTSCREEN => PrintMethod == ExtScreenPrintMethod;

        [DataMember] public string WelcomeMsg { get; set; }
        [DataMember] public string ExitMsg { get; set; }
        [DataMember] public bool DisplayCurrentDateTime { get; set; }
        [DataMember] public string CurrencySymbol { get; set; }

        [DataMember] public int ExtScreenFormat { get; set; }
        [DataMember] public string PaletteName { get; set; }
        [DataMember] public bool ShowRenriLiaPlusQrCode { get; set; }
        [DataMember] public int? ExtScreenHeaderContentType { get; set; }
        [DataMember] public string HeaderUrl { get; set; }
        [DataMember] public int ExtScreenHeaderCarrouselPeriodicity { get; set; }
        [DataMember] public int HeaderAnimationIndex { get; set; }
        [DataMember] public int? ExtScreenBodyContentType { get; set; }
        [DataMember] public string WelcomeUrl { get; set; }
        [DataMember] public int ExtScreenBodyCarrouselPeriodicity { get; set; }
        [DataMember] public int AnimationIndex { get; set; }

        public static CustomerDisplayOptions Deserialize(string json) => ObjectHelper.DeserializeObject<CustomerDisplayOptions>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }
}
