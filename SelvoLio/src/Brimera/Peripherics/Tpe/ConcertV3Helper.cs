/*
 * Builds and reads tagged text messages in which every field is a two-character tag name, then its
 * value length as three zero-padded digits, then the value. The Set methods write one tag of a
 * ConcertV3Message and return the same instance for chaining, and GetDebitMessage and
 * GetIdentificationMessageIp chain them. ConvertToTransactionMessage writes the message's
 * ValuedTags in list order and frames the result for serial, or optionally adds a two-byte length
 * prefix. TryParse works the other way: it searches the received text for each known tag, collects
 * every ZT occurrence and sorts ValuedTags by where each tag was found.
 */
using System;
using System.Linq;
using System.Text;

namespace Brimera.Peripherics.Tpe
{
    public class ConcertV3Helper
    {
        /// <summary>
        /// Values for the CZ tag; SetProtocol and GetDebitMessage default to Protocol0310_CZ, and
        /// GetIdentificationMessageIp always uses it.
        /// </summary>
        public const string Protocol0320_CZ = "0320";

        public const string Protocol0310_CZ = "0310";

        public const string Protocol0300_CZ = "0300";

        public const string ProtocolId_CJ = "338451777502";

        /// <summary>
        /// One-character control codes; ConvertToTransactionMessage frames serial messages with STX
        /// in front and ETX after the tags.
        /// </summary>
        public const string ENQ = "\x05";

        public const string ACK = "\x06";

        public const string NAK = "\x15";

        public const string STX = "\x02";

        public const string ETX = "\x03";

        public const string EOT = "\x04";


        /// <summary>
        /// Writes the tag name, the value length padded to three digits and the value, so CB with
        /// 1250 gives CB0041250; a null or empty value writes nothing, which keeps unset tags out
        /// of the output.
        /// </summary>
        private static StringBuilder AppendTag(StringBuilder sb, string tagName, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                sb.Append(tagName).Append(value.Length.ToString().PadLeft(3, '0')).Append(value);
            }
            return sb;
        }

        private static StringBuilder AppendTag(StringBuilder sb, ConvertV3Tag tag)
        {
            return AppendTag(sb, tag.TagName, tag.Value);
        }



        /// <summary>
        /// ISO-8859-1 turns each character from 0 to 255 into exactly one byte, so the binary
        /// length prefix built by ConvertToTransactionMessage comes back as the same two bytes.
        /// </summary>
        public static byte[] GetBytes(string message)
        {
            return Encoding.GetEncoding("ISO-8859-1").GetBytes(message);
        }

        public static byte[] GetUTF8Bytes(string message)
        {
            return Encoding.UTF8.GetBytes(message);
        }

        /// <summary>
        /// Each byte becomes two hex digits and a space, upper-cased at the end, so {0x02, 0x1F}
        /// gives "02 1F " with a trailing space; the builder is sized for exactly three characters
        /// per byte.
        /// </summary>
        public static string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Writing through the tag's Value setter also adds CZ to the message's ValuedTags when the
        /// tag is linked to the message, or removes it when given an empty string.
        /// </summary>
        public static ConcertV3Message SetProtocol(ConcertV3Message msg, string protocol_CZ = Protocol0310_CZ)
        {
            msg.CZ.Value = protocol_CZ;
            return msg;
        }

        public static ConcertV3Message SetProtocolId(ConcertV3Message msg, string protocolId_CJ = ProtocolId_CJ)
        {
            msg.CJ.Value = protocolId_CJ;
            return msg;
        }

        /// <param name="posMachineIndex_CA">0 to 99</param>
        public static ConcertV3Message SetPosMachineIndex(ConcertV3Message msg, int posMachineIndex_CA)
        {
            // Pads to at least two digits, so 7 becomes 07; 100 stays 100 and -5 stays -5, since
            // PadLeft never shortens.
            string index = posMachineIndex_CA.ToString().PadLeft(2, '0');
            msg.CA.Value = index;
            return msg;
        }

        /// <summary>
        /// (see constants)
        /// </summary>
        public static ConcertV3Message SetAction(ConcertV3Message msg, string action_CD)
        {
            msg.CD.Value = action_CD;
            return msg;
        }

        /// <param name="amountInCts_CB">All amounts are in ¢€!</param>
        public static ConcertV3Message SetAmount(ConcertV3Message msg, int amountInCts_CB)
        {
            // Plain decimal with no padding or separator, so 1250 cents gives 1250; zero gives 0,
            // which is non-empty and still sent.
            string m = amountInCts_CB.ToString();
            msg.CB.Value = m;
            return msg;
        }

