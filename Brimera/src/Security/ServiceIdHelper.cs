using Brimera.ApplicationObjects;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Brimera.Security;

/// <summary>
/// Any change to the field order, the "|" separator or the text encoding changes every computed ID.
/// </summary>
public static class ServiceIdHelper
{
    // Computes a new ServiceId based on POS Machine ID, Name, and Brimera Code
    public static string ComputeNewServiceId(Guid posMachineId, string posMachineName, string brimeraCode)
    {
        string hashInput = $"{posMachineId}|{posMachineName}|{brimeraCode}";
        using (var sha = SHA256.Create())
        {
            var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(hashInput));
            // Keeps only the first 4 of 32 hash bytes, giving 8 uppercase hex characters:
            // "A1-B2-C3-D4" becomes "A1B2C3D4".
            return BitConverter.ToString(hash, 0, 4).Replace("-", string.Empty);
        }
    }
}
