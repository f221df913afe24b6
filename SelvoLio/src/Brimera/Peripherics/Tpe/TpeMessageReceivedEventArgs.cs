/*
 * Carries one received string as event data; the constructor stores it, and the Message property
 * can still replace it later.
 */
namespace Brimera.Peripherics.Tpe
{
    public class TpeMessageReceivedEventArgs : EventArgs
    {
        private string _Message;

        public TpeMessageReceivedEventArgs(string receivedMessage) 
        {
            _Message = receivedMessage;
        }

        public string Message { get => _Message; set => _Message = value; }
    }
}