        /// <param name="dev_CE">if null, the terminal currency code is set. use this parameter only with a currency different from the default one</param>
        public static ConcertV3Message SetDevise(ConcertV3Message msg, string? dev_CE = null)
        {
            // Only null falls back to the terminal currency code; an empty string is kept and,
            // being empty, takes CE off the message's ValuedTags.
            msg.CE.Value = dev_CE ?? SelvoLio.Services.Nepting.TpeCurrency.NumericCode;
            return msg;
        }

        public static ConcertV3Message SetPriv_CF(ConcertV3Message msg, string? priv_CF = null)
        {
            // Null or empty leaves any earlier CF value in place rather than clearing it.
            if (!string.IsNullOrEmpty(priv_CF))
            {
                msg.CF.Value = priv_CF;
            }
            return msg;
        }

        public static ConcertV3Message SetReceiptManagement_CK(ConcertV3Message msg, bool printByPos)
        {
            // True writes 100 and false 000; both are non-empty, so CK is always present once this
            // runs.
            string printType = null;
            if (printByPos)
            {
                printType = "100";
            }
            else
            {
                printType = "000";
            }

            msg.CK.Value = printType;
            return msg;
        }

        /// <summary>
        /// Encoding.ASCII replaces characters above 127 with '?' before the XOR, so those positions
        /// count as 0x3F.
        /// </summary>
        public static byte CalculateLRC(string data)
        {
            return CalculateLRC(Encoding.ASCII.GetBytes(data));
        }

        public static byte CalculateLRC(byte[] bytes)
        {
            // XOR of every byte, starting from 0: an empty input gives 0, and 0x41 followed by ETX
            // 0x03 gives 0x42.
            byte lrc = 0;

            for (int i = 0; i < bytes.Length; i++)
            {
                lrc = (byte)(lrc ^ bytes[i]);
            }

            return lrc;
        }

        /// <summary>
        /// Tags are written in ValuedTags order, not by name, so the order in which values were
        /// first set is the order sent. For serial the result is STX, tags, ETX, LRC; otherwise it
        /// is the bare tags, with an optional two-byte length in front.
        /// </summary>
        public static string ConvertToTransactionMessage(ConcertV3Message msg, bool isRS232, bool withLenBytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var valuedTag in msg.ValuedTags)
            {
                AppendTag(sb, valuedTag);
            }

