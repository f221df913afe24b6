/*
 * Runs a card payment debit on a terminal over TCP, using ConcertV3Helper to build and parse tag
 * messages. The constructor only stores the address. Connect opens the socket, and
 * StartTransaction then checks its arguments, sends one debit message, reads one reply and passes
 * it to ProcessReceivedMessage, which maps the reply's AE tag to Accepted or Aborded. Each step
 * records its progress in TransactionStatus, which GetTransactionStatusLabel turns into a display
 * text, and Dispose closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Brimera.Peripherics.Tpe
{
    /// <summary>
    /// IP
    /// </summary>
    public class ConcertV3TpeIp : ITpe, IDisposable
    {
        /// <summary>
        /// This is static, so it holds the last reply seen by any instance and is overwritten by
        /// each transaction.
        /// </summary>
        public static ConcertV3Message LastReceivedMessageObject { get; private set; }

        /// <summary>
        /// Set only after StartTransaction's checks pass, so a rejected call keeps the previous
        /// amount.
        /// </summary>
        public int TransactionValueInCents { get; private set; }

        bool _IsDisposing;

        /// <summary>
        /// Each status maps to a fixed French label; a status with no branch here falls through to
        /// the final label.
        /// </summary>
        public string GetTransactionStatusLabel()
        {
            if (this.TransactionStatus == ETpeTransactionStatus.Aborded)
            {
                return "TRANSACTION ANNULEE";
            }
            else if (this.TransactionStatus == ETpeTransactionStatus.Accepted)
            {
                return "TRANSACTION VALIDEE";
            }
            else if (this.TransactionStatus == ETpeTransactionStatus.ArgumentException)
            {
                return "MONTANT HORS LIMITE";
            }
            else if (this.TransactionStatus == ETpeTransactionStatus.Enquiring)
            {
                return "CONNEXION EN COURS";
            }
            else if (this.TransactionStatus == ETpeTransactionStatus.SendingAmount)
            {
                return "ENVOI MONTANT";
            }
            else if (this.TransactionStatus == ETpeTransactionStatus.Unavailable)
            {
                return "ECHEC CONNEXION TPE";
            }
            else if (this.TransactionStatus == ETpeTransactionStatus.Unknown)
            {
                return "ETAT INCONNU";
            }
            else if (this.TransactionStatus == ETpeTransactionStatus.WaitForENQ)
            {
                return "TRANSACTION EN COURS";
            }
            else if (this.TransactionStatus == ETpeTransactionStatus.WaitForResponse)
            {
                return "ATTENTE REPONSE";
            }

            return "PAS DE TRANSACTION EN COURS";
        }

        private ETpeTransactionStatus _TransactionStatus;
        public ETpeTransactionStatus TransactionStatus
        {
            get { return _TransactionStatus; }
            set { this._TransactionStatus = value; }
        }

        public int MachineNumber { get; private set; }

        public EConcertTransactionType? TransactionType { get; private set; }

        /// <summary>
        /// Created by Connect, so it stays null until Connect has run.
        /// </summary>
        private Socket Sender { get; set; }

        public int Port { get; private set; }

        public string Ip { get; private set; } = string.Empty;

        /// <summary>
        /// Holds the framed text last sent, including the two length bytes when withLenBytes is
        /// true.
        /// </summary>
        public string TransactionMessage { get; private set; } = string.Empty;

        /// <summary>
        /// Holds the raw reply text before parsing; it is emptied at the start of each receive.
        /// </summary>
        public string ReceivedMessage { get; private set; } = string.Empty;

        /// <summary>
        /// No socket is opened here, so Connect must be called before StartTransaction. The status
        /// starts as Enquiring.
        /// </summary>
        public ConcertV3TpeIp(string ip, int port)
        {
            this.TransactionStatus = ETpeTransactionStatus.Enquiring;
            this.Ip = ip;
            this.Port = port;
        }

        public void Connect()
        {
            // The address must be a literal IP; Parse throws on a host name, and this is not
            // caught.
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            IPAddress ipAddress = IPAddress.Parse(this.Ip);
            IPEndPoint remoteEP = new IPEndPoint(ipAddress, this.Port);

            // Creates a socket
            this.Sender = new Socket(AddressFamily.InterNetwork,
                                      SocketType.Stream,
                                      ProtocolType.Tcp);
            try
            {
                // Connects to the specified host 
                this.Sender.Connect(remoteEP);
                // Any connection failure only marks the terminal Unavailable, and StartTransaction
                // then returns early without sending.
                this.TransactionStatus = ETpeTransactionStatus.SendingAmount;
            }
            catch (Exception)
            {
                this.TransactionStatus = ETpeTransactionStatus.Unavailable;
            }
        }


        public ConcertV3Message TransactionMessageObject { get; private set; }

        /// <summary>
        /// Holds the parsed reply from the latest successful parse on this instance.
        /// </summary>
        public ConcertV3Message ReceivedMessageObject { get; private set; }

        /// <summary>
        /// Returns the final status instead of throwing for bad input; only a transaction type
        /// other than Debit throws.
        /// </summary>
        public ETpeTransactionStatus StartTransaction(int machineNumber, int valueInCents, EConcertTransactionType transactionType, bool manageReceipt, bool withLenBytes, string protocolCZ = ConcertV3Helper.Protocol0310_CZ)
        {
            if (this.TransactionStatus == ETpeTransactionStatus.Unavailable)
            {
                return this.TransactionStatus;
            }

            // The number is written as the two-digit CA tag, so it must fit in 0 to 99.
            if (machineNumber < 0 || machineNumber > 99)
            {
                this.TransactionStatus = ETpeTransactionStatus.ArgumentException;
                return this.TransactionStatus;
            }

            if (valueInCents < 0)
            {
                this.TransactionStatus = ETpeTransactionStatus.ArgumentException;
                return this.TransactionStatus;
            }

            // Amounts with more than 8 digits are rejected, so the upper limit is 99,999,999
            // cents.
            if (valueInCents.ToString().Length > 8)
            {
                this.TransactionStatus = ETpeTransactionStatus.ArgumentException;
                return this.TransactionStatus;
            }

            // These fields are stored only once validation has passed.
            this.TransactionValueInCents = valueInCents;
            this.MachineNumber = machineNumber;
            this.TransactionType = transactionType;
            if (transactionType == EConcertTransactionType.Debit)
            {
                // Null currency makes SetDevise use the terminal currency, and null private data
                // leaves out the CF tag.
                ConcertV3Message eft01DebitMsg = ConcertV3Helper.GetDebitMessage(MachineNumber, TransactionValueInCents, manageReceipt, null, null, protocolCZ);
                // Passing false for isRS232 gives the IP framing, which has no STX, ETX or LRC and
                // only the optional length prefix.
                this.TransactionMessage = ConcertV3Helper.ConvertToTransactionMessage(eft01DebitMsg, false, withLenBytes);
                // ISO-8859-1 turns each character from 0 to 255 into exactly one byte, so
                // length-prefix bytes above 0x7F reach the wire unchanged.
                byte[] data = ConcertV3Helper.GetBytes(TransactionMessage);

                String HexString = ConcertV3Helper.ByteArrayToHexString(data);

                try
                {
                    int sendBytes = this.Sender.Send(data);
                    // Status now shows that the message was sent and a reply is awaited.
                    this.TransactionStatus = ETpeTransactionStatus.WaitForENQ;
                }
                catch (Exception)
                {
                    this.TransactionStatus = ETpeTransactionStatus.Unavailable;
                }


                //Receives data
                try
                {

                    this.ReceivedMessage = string.Empty;
                    byte[] runBytes = new byte[1024];
                    // The reply waits up to 120 seconds, enough for the cardholder to finish at
                    // the terminal. A timeout gives Unknown.
                    this.Sender.ReceiveTimeout = 120000;
                    // This is a single Receive of at most 1024 bytes, so a reply split across
                    // several TCP segments is read only in part.
                    int receivedBytes = this.Sender.Receive(runBytes);
                    // Decoded as ASCII, so any reply byte above 0x7F becomes '?' before parsing.
                    this.ReceivedMessage = Encoding.ASCII.GetString(runBytes, 0, receivedBytes);
                    this.TransactionStatus = ETpeTransactionStatus.WaitForResponse;
                }
                catch (Exception)
                {
                    this.TransactionStatus = ETpeTransactionStatus.Unknown;
                }

                try
                {
                    // Runs even after a failed receive; in that case ReceivedMessage is empty,
                    // TryParse returns false and the status ends as Unknown.
                    ProcessReceivedMessage();
                }
                catch (Exception)
                {
                    this.TransactionStatus = ETpeTransactionStatus.Unknown;
                }
            }
            else
            {
                throw new NotSupportedException("Transaction type not supported. TransactionType = " + transactionType.ToString());
            }

            return this.TransactionStatus;
        }

        private void ProcessReceivedMessage()
        {
            ConcertV3Message msg = null;
            if (ConcertV3Helper.TryParse(ReceivedMessage, out msg))
            {
                this.ReceivedMessageObject = msg;
                // Both the instance reply and the shared static one point to the same parsed
                // object.
                LastReceivedMessageObject = msg;
                // Any AE other than "10", including a missing AE, is reported as Aborded.
                if (this.ReceivedMessageObject.AE.Value == ConcertV3AEStatus.OperationEffectuee)
                {
                    this.TransactionStatus = ETpeTransactionStatus.Accepted;
                }
                else
                {
                    this.TransactionStatus = ETpeTransactionStatus.Aborded;
                }
            }
            else
            {
                this.TransactionStatus = ETpeTransactionStatus.Unknown;
                // Only the static reply is cleared; ReceivedMessageObject keeps whatever an
                // earlier parse on this instance stored.
                LastReceivedMessageObject = null;
            }
        }

        /// <summary>
        /// Status is reset to Unknown on the first call even when no socket was ever connected; the
        /// socket is shut down only if it exists and is connected.
        /// </summary>
        public void Dispose()
        {
            if (this._IsDisposing)
            {
                return;
            }
            // The flag is set before the socket is closed, so repeated Dispose calls do nothing.
            this._IsDisposing = true;
            this.TransactionStatus = ETpeTransactionStatus.Unknown;
            if (this.Sender != null && this.Sender.Connected)
            {
                this.Sender.Blocking = false;
                this.Sender.Shutdown(SocketShutdown.Both);
                this.Sender.Close();
            }
        }
    }
}
