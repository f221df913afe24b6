/*
 * Payloads for product history administration: a batched attach request with its result, and a
 * general status result. Its Status can hold one of the five constant strings defined on it.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductHistoryAttachRequest
    {
        [DataMember]
        public string UserLogin { get; set; }

        /// <summary>Versions already attached by earlier batches of the same pass.</summary>
        [DataMember]
        public int AttachedSoFar { get; set; }
    }

    [DataContract]
    public class ProductHistoryAttachResult
    {
        [DataMember]
        public int Attached { get; set; }

        [DataMember]
        public bool IsLast { get; set; }

        /// <summary>
        /// Starts at -1 rather than 0, so an unfilled count can be told apart from a real zero.
        /// </summary>
        [DataMember]
        public int Unattachable { get; set; } = -1;
    }

    [DataContract]
    public class ProductHistoryAdminResult
    {
        /// <summary>
        /// These are const strings, not DataMembers, and serve only as values for Status.
        /// </summary>
        public const string Done = "Done";

        public const string Unchanged = "Unchanged";

        public const string Collision = "Collision";

        public const string Invalid = "Invalid";

        public const string NotFound = "NotFound";

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Warning { get; set; }
    }
}
