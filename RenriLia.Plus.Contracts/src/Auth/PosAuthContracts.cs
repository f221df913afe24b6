/*
 * Immutable records carry point-of-sale authentication data: biometric status and JSON payloads, a
 * pairing QR with expiry, a device-key request token and reply, and session details.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Auth;

public sealed record PosBiometricStatusDto(
    bool IsEnrolled,
    string PosId,
    string StoreName,
    DateTimeOffset? EnrolledUtc,
    string? PendingPairingPosId = null,
    string? PendingPairingStoreName = null);

public sealed record PosBiometricOptionsDto(string OptionsJson);

public sealed record PosBiometricCompleteRequest(
    string ResponseJson,
    string? PosId = null);

public sealed record PosPairingQrDto(string ImageDataUri, DateTimeOffset ExpiresUtc);

public sealed record PosDeviceKeyRequest(
    [property: Required] string Token);

public sealed record PosDeviceKeyDto(
    string PosId,
    string ApiKey,
    string StoreName,
    string HubBaseAddress);

public sealed record PosSessionDto(
    string PosId,
    string StoreName,
    IReadOnlyList<string> ActiveServices,
    bool ElectronicFiscalModuleEnabled,
    string Plan = "Included");
