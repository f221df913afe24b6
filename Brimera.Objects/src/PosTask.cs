using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A piece of work queued by a PosTaskManager and kept as a JSON file in the manager's folders
    /// until it is done. A new task replaces the queued ones with the same TaskUnicityCode.
    /// </summary>
    [DataContract]
    public class PosTask
    {
        [DataMember] public Guid PosTaskId { get; set; } = Guid.NewGuid();
        [DataMember] public DateTime CreateDate { get; set; } = DateTime.Now;
        /// <summary>Tasks sharing a code stand for the same work: only the newest is kept.</summary>
        [DataMember] public string TaskUnicityCode { get; set; }
        /// <summary>Times the task has been tried; 0 for a new task.</summary>
        [DataMember] public int TryCount { get; set; }
        /// <summary>A deferrable task that fails waits in Deferred for the next start instead of failing for good.</summary>
        [DataMember] public bool IsDeferrable { get; set; }
        /// <summary>What to do and with what, as the executor of the category reads it.</summary>
        [DataMember] public string Content { get; set; }

        /// <summary>File of the task: creation time first so the folder lists oldest first.</summary>
        public string GetFileName() => $"{CreateDate:yyyyMMddHHmmssfff}_{PosTaskId}.json";

        /// <summary>File that tasks sharing a unicity code share, so a newer one overwrites an older one.</summary>
        public string GetOverridenFileName() => string.IsNullOrEmpty(TaskUnicityCode) ? GetFileName() : MakeSafe(TaskUnicityCode) + ".json";

        private static string MakeSafe(string name)
        {
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name;
        }

        public static PosTask Deserialize(string json) => ObjectHelper.DeserializeObject<PosTask>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }
}
