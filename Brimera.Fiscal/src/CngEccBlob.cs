/*
 * Turns a raw P-256 key blob into ECParameters after checking its size, magic value and coordinate
 * length. The blob is an 8-byte header followed by 32-byte coordinates.
 */
using System;
using System.Security.Cryptography;

namespace Brimera.Fiscal
{
    // BCRYPT_ECCKEY_BLOB pour P-256 : X, Y puis D, avec 32 octets chacun.
    public static class CngEccBlob
    {
        const uint PublicMagic = 0x31534345;
        const uint PrivateMagic = 0x32534345;
        const int CoordinateLength = 32;
        public static ECParameters ToParameters(byte[] blob, bool isPrivate)
        {
            if (blob == null)
                throw new ArgumentNullException(nameof(blob));

            // A public blob is 8 + 2 × 32 = 72 bytes and a private one is 8 + 3 × 32 = 104. The
            // header holds the magic at offset 0 and the coordinate length at offset 4.
            var expected = 8 + CoordinateLength * (isPrivate ? 3 : 2);
            var expectedMagic = isPrivate ? PrivateMagic : PublicMagic;

            if (blob.Length != expected || BitConverter.ToUInt32(blob, 0) != expectedMagic ||
                BitConverter.ToInt32(blob, 4) != CoordinateLength)
                throw new ArgumentException("Blob CNG ECDSA P-256 invalide.", nameof(blob));

            var parameters = new ECParameters
            {
                Curve = ECCurve.NamedCurves.nistP256,
                Q = new ECPoint { X = Slice(blob, 8), Y = Slice(blob, 8 + CoordinateLength) }
            };

            // D sits after Y at offset 72 and is set only for private blobs, so the parameters
            // then carry both halves of the key.
            if (isPrivate)
                parameters.D = Slice(blob, 8 + CoordinateLength * 2);
            return parameters;
        }
        static byte[] Slice(byte[] blob, int offset)
        {
            var value = new byte[CoordinateLength];
            Array.Copy(blob, offset, value, 0, CoordinateLength);
            return value;
        }
    }
}
