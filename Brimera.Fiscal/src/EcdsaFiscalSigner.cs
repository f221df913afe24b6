/*
 * Signs strings with one P-256 key under one key id and verifies them, writing each signature as
 * unpadded Base64 URL text. The key pair comes from raw blobs decoded by CngEccBlob, and an
 * instance built without a private blob can only verify.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Resources;

namespace Brimera.Fiscal
{
    // ECDSA P-256 avec signature IEEE P1363 en Base64 URL sans remplissage.
	public sealed class EcdsaFiscalSigner : IFiscalSigner, IDisposable
	{
		readonly ECDsa _Private;
		readonly ECDsa _Public;
		public string KeyId { get; }

		public EcdsaFiscalSigner(string keyId, byte[] publicBlob, byte[] privateBlob = null)
		{
			KeyId = keyId ?? throw new ArgumentNullException(nameof(keyId));
			_Public = ECDsa.Create(CngEccBlob.ToParameters(publicBlob, false));
			if (privateBlob != null)
				_Private = ECDsa.Create(CngEccBlob.ToParameters(privateBlob, true));
		}
		public static EcdsaFiscalSigner FromPrivateBlob(string keyId, byte[] privateBlob)
		{
			// Validation runs first, so a short or malformed blob throws here rather than inside
			// Array.Copy.
			CngEccBlob.ToParameters(privateBlob, true);
			// En-tête, X et Y repris du blob privé, avec le magic public ECDSA P-256.
			var publicBlob = new byte[72];
			Array.Copy(privateBlob, publicBlob, publicBlob.Length);
			BitConverter.GetBytes(0x31534345u).CopyTo(publicBlob, 0);
			return new EcdsaFiscalSigner(keyId, publicBlob, privateBlob);
		}
		public string Sign(string keyId, string data)
		{
			if (_Private == null)
				throw new InvalidOperationException("Ce signataire n'a pas de clé privée.");

			// Only the key id given at construction can sign, and null or empty data is refused.
			if (!string.Equals(keyId, KeyId, StringComparison.Ordinal))
				throw new ArgumentException("Clé inconnue : " + keyId, nameof(keyId));
			if (string.IsNullOrEmpty(data))
				throw new ArgumentNullException(nameof(data));

			var bytes = Encoding.UTF8.GetBytes(data);
			return Base64Url.Encode(_Private.SignData(bytes, HashAlgorithmName.SHA256));
		}
		public bool Verify(string keyId, string data, string signature)
		{
			// Every rejection comes back as false instead of an exception: a wrong key id, null
			// inputs, undecodable text, or a decoded length other than 64 bytes. Both sides hash
			// the UTF-8 bytes of the data with SHA-256.
			if (data == null || signature == null || !string.Equals(keyId, KeyId, StringComparison.Ordinal))
				return false;

			// Seul le format IEEE P1363 de 64 octets est accepté ; les signatures
			// de 342 ou 343 caractères sont écartées d'emblée.
			if (signature.Length == 342 || signature.Length == 343)
				return false;

			byte[] bytes;
			try
			{
				bytes = Base64Url.Decode(signature);
			}
			catch (FormatException)
			{
				return false;
			}
			if (bytes.Length != 64)
				return false;

			return _Public.VerifyData(
				Encoding.UTF8.GetBytes(data),
				bytes,
				HashAlgorithmName.SHA256);
		}
		public void Dispose()
		{
			_Private?.Dispose();
			_Public.Dispose();
		}
	}
}
