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
        // What the till's sales type form offers after a send: stay on the order, quit it, or alert.
        [EnumMember]
        Stay = 2,
        [EnumMember]
        Quit = 3,
        [EnumMember]
        Alert = 4,
        // What the back office's sales type form offers after a send: print only, or print and create the peripheral object.
        [EnumMember]
        PrintOnly = 5,
        [EnumMember]
        PrintAndCreatePeriphObject = 6,
        // Names another version gives: no option, and asking at each send (the till offers Nothing or Note).
        None = Nothing,
        Choice = Prompt,
    }
}
