/*
 * Builds, serializes and describes the messages that the application exchanges between POS
 * machines. Each static factory sets the same envelope: a new MessageId, the source and target
 * names, an Action string, Type "OnlyOnce" and Status 0. It also packs an action-specific payload
 * into Content, usually as the ToString text of a content object. One factory signs an update
 * request before packing it. The file also holds a lookup that refuses certain actions, plus plain
 * request and content classes that travel as message payloads.
 */
using Brimera.Common;
using Brimera.Objects.Updates;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace Brimera.Objects
{
    /// <summary>
    /// Only members marked DataMember belong to the data contract, so the computed ActionLabel and
    /// IsRequired are not part of the serialized message. Content, Comment, CreateDate and
    /// LimitDate raise change notifications through the BaseObject base class.
    /// </summary>
    [DataContract]
    public class Message : BaseObject
    {
        /// <summary>
        /// The apply and expiry dates travel inside the payload as Brimera date strings, not in the
        /// envelope, so LimitDate is null here. Content is the payload text passed through
        /// StringServices.ToBase64String, so the receiver has to decode it before reading it. The
        /// FromFile variant below does not use this Base64 step.
        /// </summary>
        public static Message BuildProductImportConfigMessage(
            ConfigObject configObject,
            DateTime applyDate,
            DateTime? expiryDate,
            ETransferConfigDataFlag dataFlag,
            ETransferConfigActionAfterProcessing actionAfterProcessing,
            bool forceActionAfterProcessing,
            string? targetPosMachineName,
            string? sourcePosMachineName,
            string? sourceUserLogin,
            List<string> excludedMachineNames
            )
        {

            return new Message()
            {
                MessageId = Guid.NewGuid(),

                LimitDate = null,

                CreateDate = DateTime.Now,

                Action = "ImportProductConfig",

                TargetPosMachine = targetPosMachineName,

                Type = "OnlyOnce",

                Status = 0,

                Content = StringServices.ToBase64String(new ImportProductConfigContent()
                {
                    ConfigObject = configObject,
                    ActionAfterProcessing = actionAfterProcessing,
                    DataFlag = dataFlag,
                    ApplyDate = ConvertExt.ToBrimeraDateString(applyDate),
                    ExpirationDate = expiryDate == null ? null : ConvertExt.ToBrimeraDateString(expiryDate.Value),
                    ForceActionAfterProcessing = forceActionAfterProcessing,
                    ExcludedMachineNames = excludedMachineNames,
                }.ToString(), true),

                SourcePosMachine = sourcePosMachineName,

                SourceUserLogin = sourceUserLogin,

                xModifiedDate = DateTime.Now,
            };
        }



        /// <summary>
        /// Unlike the variant above, applyDate becomes the envelope CreateDate and expiryDate
        /// becomes LimitDate, which stays null when no expiry is given. The payload carries only
        /// the file path and processing options, as plain unencoded text.
        /// </summary>
        public static Message BuildProductImportConfigFromFileMessage(
            string configObjectFilePath,
            DateTime applyDate,
            DateTime? expiryDate,
            ETransferConfigDataFlag dataFlag,
            ETransferConfigActionAfterProcessing actionAfterProcessing,
            bool forceActionAfterProcessing,
            string? targetPosMachineName,
            string? sourcePosMachineName,
            string? sourceUserLogin,
            List<string> excludedMachineNames
            )
        {

            return new Message()
            {
                MessageId = Guid.NewGuid(),

                CreateDate = applyDate,

                LimitDate = expiryDate,

                Action = "ImportProductConfigFromFile",

                TargetPosMachine = targetPosMachineName,

                Type = "OnlyOnce",

                Status = 0,

                Content = new ImportProductConfigFromFileContent()
                {
                    ConfigObjectFilePath = configObjectFilePath,
                    ActionAfterProcessing = actionAfterProcessing,
                    DataFlag = dataFlag,
                    ForceActionAfterProcessing = forceActionAfterProcessing,
                    ExcludedMachineNames = excludedMachineNames,
                }.ToString(),

                SourcePosMachine = sourcePosMachineName,

                SourceUserLogin = sourceUserLogin,

                xModifiedDate = DateTime.Now,
            };
        }

        /// <summary>
        /// The single levelToRequest value fills both LevelToSend and LevelToRequest, and the
        /// target status is always Requested. IsRequired returns false for the resulting
        /// "SendToPreparation" action.
        /// </summary>
        public static Message BuildClaimMessage(Guid salesOrderId, int? levelToRequest, EPrintLocation printLocation, string? preparationProfilId, string? sourcePosMachineName, string? sourceUserLogin, string? targetPosMachineName)
        {

            SendToPreparationContent content = new SendToPreparationContent();

            content.SalesOrderId = salesOrderId;
            content.LevelToSend = levelToRequest;
            content.LevelToRequest = levelToRequest;
            content.PrintLocations = printLocation;
            content.TargetSendStatus = ESendStatus.Requested;
            content.UserLogin = sourceUserLogin;
            content.PosMachineName = sourcePosMachineName;
            content.ProfilId = preparationProfilId;

            // One captured time makes LimitDate exactly one day after CreateDate. xModifiedDate
            // reads the clock again, so it can be a few ticks later.
            DateTime now = DateTime.Now;
            return new Message()
            {
                MessageId = Guid.NewGuid(),

                LimitDate = now.AddDays(1),

                CreateDate = now,

                Action = "SendToPreparation",

                TargetPosMachine = targetPosMachineName,

                Type = "OnlyOnce",

                Status = 0,

                Content = content.ToString(),

                SourcePosMachine = sourcePosMachineName,

                SourceUserLogin = sourceUserLogin,

                xModifiedDate = DateTime.Now,
            };
        }

        /// <summary>
        /// This differs from BuildReloadConfigMessage only in the Action string and in carrying
        /// excludedMachineNames inside the payload. It uses the same one-day limit.
        /// </summary>
        public static Message BuildBroadCastReloadConfigMessage(
            ETransferConfigDataFlag dataFlag,
            ETransferConfigActionAfterProcessing actionAfterProcessing,
            bool forceActionAfterProcessing,
            string? targetPosMachineName,
            string? sourcePosMachineName,
            string? sourceUserLogin,
            List<string> excludedMachineNames)
        {
            DateTime now = DateTime.Now;
            return new Message()
            {
                MessageId = Guid.NewGuid(),

                LimitDate = now.AddDays(1),

                CreateDate = now,

                Action = "BroadCastReloadConfig",

                TargetPosMachine = targetPosMachineName,

                Type = "OnlyOnce",

                Status = 0,

                Content = new BroadCastReloadConfigContent()
                {
                    ActionAfterProcessing = actionAfterProcessing,
                    DataFlag = dataFlag,
                    ForceActionAfterProcessing = forceActionAfterProcessing,
                    ExcludedMachineNames = excludedMachineNames,
                }.ToString(),

                SourcePosMachine = sourcePosMachineName,

                SourceUserLogin = sourceUserLogin,

                xModifiedDate = DateTime.Now,
            };
        }


        /// <summary>
        /// This has no exclusion list, unlike the broadcast variant. The payload holds only the
        /// data flag and the after-processing options.
        /// </summary>
        public static Message BuildReloadConfigMessage(
            ETransferConfigDataFlag dataFlag,
            ETransferConfigActionAfterProcessing actionAfterProcessing,
            bool forceActionAfterProcessing,
            string? targetPosMachineName,
            string? sourcePosMachineName,
            string? sourceUserLogin)
        {
            DateTime now = DateTime.Now;
            return new Message()
            {
                MessageId = Guid.NewGuid(),

                LimitDate = now.AddDays(1),

                CreateDate = now,

                Action = "ReloadConfig",

                TargetPosMachine = targetPosMachineName,

                Type = "OnlyOnce",

                Status = 0,

                Content = new ReloadConfigContent()
                {
                    ActionAfterProcessing = actionAfterProcessing,
                    DataFlag = dataFlag,
                    ForceActionAfterProcessing = forceActionAfterProcessing
                }.ToString(),

                SourcePosMachine = sourcePosMachineName,

                SourceUserLogin = sourceUserLogin,

                xModifiedDate = DateTime.Now,
            };
        }

        /// <summary>
        /// The payload is the JSON text produced by SendLicenceRequestContent.ToString, which
        /// SendLicenceRequestContent.Deserialize reads back on the receiving side.
        /// </summary>
        public static Message BuildSendLicenceRequestMessage(
            string licenceRequestFormData,
            string vendor,
            string licenceLevel,
            string licenceType,
            string billingCode,
            string? targetPosMachineName,
            string? sourcePosMachineName,
            string? sourceUserLogin)
        {
            DateTime now = DateTime.Now;
            return new Message()
            {
                MessageId = Guid.NewGuid(),

                LimitDate = now.AddDays(1),

                CreateDate = now,

                Action = "SendLicenceRequest",

                TargetPosMachine = targetPosMachineName,

                Type = "OnlyOnce",

                Status = 0,

                Content = new SendLicenceRequestContent()
                {
                    LicenceRequestFormData = licenceRequestFormData,
                    Vendor = vendor,
                    LicenceLevel = licenceLevel,
                    LicenceType = licenceType,
                    BillingCode = billingCode,
                }.ToString(),

                SourcePosMachine = sourcePosMachineName,

                SourceUserLogin = sourceUserLogin,

                xModifiedDate = DateTime.Now,
            };
        }


        /// <summary>
        /// Content is the raw periodNumber string, not a serialized object. This is the only
        /// factory in the file with a seven-day limit instead of one day.
        /// </summary>
        public static Message BuildTransferFiscalArchiveMessage(
    string periodNumber,
    string? targetPosMachineName,
    string? sourcePosMachineName,
    string? sourceUserLogin)
        {
            DateTime now = DateTime.Now;
            return new Message()
            {
                MessageId = Guid.NewGuid(),

                LimitDate = now.AddDays(7),

                CreateDate = now,

                Action = "TransferFiscalArchive",

                TargetPosMachine = targetPosMachineName,

                Type = "OnlyOnce",

                Status = 0,

                Content = periodNumber,

                SourcePosMachine = sourcePosMachineName,

                SourceUserLogin = sourceUserLogin,

                xModifiedDate = DateTime.Now,
            };
        }

       


        /// <summary>
        /// Null or empty input returns null without calling the helper. Otherwise the helper's
        /// result is returned as it is, and it can still be null.
        /// </summary>
        public static Message? Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<Message>(dataInJson, true);
            else
                return null;
        }

        /// <summary>
        /// This passes true as the helper's second argument, the same as Deserialize.
        /// SendLicenceRequestContent passes false in both directions.
        /// </summary>
        public static string Serialize(Message msg)
        {
            return ObjectHelper.SerializeObject(msg, true);
        }

        /// <summary>
        /// Stamps the modification time at construction. Every factory in the file still assigns
        /// xModifiedDate again in its initializer.
        /// </summary>
        public Message()
        {
            xModifiedDate = DateTime.Now;
        }

        public static Message BuildRenriLiaUpdateMessage(
            UpdateRequest request,
            string keyId,
            RSA signingKey,
            string? targetPosMachineName,
            string? sourcePosMachineName,
            string? sourceUserLogin)
        {
            // The null check comes before Validate and signing, so a missing request fails with
            // ArgumentNullException instead of failing inside either call.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // One UTC reading feeds both validation and the envelope dates. CreateDate and
            // xModifiedDate therefore match exactly, unlike the other factories, which call
            // DateTime.Now twice. Validate runs before signing, so a request it throws on is never
            // signed.
            DateTime nowUtc = DateTime.UtcNow;
            request.Validate(nowUtc, targetPosMachineName);

            // The signature covers the request under the "RenriLia.UpdateRequest.v1" label. The
            // receiver must check against the same label and keyId, so changing the string breaks
            // verification of existing messages.
            SignedUpdateDocument document = SignedUpdateDocument.Sign(
                request,
                "RenriLia.UpdateRequest.v1",
                keyId,
                signingKey);

            // The UTC time is converted to local time so that the envelope dates use the same
            // local clock that the other factories get from DateTime.Now.
            DateTime now = nowUtc.ToLocalTime();

            // LimitDate is taken from the request's own ExpiresUtc text, read by
            // UpdateProtocol.ReadUtc and converted to local time. The message therefore expires
            // when the signed request does. Content holds the serialized signed document bytes
            // decoded as UTF-8 text.
            return new Message()
            {
                MessageId = Guid.NewGuid(),
                CreateDate = now,
                LimitDate = UpdateProtocol.ReadUtc(request.ExpiresUtc).ToLocalTime(),
                Action = "RequestRenriLiaUpdate",
                Type = "OnlyOnce",
                Status = 0,
                TargetPosMachine = targetPosMachineName,
                SourcePosMachine = sourcePosMachineName,
                SourceUserLogin = sourceUserLogin,
                Content = Encoding.UTF8.GetString(UpdateProtocol.Serialize(document)),
                xModifiedDate = now,
            };
        }

        /// <summary>
        /// This is computed on every read from the current Action through MessageActionLabel, so it
        /// follows any later change to Action and is never stored.
        /// </summary>
        public string ActionLabel
        {
            get
            {
                return MessageActionLabel.GetFromAction(this.Action);
            }
        }

        /// <summary>
        /// Only the two actions listed return false. Any other value, including a null Action,
        /// falls to the default case and counts as required.
        /// </summary>
        public bool IsRequired
        {
            get
            {
                switch (Action)
                {
                    // Client-Serveur non Indispensable au fonctionnement POS
                    case "SendToPreparation":
                        return false;

                    case "SendRealTimeData":
                        return false;

                    default:
                        return true;
                }
            }
        }

        [DataMember]
        public Guid MessageId { get; set; }

        [DataMember]
        public string? SourcePosMachine { get; set; }

        [DataMember]
        public string? TargetPosMachine { get; set; }

        [DataMember]
        public string? SourceUserLogin { get; set; }

        [DataMember]
        public string? TargetUserLogin { get; set; }

        [DataMember]
        public string? Type { get; set; }

        [DataMember]
        public string? Action { get; set; }

        [DataMember]
        public int Status { get; set; }

        /// <summary>
        /// The setter compares by string value, so assigning equal text raises no PropertyChanged
        /// event. Comment follows the same pattern.
        /// </summary>
        private string? _Content;
        [DataMember]
        public string? Content
        {
            get
            {
                return _Content;
            }
            set
            {
                if (_Content != value)
                {
                    _Content = value;
                    NotifyPropertyChanged(nameof(Content));
                }
            }
        }


        private string? _Comment;
        [DataMember]
        public string? Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                if (_Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged(nameof(Comment));
                }
            }
        }

        /// <summary>
        /// DateTime inequality compares ticks only, so setting the same instant with a different
        /// Kind raises no notification.
        /// </summary>
        private DateTime _CreateDate;
        [DataMember]
        public DateTime CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                if (_CreateDate != value)
                {
                    _CreateDate = value;
                    NotifyPropertyChanged(nameof(CreateDate));
                }
            }
        }


        /// <summary>
        /// Assigning null over a null value counts as no change. Assigning a value over null, or
        /// null over a value, raises the notification.
        /// </summary>
        private DateTime? _LimitDate;
        [DataMember]
        public DateTime? LimitDate
        {
            get
            {
                return _LimitDate;
            }
            set
            {
                if (_LimitDate != value)
                {
                    _LimitDate = value;
                    NotifyPropertyChanged(nameof(LimitDate));
                }
            }
        }

        /// <summary>
        /// Unlike the date properties above, this plain auto-property raises no change
        /// notification.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        /// <summary>
        /// Tag is excluded from JSON by JsonIgnore and has no DataMember. It holds runtime data
        /// attached to one instance and never travels with the message. Its setter raises no
        /// notification.
        /// </summary>
        private object? _Tag;
        [JsonIgnore]
        public object? Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                _Tag = value;
            }
        }
    }

    /// <summary>
    /// Maps an action name to the refusal text for that action. A null result means the action is
    /// not refused.
    /// </summary>
    public static class MessageApiRules
    {
        public const string UpdateRefusalText = "MISE A JOUR NON PERMISE PAR CETTE ROUTE";
        public const string ZAfterCloseRefusalText = "SUITE DU Z NON PERMISE PAR CETTE ROUTE";

        /// <summary>
        /// The comparison is exact and case-sensitive. For example, "ZAfterClose" returns the Z
        /// refusal text, while "zafterclose" or a null action returns null.
        /// </summary>
        public static string? GetRefusal(string? action)
        {
            if (action == "ZAfterClose")
            {
                return ZAfterCloseRefusalText;
            }

            if (action == "CheckExeUpdate")
            {
                return UpdateRefusalText;
            }

            return null;
        }
    }

    /// <summary>
    /// Unlike Message, this class does not derive from BaseObject, so its properties raise no
    /// change notifications. The same holds for the two request classes after it.
    /// </summary>
    [DataContract]
    public class CustomerPersonRequest
    {
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string? Gender { get; set; }

        [DataMember]
        public string? LastName { get; set; }

        [DataMember]
        public string? FirstName { get; set; }

        [DataMember]
        public DateTime? BirthDate { get; set; }

        [DataMember]
        public string? Phone { get; set; }

        [DataMember]
        public string? Mobile { get; set; }
    }

    /// <summary>
    /// BeginDate and EndDate are not nullable and default to DateTime.MinValue when absent. Nothing
    /// here checks that BeginDate comes before EndDate.
    /// </summary>
    [DataContract]
    public class CustomerAccountOperationsRequest
    {
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public DateTime BeginDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public string? UserLogin { get; set; }

        [DataMember]
        public string? PosMachineName { get; set; }
    }

    [DataContract]
    public class ApplyCustomerDiscountRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string? PosMachineName { get; set; }
    }

    /// <summary>
    /// This is the payload that BuildSendLicenceRequestMessage stores in Content through ToString.
    /// </summary>
    [DataContract]
    public class SendLicenceRequestContent : BaseObject
    {
        [DataMember]
        public string? LicenceRequestFormData { get; set; }

        [DataMember]
        public string? Vendor { get; set; }

        [DataMember]
        public string? LicenceLevel { get; set; }

        [DataMember]
        public string? LicenceType { get; set; }

        [DataMember]
        public string? BillingCode { get; set; }

        /// <summary>
        /// This never returns null. Null or empty input, or a helper result of null, yields a new
        /// instance whose properties are all null. Message.Deserialize returns null in those cases
        /// instead.
        /// </summary>
        public static SendLicenceRequestContent Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
            {
                SendLicenceRequestContent? obj = ObjectHelper.DeserializeObject<SendLicenceRequestContent>(dataInJson, false);
                if (obj == null) obj = new SendLicenceRequestContent();
                return obj;
            }
            return new SendLicenceRequestContent();
        }

        public static string Serialize(SendLicenceRequestContent data)
        {
            return ObjectHelper.SerializeObject(data, false);
        }

        /// <summary>
        /// Returns the JSON form instead of a type name, which is why the factory can use ToString
        /// directly as the message Content.
        /// </summary>
        public override string ToString()
        {
            return SendLicenceRequestContent.Serialize(this);
        }
    }
}
