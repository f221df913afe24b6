/*
 * Stores secrets in two ways: reversible encryption for values that must be read back, and salted
 * one-way hashing for user passwords. Protect encrypts with AES-256-CBC under a random IV and
 * appends an HMAC-SHA256 over the "enc2:<version>:" header, IV and ciphertext. TryUnprotect and
 * Unprotect parse the header, check the length and MAC, and only then decrypt. Hash peppers the
 * password with an HMAC, stretches it with single-block PBKDF2-HMAC-SHA256, and writes version,
 * iterations, salt, digest and a short tag into one colon-separated string, which Verify and
 * NeedsRehash read back through TryParseHash. All keys come from GetKeys, which builds them once
 * under a lock and caches them; only version 1 has keys, and values without the prefixes pass
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Brimera.Common
{
    public static class BrimeraSecret
    {
        /// <summary>
        /// Marker that IsProtected looks for; a stored value reads as "enc2:" + version + ":" +
        /// Base64 of IV, ciphertext and MAC.
        /// </summary>
        public const string Prefix = "enc2:";
        public const int CurrentVersion = 1;
        private const int IvSize = 16;
        private const int MacSize = 32;

        /// <summary>
        /// After this prefix come five colon-separated fields, version:iterations:salt:digest:tag;
        /// Base64 never contains ':', so a plain Split is unambiguous.
        /// </summary>
        public const string HashPrefix = "hash1:";
        /// <summary>
        /// Cost of newly made hashes; NeedsRehash flags any stored hash with fewer iterations.
        /// </summary>
        public const int HashIterations = 600000;
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int TagSize = 4;

        //Nombre de dérivations PBKDF2 réalisées (par thread).
        [ThreadStatic]
        static long S_Derivations;

        /// <summary>
        /// Holds four 32-byte HMAC-SHA256 outputs from GetKeys: Enc is the AES-256 key, Mac seals
        /// packets, Pepper keys the HMAC applied to passwords before PBKDF2, and Tag keys the short
        /// hex suffix of hashes.
        /// </summary>
        private sealed class Keys
        {
            public byte[] Enc;
            public byte[] Mac;
            public byte[] Pepper;
            public byte[] Tag;
        }

        //Matériau de clé en petits morceaux de 8 octets, masqués à l'assemblage
        //par un octet qui dépend de leur position.
        private static class PieceA
        {
            public static byte[] Get() { return new byte[]{0,0,0,0,0,0,0,0}; }
        }
        private static class PieceB
        {
            public static byte[] Get() { return new byte[]{0,0,0,0,0,0,0,0}; }
        }
        private static class PieceC
        {
            public static byte[] Get() { return new byte[]{0,0,0,0,0,0,0,0}; }
        }
        private static class PieceD
        {
            public static byte[] Get() { return new byte[]{0,0,0,0,0,0,0,0}; }
        }
        private static class PieceE
        {
            public static byte[] Get() { return new byte[]{0,0,0,0,0,0,0,0}; }
        }

        /// <summary>
        /// Guards the one-time build of S_Keys1 so concurrent first callers don't derive and
        /// publish keys twice.
        /// </summary>
        private static readonly object S_Lock = new object();
        /// <summary>
        /// Cached version-1 keys, null until GetKeys first runs; read and written only inside
        /// S_Lock.
        /// </summary>
        private static Keys S_Keys1;

        public static bool IsProtected(string stored) { return stored != null && stored.StartsWith(Prefix, StringComparison.Ordinal); }

        //Chiffre un secret AVANT son écriture/sa sortie.
        public static string Protect(string clear)
        {
            // Null, empty and already prefixed values come back untouched, so repeated calls on
            // the same value never encrypt twice.
            if (string.IsNullOrEmpty(clear) || IsProtected(clear)) return clear;
            var keys = GetKeys(CurrentVersion);
            var header = Header(CurrentVersion);
            var body = Encoding.UTF8.GetBytes(clear);
            var iv = new byte[IvSize];
            // A fresh random IV per call makes two encryptions of the same text differ.
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(iv);
            byte[] cipher;
            using (var aes = Aes.Create())
            {
                aes.KeySize = 256; aes.Mode = CipherMode.CBC; aes.Padding = PaddingMode.PKCS7;
                aes.Key = keys.Enc; aes.IV = iv;
                using (var enc = aes.CreateEncryptor()) cipher = enc.TransformFinalBlock(body, 0, body.Length);
            }
            // Layout is IV | ciphertext | MAC; e.g. 5 UTF-8 bytes pad to one 16-byte PKCS7 block,
            // giving 16 + 16 + 32 = 64 bytes, or 88 Base64 characters after "enc2:1:".
            var packet = new byte[IvSize + cipher.Length + MacSize];
            Buffer.BlockCopy(iv, 0, packet, 0, IvSize);
            Buffer.BlockCopy(cipher, 0, packet, IvSize, cipher.Length);
            // The MAC covers the header and only the first IvSize + cipher.Length bytes, so the
            // still-empty MAC slot is not part of its own input; binding the header makes a
            // changed version number fail the check.
            Buffer.BlockCopy(Seal(keys.Mac, header, packet, IvSize + cipher.Length), 0, packet, IvSize + cipher.Length, MacSize);
            return Encoding.ASCII.GetString(header) + Convert.ToBase64String(packet);
        }

        //Valeur en clair si chiffrée, sinon la valeur telle quelle. Lève si la valeur
        //est chiffrée mais ne peut pas être lue.
        public static string Unprotect(string stored)
        {
            // Values without the prefix, null included, are returned as plain text.
            if (!IsProtected(stored)) return stored;
            string clear;
            if (TryUnprotect(stored, out clear)) return clear;
            throw new CryptographicException("Secret chiffré illisible : valeur abîmée, modifiée ou d'une clé inconnue.");
        }

        //Variante non-levante : false si la valeur est chiffrée mais invalide.
        public static bool TryUnprotect(string stored, out string clear)
        {
            clear = null;
            if (!IsProtected(stored)) { clear = stored; return true; }
            try
            {
                // Searches from just after "enc2:" for the colon that ends the version; for
                // "enc2:1:..." sep is 6 and the version text is "1".
                var sep = stored.IndexOf(':', Prefix.Length);
                int version;
                if (sep < 0 || !int.TryParse(stored.Substring(Prefix.Length, sep - Prefix.Length), out version)) return false;
                // An unknown version gives null keys and therefore false rather than an exception.
                var keys = GetKeys(version);
                if (keys == null) return false;
                var packet = Convert.FromBase64String(stored.Substring(sep + 1));
                // A valid packet holds at least IV + one block + MAC (64 bytes), and its
                // ciphertext must be a whole number of 16-byte AES blocks, as Protect always
                // produces.
                if (packet.Length < IvSize + IvSize + MacSize || (packet.Length - IvSize - MacSize) % IvSize != 0) return false;
                var cipherLength = packet.Length - IvSize - MacSize;
                // Recomputes the MAC over the header exactly as written in the stored string plus
                // IV and ciphertext, mirroring Seal's input in Protect.
                var expectedMac = Seal(keys.Mac, Encoding.ASCII.GetBytes(stored.Substring(0, sep + 1)), packet, IvSize + cipherLength);
                var diff = 0;
                // ORs the XOR of every byte pair so all 32 bytes are examined before deciding;
                // decryption runs only after the MAC matched.
                for (var i = 0; i < MacSize; i++) diff |= expectedMac[i] ^ packet[IvSize + cipherLength + i];
                if (diff != 0) return false;
                var iv = new byte[IvSize];
                Buffer.BlockCopy(packet, 0, iv, 0, IvSize);
                using (var aes = Aes.Create())
                {
                    aes.KeySize = 256; aes.Mode = CipherMode.CBC; aes.Padding = PaddingMode.PKCS7;
                    aes.Key = keys.Enc; aes.IV = iv;
                    using (var dec = aes.CreateDecryptor()) clear = Encoding.UTF8.GetString(dec.TransformFinalBlock(packet, IvSize, cipherLength));
                }
                return true;
            }
            catch (Exception exc) when (exc is FormatException || exc is CryptographicException || exc is ArgumentException)
            {
                // Bad Base64, bad padding and argument errors all become false; other exception
                // types still propagate.
                clear = null;
                return false;
            }
        }

        //##### Hachage de mot de passe (PBKDF2-HMAC-SHA256) #####
        public static bool IsHashed(string stored) { return stored != null && stored.StartsWith(HashPrefix, StringComparison.Ordinal); }

        //Empreinte salée, coût élevé, pour un mot de passe utilisateur : DISTINCTE du
        //chiffrement de stockage (pas de réversibilité).
        public static string Hash(string clear) { return Hash(clear, HashIterations); }

        /// <summary>
        /// Lets the cost be chosen; the public Hash always passes HashIterations.
        /// </summary>
        internal static string Hash(string clear, int iterations)
        {
            // Empty input and values already carrying "hash1:" are returned unchanged, so hashing
            // a hash is a no-op.
            if (string.IsNullOrEmpty(clear) || IsHashed(clear)) return clear;
            var salt = new byte[SaltSize];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            // Fixed to version 1, matching the literal "1:" written below and the version test in
            // NeedsRehash.
            var keys = GetKeys(1);
            var digest = Derive(keys, clear, salt, iterations);
            // Shape: "hash1:1:600000:" + 24-char salt + ":" + 44-char digest + ":" + 8 hex chars;
            // the tag is computed over the Base64 text of the digest, not over the password.
            return HashPrefix + "1:" + iterations.ToString() + ":" + Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(digest) + ":" + Tag(keys, Convert.ToBase64String(digest));
        }

        public static bool Verify(string clear, string stored)
        {
            // An empty stored value matches only an empty or null password.
            if (string.IsNullOrEmpty(stored)) return string.IsNullOrEmpty(clear);
            // A value without "hash1:" is compared as plain text, byte for byte in UTF-8;
            // NeedsRehash reports true for such values.
            if (!IsHashed(stored)) return SameBytes(Encoding.UTF8.GetBytes(clear ?? string.Empty), Encoding.UTF8.GetBytes(stored));
            int version, iterations;
            byte[] salt, digest;
            string tag;
            // An empty password never matches a real hash, and a malformed stored string counts as
            // a mismatch, not an error.
            if (string.IsNullOrEmpty(clear) || !TryParseHash(stored, out version, out iterations, out salt, out digest, out tag)) return false;
            var keys = GetKeys(version);
            // The short tag is derived from the digest, so only the PBKDF2 result decides whether
            // the password matches.
            if (keys == null) return false;
            // Re-derives with the stored salt and iteration count, so hashes made at an older cost
            // still verify.
            return SameBytes(Derive(keys, clear, salt, iterations), digest);
        }

        //Vrai si la valeur stockée doit être ramenée à l'état courant au prochain
        //enregistrement : valeur non hachée ou illisible, autre version, ou hash
        //d'un coût inférieur.
        public static bool NeedsRehash(string stored)
        {
            // Nothing stored means nothing to upgrade.
            if (string.IsNullOrEmpty(stored)) return false;
            if (!IsHashed(stored)) return true;
            int version, iterations;
            byte[] salt, digest;
            string tag;
            // Example: "hash1:1:300000:..." parses fine, but 300000 < 600000, so the result is
            // true.
            return !TryParseHash(stored, out version, out iterations, out salt, out digest, out tag) || version != 1 || iterations < HashIterations;
        }

        private static bool TryParseHash(string stored, out int version, out int iterations, out byte[] salt, out byte[] digest, out string tag)
        {
            version = 0; iterations = 0; salt = null; digest = null; tag = null;
            // Skips "hash1:" and splits the rest; parts[0] is the version and parts[1] the
            // iteration count.
            var parts = stored.Substring(HashPrefix.Length).Split(':');
            // Counts outside 1..10,000,000 are refused, which bounds the work a stored value can
            // make Verify do.
            if (parts.Length != 5 || !int.TryParse(parts[0], out version) || !int.TryParse(parts[1], out iterations) || iterations < 1 || iterations > 10000000) return false;
            try { salt = Convert.FromBase64String(parts[2]); digest = Convert.FromBase64String(parts[3]); }
            catch (FormatException) { return false; }
            tag = parts[4];
            // Sizes must match what Hash writes: a 16-byte salt, a 32-byte digest and 8 tag
            // characters; the tag's content is not checked here.
            return salt.Length == SaltSize && digest.Length == HashSize && tag.Length == TagSize * 2;
        }

        /// <summary>
        /// Lowercase hex of the first 4 bytes of an HMAC-SHA256 under the Tag key, always 8
        /// characters.
        /// </summary>
        private static string Tag(Keys keys, string clear)
        {
            using (var hmac = new HMACSHA256(keys.Tag))
            {
                var hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(clear));
                var sb = new StringBuilder(TagSize * 2);
                for (var i = 0; i < TagSize; i++) sb.Append(hash[i].ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// The password is first reduced to a 32-byte HMAC under the Pepper key, and that output,
        /// not the raw password, feeds PBKDF2; the same password and salt thus give a different
        /// digest under a different key set.
        /// </summary>
        private static byte[] Derive(Keys keys, string clear, byte[] salt, int iterations)
        {
            byte[] peppered;
            using (var hmac = new HMACSHA256(keys.Pepper)) peppered = hmac.ComputeHash(Encoding.UTF8.GetBytes(clear));
            return Pbkdf2Sha256(peppered, salt, iterations);
        }

        //Compteur de dérivations du thread courant (audit, cf. ThreadStatic).
        internal static long Derivations { get { return S_Derivations; } }

        /// <summary>
        /// Computes only the first 32-byte PBKDF2 block, which is exactly HashSize; each call bumps
        /// the current thread's counter.
        /// </summary>
        internal static byte[] Pbkdf2Sha256(byte[] password, byte[] salt, int iterations)
        {
            S_Derivations++;
            using (var hmac = new HMACSHA256(password))
            {
                // The block input is the salt followed by the 4-byte big-endian block index; only
                // block 1 is needed, so the last byte is 1 and the other three stay 0.
                var block = new byte[salt.Length + 4];
                Buffer.BlockCopy(salt, 0, block, 0, salt.Length);
                block[block.Length - 1] = 1;
                var u = hmac.ComputeHash(block);
                var result = (byte[])u.Clone();
                // U1 is already in result, so the loop XORs in U2..Un; with iterations = 1 the
                // result is U1 alone.
                for (var i = 1; i < iterations; i++)
                {
                    u = hmac.ComputeHash(u);
                    for (var j = 0; j < result.Length; j++) result[j] ^= u[j];
                }
                return result;
            }
        }

        private static bool SameBytes(byte[] a, byte[] b)
        {
            // Starting from the XOR of the lengths makes any length difference a mismatch even
            // though the loop covers only the shorter array.
            var diff = a.Length ^ b.Length;
            for (var i = 0; i < a.Length && i < b.Length; i++) diff |= a[i] ^ b[i];
            return diff == 0;
        }

        /// <summary>
        /// Gives "enc2:1:" for version 1; the same ASCII text starts the stored string and the MAC
        /// input.
        /// </summary>
        private static byte[] Header(int version) { return Encoding.ASCII.GetBytes(Prefix + version + ":"); }

        /// <summary>
        /// Feeds the header, then the first sealedLength bytes of body, into one HMAC, the same as
        /// hashing their concatenation without building it.
        /// </summary>
        private static byte[] Seal(byte[] macKey, byte[] header, byte[] body, int sealedLength)
        {
            using (var hmac = new HMACSHA256(macKey))
            {
                hmac.TransformBlock(header, 0, header.Length, null, 0);
                hmac.TransformFinalBlock(body, 0, sealedLength);
                return hmac.Hash;
            }
        }

        //Matériau interne : chaque clé est dérivée de la concaténation des cinq
        //petites « pièces », masquées chacune par un octet propre à sa position.
        private static Keys GetKeys(int version)
        {
            // Only CurrentVersion has keys; callers treat null as an unreadable value.
            if (version != CurrentVersion) return null;
            lock (S_Lock)
            {
                // Keys are built at most once per process and then shared by all threads.
                if (S_Keys1 != null) return S_Keys1;
                using (var kdf = new HMACSHA256(Material(version)))
                {
                    // Four distinct labels give four distinct keys from one secret, so the
                    // encryption key is never the MAC, pepper or tag key.
                    S_Keys1 = new Keys
                    {
                        Enc = kdf.ComputeHash(Encoding.ASCII.GetBytes("brimera.enc.v1")),
                        Mac = kdf.ComputeHash(Encoding.ASCII.GetBytes("brimera.mac.v1")),
                        Pepper = kdf.ComputeHash(Encoding.ASCII.GetBytes("brimera.hash.v1")),
                        Tag = kdf.ComputeHash(Encoding.ASCII.GetBytes("brimera.tag.v1"))
                    };
                    return S_Keys1;
                }
            }
        }

        private static byte[] Material(int version)
        {
            // Five pieces of 8 bytes fill the 40-byte buffer exactly.
            var pieces = new List<byte[]> { PieceA.Get(), PieceB.Get(), PieceC.Get(), PieceD.Get(), PieceE.Get() };
            var joined = new byte[40];
            var offset = 0;
            // Precedence makes the mask (offset * 37 + 11) ^ 0xA5, and the byte cast keeps the low
            // 8 bits of octet ^ mask; at offset 1 the mask is 48 ^ 0xA5 = 0x95.
            foreach (var piece in pieces) foreach (var octet in piece) { joined[offset] = (byte)(octet ^ (offset * 37 + 11 ^ 0xA5)); offset++; }
            // Appending "BrimeraSecret/v" plus the version before hashing makes the 32-byte HMAC
            // key depend on the version.
            using (var sha = SHA256.Create()) return sha.ComputeHash(Concat(joined, Encoding.ASCII.GetBytes("BrimeraSecret/v" + version.ToString())));
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            var result = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, result, 0, a.Length);
            Buffer.BlockCopy(b, 0, result, a.Length, b.Length);
            return result;
        }
    }
}