            if (isRS232)
            {
                // ETX goes in before the LRC is computed and STX only afterwards, so the checksum
                // covers the tags and ETX but not STX; changing this order changes the LRC.
                sb.Append(ETX);
                var lrc = CalculateLRC(sb.ToString());
                sb.Insert(0, STX);
                byte[] lrcBytes = new byte[] { lrc };
                sb.Append(Encoding.ASCII.GetString(lrcBytes));
            }
            else
            {
                if (withLenBytes)
                {
                    // The cast applies to sb.Length alone, so the sum is an int and GetBytes
                    // returns four little-endian bytes, of which the next line keeps the low two
                    // in big-endian order. The length counts the two prefix bytes too: 30 tag
                    // characters give 32, bytes 0x00 0x20.
                    byte[] lBytes = BitConverter.GetBytes((short)sb.Length + 2);
                    lBytes = new byte[] { lBytes[1], lBytes[0] };
                    // ISO-8859-1 maps each byte to one character, so both length bytes survive
                    // inside the string and GetBytes turns them back into the same values.
                    string lBytesStr = Encoding.GetEncoding("ISO-8859-1").GetString(lBytes);
                    sb.Insert(0, lBytesStr);
                }
            }
            return sb.ToString();
        }




        /// <summary>
        /// The setter calls in this order fix the output order of the tags, since each tag joins
        /// ValuedTags when it first gets a non-empty value.
        /// </summary>
        public static ConcertV3Message GetDebitMessage(int posMachineIndex_CA, int amountInCts_CB, bool receiptPrintByPos = false, string dev_CE = null, string priv_CF = null, string protocolCZ = Protocol0310_CZ)
        {
            ConcertV3Message conpactMessage = new ConcertV3Message();
            ConcertV3Helper.SetProtocol(conpactMessage, protocolCZ);
            ConcertV3Helper.SetProtocolId(conpactMessage, ProtocolId_CJ);
            ConcertV3Helper.SetPosMachineIndex(conpactMessage, posMachineIndex_CA);
            ConcertV3Helper.SetAction(conpactMessage, "0");
            ConcertV3Helper.SetAmount(conpactMessage, amountInCts_CB);
            ConcertV3Helper.SetDevise(conpactMessage, dev_CE);
            ConcertV3Helper.SetReceiptManagement_CK(conpactMessage, receiptPrintByPos);
            if (!string.IsNullOrEmpty(priv_CF))
            {
                ConcertV3Helper.SetPriv_CF(conpactMessage, priv_CF);
            }

            return conpactMessage;
        }


        /// <summary>
        /// Only CZ, CJ, CA and CD are set, with action I; no amount, currency or receipt tag is
        /// included.
        /// </summary>
        public static ConcertV3Message GetIdentificationMessageIp(int posMachineIndex_CA)
        {
            ConcertV3Message msg = new ConcertV3Message();
            ConcertV3Helper.SetProtocol(msg, ConcertV3Helper.Protocol0310_CZ);
            ConcertV3Helper.SetProtocolId(msg, ProtocolId_CJ);
            ConcertV3Helper.SetPosMachineIndex(msg, posMachineIndex_CA);
            ConcertV3Helper.SetAction(msg, "I");
            return msg;
        }

        /// <summary>
        /// Returns false only for null or empty input; any other text returns true even if no tag
        /// is found, and msg is always a fresh instance, never null.
        /// </summary>
        public static bool TryParse(string receivedMessage, out ConcertV3Message msg)
        {
            msg = new ConcertV3Message();

            if (string.IsNullOrEmpty(receivedMessage))
            {
                return false;
            }

            int startIndex;

            // Each call searches from the start of the text, so only the first occurrence of a
            // name is read, and that occurrence may lie inside another tag's value; a name that is
            // absent leaves its tag unchanged.
            FillTag(msg.CZ, receivedMessage);
            FillTag(msg.CA, receivedMessage);
            FillTag(msg.CB, receivedMessage);
            FillTag(msg.CC, receivedMessage);
            FillTag(msg.CD, receivedMessage);
            FillTag(msg.CE, receivedMessage);
            FillTag(msg.CF, receivedMessage);
            FillTag(msg.CG, receivedMessage);
            FillTag(msg.CH, receivedMessage);
            FillTag(msg.CI, receivedMessage);
            FillTag(msg.CJ, receivedMessage);
            FillTag(msg.CA, receivedMessage);
            FillTag(msg.CB, receivedMessage);
            FillTag(msg.CC, receivedMessage);
            FillTag(msg.CD, receivedMessage);
            FillTag(msg.CE, receivedMessage);
            FillTag(msg.CF, receivedMessage);
            FillTag(msg.CH, receivedMessage);
            FillTag(msg.CI, receivedMessage);
            FillTag(msg.AA, receivedMessage);
            FillTag(msg.AB, receivedMessage);
            FillTag(msg.AC, receivedMessage);
            FillTag(msg.AD, receivedMessage);
            FillTag(msg.AE, receivedMessage);
            FillTag(msg.AF, receivedMessage);
            FillTag(msg.AG, receivedMessage);
            FillTag(msg.AH, receivedMessage);
            FillTag(msg.AI, receivedMessage);
            FillTag(msg.AJ, receivedMessage);
            FillTag(msg.AK, receivedMessage);
            FillTag(msg.AL, receivedMessage);
            FillTag(msg.AM, receivedMessage);
            FillTag(msg.AN, receivedMessage);

            // ZT may occur many times: each hit creates a new tag linked to msg and adds it to ZTs
            // even when its length or value could not be read, and the loop ends when IndexOf
            // finds no more.
            startIndex = 0;
            do
            {
                ConvertV3Tag tag = new ConvertV3Tag() { TagName = "ZT" };
                tag.Message = msg;
                startIndex = FillTag(tag, receivedMessage, startIndex);
                if (startIndex >= 0)
                {

                    msg.ZTs.Add(tag);
                    // The search moves past the two-letter name only, not past the value, so
                    // ZT003abcZT001x gives hits at 0 and 8 and then stops; a ZT inside a value is
                    // found as well.
                    startIndex = startIndex + tag.TagName.Length;
                }
            }
            while (startIndex >= 0);

            // Tags are reordered by the position where they were found; a tag with no TagIndex
            // sorts first.
            msg.ValuedTags = msg.ValuedTags.OrderBy(it => it.TagIndex).ToList();
            return true;
        }

        /// <summary>
        /// Returns the index where the name was found, or -1; the tag is filled only when the three
        /// length digits parse and enough characters follow, so CB0041250 at 0 gives value 1250 and
        /// TagIndex 0.
        /// </summary>
        private static int FillTag(ConvertV3Tag tag, string receivedMessage, int startIndex = 0)
        {
            int foundTagIndex = receivedMessage.IndexOf(tag.TagName, startIndex);
            int lengthValueLength = 3;
            int valueLength;
            if (foundTagIndex >= 0 &&
                receivedMessage.Length >= (foundTagIndex + 2 + lengthValueLength) &&
                int.TryParse(receivedMessage.Substring(foundTagIndex + 2, lengthValueLength), out valueLength) &&
                receivedMessage.Length >= (foundTagIndex + 2 + lengthValueLength + valueLength))
            {
                tag.TagIndex = foundTagIndex;
                tag.Value = receivedMessage.Substring(foundTagIndex + 2 + lengthValueLength, valueLength);
            }
            return foundTagIndex;
        }
    }
}
