/*
 * Defines plain request and response shapes for cloud administration calls: jobs over user names,
 * group creation, account and orphan handling, object storage settings, device pairing and
 * activation. The types hold data only; their sole behaviour is the defaults set by initialisers
 * and the inheritance of bucket and pairing types. Nullable booleans let a caller leave a flag
 * unset rather than send false.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Objects.Api.Universal.Payloads
{
    public class CloudAdminJobRequest
    {
        public string Operation { get; set; }

        /// <summary>
        /// Several user names can be targeted by one operation, with a single shared Argument.
        /// </summary>
        public string[] UserNames { get; set; }

        public string Argument { get; set; }
    }

    public class CloudAdminGroupRequest
    {
        public string Reference { get; set; }

        public string Group { get; set; }

        public string Profil { get; set; }

        public string Comment { get; set; }

        public string[] Shops { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// Starts at 2, so a request built without setting it carries 2, not 0.
        /// </summary>
        public int ServerIndex { get; set; } = 2;

        /// <summary>
        /// Null distinguishes an omitted choice from an explicit false.
        /// </summary>
        public bool? Preview { get; set; }
    }

    public class CloudAdminScanRequest
    {
        public List<string> Accounts { get; set; }

        public string ReportUrl { get; set; }
    }

    public class CloudAdminObjectStorageRequest
    {
        public string AccessKey { get; set; }

        public string SecretKey { get; set; }

        public CloudAdminBucket PosMachines { get; set; }

        public CloudAdminBucket PosMachinesPremium { get; set; }

        public CloudAdminBucket Servers { get; set; }
    }

    /// <summary>
    /// Reports only whether keys exist via HasKeys; unlike the request, this shape has no key
    /// values.
    /// </summary>
    public class CloudAdminObjectStorageState
    {
        public bool HasKeys { get; set; }

        public CloudAdminBucketState PosMachines { get; set; }

        public CloudAdminBucketState PosMachinesPremium { get; set; }

        public CloudAdminBucketState Servers { get; set; }
    }

    /// <summary>
    /// Extends the bucket settings with an IsSet flag and a Test text.
    /// </summary>
    public class CloudAdminBucketState : CloudAdminBucket
    {
        public bool IsSet { get; set; }

        public string Test { get; set; }
    }

    public class CloudAdminObjectsRequest
    {
        public string Prefix { get; set; }

        public string UserName { get; set; }

        public string Key { get; set; }

        public bool? Servers { get; set; }
    }

    public class CloudAdminUserRequest
    {
        public string UserName { get; set; }

        /// <summary>
        /// Defaults to 20 when not set.
        /// </summary>
        public int Lines { get; set; } = 20;
    }

    public class CloudAdminFtpAccountRequest
    {
        public string UserName { get; set; }

        public string PosName { get; set; }

        public string Password { get; set; }
    }

    public class CloudAdminNightRequest
    {
        public bool? OnlyIfChanged { get; set; }
    }

    public class CloudAdminAccountRequest
    {
        public string UserName { get; set; }

        public string DbName { get; set; }

        public string Password { get; set; }

        public string Profil { get; set; }

        /// <summary>
        /// Each nullable flag can be left out independently of the others.
        /// </summary>
        public bool? IsRef { get; set; }

        public bool? IsTest { get; set; }

        public bool? IsDemo { get; set; }

        public string BaseMode { get; set; }

        public string AccountMode { get; set; }

        public string Comment { get; set; }

        public string BrimeraLogin { get; set; }

        public string AllocatedSiren { get; set; }

        public string AllocatedEmail { get; set; }

        public string AllocatedPhone { get; set; }

        public bool? IsBackupForced { get; set; }
    }

    public class CloudAdminOrphanRequest
    {
        public string DbName { get; set; }

        public string UserName { get; set; }

        public string BrimeraCode { get; set; }
    }

    /// <summary>
    /// Pairs an identifier with the user names it concerns.
    /// </summary>
    public class CloudAdminJobControlRequest
    {
        public string Id { get; set; }

        public string[] UserNames { get; set; }
    }

    public class CloudAdminAlertTestRequest
    {
        public string To { get; set; }
    }

    public class CloudAdminCredentialsRequest
    {
        public string UserName { get; set; }

        public string To { get; set; }
    }

    public class CloudAdminPairingRequest
    {
        public string UserName { get; set; }

        public string Email { get; set; }
    }

    /// <summary>
    /// Adds Email and Name on top of the inherited Code and ExpiresAt.
    /// </summary>
    public class CloudAdminPairingByEmail : CloudAdminPairing
    {
        public string Email { get; set; }

        public string Name { get; set; }
    }

    public class CloudAdminPairing
    {
        public string Code { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ExpiresAt { get; set; }
    }

    public class CloudAdminVerifyDeviceRequest
    {
        public string UserName { get; set; }

        public string Token { get; set; }
    }

    public class CloudAdminActivateRequest
    {
        public string Code { get; set; }

        public string DeviceId { get; set; }
    }

    /// <summary>
    /// Carries a user name, password, server index and pairing token together; ServerIndex has no
    /// initialiser here, so it defaults to 0, unlike the group request.
    /// </summary>
    public class CloudAdminActivation
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public int ServerIndex { get; set; }

        public string PairingToken { get; set; }
    }
}
