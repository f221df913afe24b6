/*
 * Pure data shapes with no behaviour. One shape grants an API key access to a POS machine, with
 * read and write flags, plus its key code and store details. The other pairs total and active key
 * counts.
 */
using System;

namespace RenriLia.Hub.Objects.Contracts;

public sealed class ApiKeyAccessDto
{
    public int Id { get; set; }
    public int ApiKeyId { get; set; }
    public int PosMachineId { get; set; }
    public bool CanRead { get; set; }
    public bool CanWrite { get; set; }
    public DateTime GrantedAt { get; set; }

    /// <summary>
    /// These descriptive strings start empty rather than null and sit beside the numeric ids.
    /// </summary>
    public string ApiKeyCode { get; set; } = string.Empty;
    public string RegisterPosId { get; set; } = string.Empty;
    public string StoreName { get; set; } = string.Empty;
    public string StoreCommercialName { get; set; } = string.Empty;
    public string StoreCity { get; set; } = string.Empty;
    public string StoreAddress { get; set; } = string.Empty;
}

public sealed class ApiKeyStatistics
{
    public int TotalApiKeys { get; set; }
    public int ActiveApiKeys { get; set; }

    public ApiKeyStatistics()
    {
    }

    /// <summary>
    /// The parameterless constructor leaves both counts at zero.
    /// </summary>
    public ApiKeyStatistics(int totalApiKeys, int activeApiKeys)
    {
        TotalApiKeys = totalApiKeys;
        ActiveApiKeys = activeApiKeys;
    }
}
