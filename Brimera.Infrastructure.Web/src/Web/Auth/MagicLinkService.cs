/*
 * Issues and checks magic-link tokens. GenerateAndSaveLinkAsync validates its inputs, creates a
 * random nonce, builds an HMAC-SHA256 JWT whose sensitive claims are AES-encrypted, and caches a
 * MagicLinkEntry under that nonce until the same expiry. ValidateToken later checks signature,
 * issuer, audience and lifetime, then decrypts those claims into a new principal. ValidateToken
 * does not read the cache; single use depends on callers passing the token's nonce claim to
 * MarkAsConsumedAsync, which removes the entry so a second call returns false. Signing and claim
 * encryption both derive from the one SigningKey, so changing it invalidates every outstanding
 * link.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
namespace Brimera.Infrastructure.Web.Auth
{
    /// <summary>
    /// Implémentation du service de lien magique avec cache mémoire (TTL) :
    /// - Génère JWT signé contenant les credentials + paramètres POS chiffrés via AES-256-CBC
    /// - Stocke un <see cref="MagicLinkEntry"/> en cache avec le nonce comme clé
    /// - TTL automatique du lien = TTL cache
    /// - Support explicite de MarkAsConsumedAsync pour gestion one-time-use
    /// </summary>
    public sealed class MagicLinkService : IMagicLinkService, Brimera.TechnicalServices.IMagicLinkService
    {
        private readonly MagicLinkOptions _Options;
        private readonly IMemoryCache _Cache;
        private readonly ILogger<MagicLinkService> _Logger;
        private readonly JwtSecurityTokenHandler _TokenHandler;

        public MagicLinkService(
            IOptions<MagicLinkOptions> options,
            IMemoryCache cache,
            ILogger<MagicLinkService> logger)
        {
            _Options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _Cache = cache ?? throw new ArgumentNullException(nameof(cache));
            _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _TokenHandler = new JwtSecurityTokenHandler();

            // Checked in the constructor so bad configuration fails as soon as the service is
            // created, not on the first link.
            ValidateOptions();
        }

        /// <summary>
        /// Génère un JWT signé contenant Cloud + POS pour lancer une session WebPos,
        /// et stocke les paramètres POS dans le cache.
        /// </summary>
        public async Task<(string Token, string Nonce)> GenerateAndSaveLinkAsync(
            string cloudUser,
            string cloudPassword,
            string userLogin,
            string posMachineName,
            string role,
            string apiKey,
            string posMachineId,
            string? returnUrl,
            TimeSpan lifetime)
        {
            // Only the five POS-side values are required; cloudUser and cloudPassword may be
            // empty, in which case the token's sub becomes "anonymous".
            ValidateGenerateParameters(cloudUser, cloudPassword, userLogin, posMachineName, role, apiKey, posMachineId);

            // 32 hex characters from a new GUID; it is both the cache key and the token's plain
            // nonce claim.
            var nonce = GenerateNonce();
            // Computed once and shared by the JWT exp and the cache expiry, so both lapse at the
            // same instant (validation still allows one minute of skew).
            var expiresAt = DateTime.UtcNow.Add(lifetime);

            _Logger.LogInformation(
                "Génération lien magique (In-Memory): CloudUser={CloudUser}, PosMachine={PosMachineName}, Expires={ExpiresAt}",
                cloudUser,
                posMachineName,
                expiresAt);

            var token = CreateJwtToken(
                cloudUser,
                cloudPassword,
                userLogin,
                posMachineName,
                role,
                apiKey,
                posMachineId,
                nonce,
                returnUrl,
                expiresAt);

            var entry = CreateLinkEntry(
                cloudUser,
                cloudPassword,
                userLogin,
                posMachineName,
                role,
                apiKey,
                posMachineId,
                nonce,
                returnUrl,
                expiresAt);

            // Absolute expiration: the entry disappears at expiresAt, after which
            // MarkAsConsumedAsync reports the nonce as not found.
            _Cache.Set(nonce, entry, expiresAt);

            return (token, nonce);
        }

        /// <summary>
        /// The login's form (CarreLogin): the till is named by posMachineId, or else by posId.
        /// </summary>
        async Task<(string JwtToken, string TokenId)> Brimera.TechnicalServices.IMagicLinkService.GenerateAndSaveLinkAsync(
            string cloudUser, string cloudPassword, string userLogin, string posMachineName, string role, string apiKey,
            string posId, string posMachineId, string returnUrl, TimeSpan lifetime)
            => await GenerateAndSaveLinkAsync(cloudUser, cloudPassword, userLogin, posMachineName, role, apiKey, posMachineId ?? posId, returnUrl, lifetime);

        /// <summary>
        /// Marque le lien comme consommé pour respecter le modèle one-time-use
        /// </summary>
        public async Task<bool> MarkAsConsumedAsync(string nonce)
        {
            if (string.IsNullOrWhiteSpace(nonce))
                return false;

            // A missing key covers both expired and already removed entries; either way the link
            // cannot be used.
            if (!_Cache.TryGetValue<MagicLinkEntry>(nonce, out var entry) || entry == null)
            {
                _Logger.LogWarning("Nonce {Nonce} non trouvé ou expiré", nonce);
                return false;
            }

            if (entry.IsConsumed)
            {
                _Logger.LogWarning("Nonce {Nonce} déjà consommé", nonce);
                return false;
            }

            // Marque comme consommé et supprime du cache
            entry.ConsumedAt = DateTime.UtcNow;
            // Removing the entry is what makes a second call with the same nonce return false at
            // the lookup above.
            _Cache.Remove(nonce);

            _Logger.LogInformation("Nonce {Nonce} consommé et supprimé du cache", nonce);
            return true;
        }

        /// <summary>
        /// Valide un token JWT et retourne le ClaimsPrincipal
        /// </summary>
        public ClaimsPrincipal? ValidateToken(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
                return null;

            try
            {
                // Throws on a bad signature, wrong issuer or audience, or a token past exp plus
                // one minute; the outer catch turns that into null.
                var principal = _TokenHandler.ValidateToken(token, CreateValidationParameters(), out _);

                if (principal == null)
                    return null;

                var decryptedClaims = new List<Claim>();

                foreach (var claim in principal.Claims)
                {
                    // These claim types were written encrypted by CreateJwtToken; every other
                    // claim, such as sub, role and nonce, is copied as is.
                    if (claim.Type == "api_key" ||
                        claim.Type == "cloud_pwd" ||
                        claim.Type == "pos_machine_id" ||
                        claim.Type == "user_login" ||
                        claim.Type == "pos_machine_name" ||
                        claim.Type == "return_url")
                    {
                        try
                        {
                            var decryptedValue = Decrypt(claim.Value);
                            decryptedClaims.Add(new Claim(claim.Type, decryptedValue));
                        }
                        catch (Exception ex)
                        {
                            _Logger.LogWarning(ex, "Échec du déchiffrement du claim {ClaimType}", claim.Type);
                            // A single undecryptable claim rejects the whole token rather than
                            // returning a partial principal.
                            return null;
                        }
                    }
                    else
                    {
                        decryptedClaims.Add(claim);
                    }
                }

                // A new identity is built because the validated principal still holds the
                // encrypted values; the original authentication type is kept.
                var identity = new ClaimsIdentity(decryptedClaims, principal.Identity?.AuthenticationType);
                return new ClaimsPrincipal(identity);
            }
            catch (Exception ex)
            {
                _Logger.LogWarning(ex, "Erreur validation token");
                return null;
            }
        }

        #region Utilities

        /// <summary>
        /// The key is the SHA-256 of the UTF-8 SigningKey, giving 32 bytes and so AES-256 in the
        /// default CBC mode with PKCS7 padding.
        /// </summary>
        private string Encrypt(string plainText)
        {
            if (plainText == null) return string.Empty;

            using var sha256 = SHA256.Create();
            var keyBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(_Options.SigningKey));

            using var aes = Aes.Create();
            aes.Key = keyBytes;
            // A fresh random IV per call means the same plaintext encrypts differently each time.
            aes.GenerateIV();
            var iv = aes.IV;

            using var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            using var ms = new MemoryStream();
            // The 16-byte IV is written ahead of the ciphertext so Decrypt can read it back.
            // Example: "" pads to one 16-byte block, so the output is 32 bytes, 44 Base64
            // characters.
            ms.Write(iv, 0, iv.Length);
            using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            using (var sw = new StreamWriter(cs))
            {
                sw.Write(plainText);
            }

            // ToArray runs after the using block has disposed the CryptoStream, which writes the
            // final padded block; reading earlier would lose it.
            return Convert.ToBase64String(ms.ToArray());
        }

        private string Decrypt(string cipherText)
        {
            // Empty input maps back to empty, mirroring Encrypt's result for null.
            if (string.IsNullOrEmpty(cipherText)) return string.Empty;

            var combined = Convert.FromBase64String(cipherText);

            using var sha256 = SHA256.Create();
            var keyBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(_Options.SigningKey));

            using var aes = Aes.Create();
            aes.Key = keyBytes;

            var iv = new byte[16];
            // Inputs under 16 bytes cannot hold an IV; FromBase64String above already throws on
            // malformed Base64, and ValidateToken catches both.
            if (combined.Length < iv.Length) throw new InvalidOperationException("Ciphertext too short");
            Array.Copy(combined, 0, iv, 0, iv.Length);
            aes.IV = iv;

            using var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
            // Decrypts only the bytes after the IV; a wrong key or altered data usually surfaces
            // as a padding error when read.
            using var ms = new MemoryStream(combined, iv.Length, combined.Length - iv.Length);
            using var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
            using var sr = new StreamReader(cs);

            return sr.ReadToEnd();
        }

        private string CreateJwtToken(
            string cloudUser,
            string cloudPassword,
            string userLogin,
            string posMachineName,
            string role,
            string apiKey,
            string posMachineId,
            string nonce,
            string? returnUrl,
            DateTime expiresAt)
        {
            // Same SigningKey as the encryption, used here as raw UTF-8 bytes for HMAC-SHA256.
            var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_Options.SigningKey));
            var creds = new SigningCredentials(key, SecurityAlgorithms.HmacSha256);

            // sub falls back to "anonymous" for an empty cloudUser; role and nonce are not
            // encrypted, so ValidateToken copies them unchanged.
            var claims = new List<Claim>
            {
                new(JwtRegisteredClaimNames.Sub, !string.IsNullOrEmpty(cloudUser) ? cloudUser : "anonymous"),
                new("cloud_pwd", Encrypt(cloudPassword ?? "")),
                new("user_login", Encrypt(userLogin)),
                new("pos_machine_name", Encrypt(posMachineName)),
                new("api_key", Encrypt(apiKey)),
                new("pos_machine_id", Encrypt(posMachineId)),
                new(ClaimTypes.Role, role),
                new("nonce", nonce) // nonce reste en clair pour pouvoir l'identifier facilement
            };

            // return_url is added only when non-blank, so a validated principal may lack that
            // claim.
            if (!string.IsNullOrWhiteSpace(returnUrl))
            {
                claims.Add(new("return_url", Encrypt(returnUrl)));
            }

            var token = _TokenHandler.CreateJwtSecurityToken(
                issuer: _Options.Issuer,
                audience: _Options.Audience,
                subject: new ClaimsIdentity(claims),
                notBefore: null,
                expires: expiresAt,
                issuedAt: null,
                signingCredentials: creds);

            return _TokenHandler.WriteToken(token);
        }

        private static MagicLinkEntry CreateLinkEntry(
            string cloudUser, 
            string cloudPassword,
            string userLogin, 
            string posMachineName,
            string role,
            string apiKey,
            string posMachineId,
            string nonce, 
            string? returnUrl, 
            DateTime expiresAt)
        {
            // The cache holds the values as passed, not the encrypted forms placed in the token;
            // CreatedAt is taken here, just after expiresAt was computed.
            return new MagicLinkEntry
            {
                Nonce = nonce,
                CloudUser = cloudUser,
                CloudPassword = cloudPassword,
                UserLogin = userLogin,
                PosMachineName = posMachineName,
                Role = role,
                ApiKey = apiKey,
                PosMachineId = posMachineId,
                ReturnUrl = returnUrl,
                CreatedAt = DateTime.UtcNow,
                ExpiresAt = expiresAt
            };
        }

        private static string GenerateNonce() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// Issuer, audience and key must match the ones CreateJwtToken used; lifetime is enforced
        /// with one minute of tolerance.
        /// </summary>
        private TokenValidationParameters CreateValidationParameters()
        {
            return new TokenValidationParameters
            {
                ValidIssuer = _Options.Issuer,
                ValidAudience = _Options.Audience,
                IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_Options.SigningKey)),
                ValidateLifetime = true,
                ClockSkew = TimeSpan.FromMinutes(1)
            };
        }

        private void ValidateGenerateParameters(
            string cloudUser,
            string cloudPassword,
            string userLogin,
            string posMachineName,
            string role,
            string apiKey,
            string posMachineId)
        {
            // Null, empty or whitespace in any of these throws ArgumentException naming the
            // parameter, before a nonce is made or anything cached.
            if (string.IsNullOrWhiteSpace(userLogin))
                throw new ArgumentException("UserLogin requis", nameof(userLogin));
            if (string.IsNullOrWhiteSpace(posMachineName))
                throw new ArgumentException("PosMachineName requis", nameof(posMachineName));
            if (string.IsNullOrWhiteSpace(role))
                throw new ArgumentException("Role requis", nameof(role));
            if (string.IsNullOrWhiteSpace(apiKey))
                throw new ArgumentException("ApiKey requis", nameof(apiKey));
            if (string.IsNullOrWhiteSpace(posMachineId))
                throw new ArgumentException("PosMachineId requis", nameof(posMachineId));
        }

        private void ValidateOptions()
        {
            if (string.IsNullOrWhiteSpace(_Options.Issuer)) throw new InvalidOperationException("MagicLink:Issuer requis");
            if (string.IsNullOrWhiteSpace(_Options.Audience)) throw new InvalidOperationException("MagicLink:Audience requis");
            // Length is counted in characters; at 32 or more, even single-byte UTF-8 text yields
            // at least 256 bits for the HMAC key.
            if (string.IsNullOrWhiteSpace(_Options.SigningKey) || _Options.SigningKey.Length < 32)
                throw new InvalidOperationException("MagicLink:SigningKey (min 32 chars) requis");
        }

        #endregion
    }
}
