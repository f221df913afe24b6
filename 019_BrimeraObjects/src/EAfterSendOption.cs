using System.Runtime.Serialization;

namespace Brimera.Objects 
{
    public enum EAfterSendOption
    {
        /// <summary>
        /// Note takes 1 implicitly; Prompt is set apart at 99.
        /// </summary>
        [EnumMember]
        Nothing = 0,
        [EnumMember]
        Note,
        [EnumMember]
        Prompt = 99,
        // Names another version gives: no option, and asking at each send (the till offers Nothing or Note).
        None = Nothing,
        Choice = Prompt,
    }
}
