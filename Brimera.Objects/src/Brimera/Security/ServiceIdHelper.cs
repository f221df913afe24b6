/*
 * Derives a short, repeatable service id by hashing the machine id, machine name and code with
 * SHA-256.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Brimera.Security
{
	public static class ServiceIdHelper
	{
		public static string ComputeNewServiceId(Guid posMachineId, string posMachineName, string brimeraCode)
		{
			string seed = $"{posMachineId}|{posMachineName}|{brimeraCode}";
			using SHA256 sha = SHA256.Create();
			byte[] hashBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
			// Only the first four hash bytes are kept; BitConverter writes them as dash-separated
			// uppercase hex pairs, so removing the dashes leaves eight characters.
			return BitConverter.ToString(hashBytes, 0, 4).Replace("-", string.Empty);
		}
	}
}
