using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Serialized as "TransferConfigActionAfterProcessing"; Nothing = 0 is what a
    /// default-initialized field carries.
    /// </summary>
    [DataContract(Name = "TransferConfigActionAfterProcessing")]
    public enum ETransferConfigActionAfterProcessing : int
    {
      
        [EnumMember]
        Nothing = 0,

        [EnumMember]
        Restart = 1,

        [EnumMember]
        Disconnect = 2,

        [EnumMember]
        Notify = 3,
        /// <summary>Back to the till's welcome screen once the data is reloaded.</summary>
        [EnumMember]
        WelcomeScreen = 4,
        /// <summary>Every product is transferred once the data is processed.</summary>
        [EnumMember]
        TransferAllProducts = 5,
        // Names the back office's reload page gives to these actions.
        NONE = Nothing,
        REBOOT = Restart,
        STOP = Disconnect,
        RestartApp = Restart,
        // Names the till's reload screens give: show the till's welcome screen, start the app
        // again from the login, the broadcast notice, and the reloads of machine and app settings.
        ShowCaisseCombos = WelcomeScreen,
        ReinitApp = Disconnect,
        SendBroadCastMessagePolling = Notify,
        CallHardwareTransferConfig = Restart,
        CallAppTransferConfig = Notify,
    }

}
