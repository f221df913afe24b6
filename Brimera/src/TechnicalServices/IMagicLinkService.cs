namespace Brimera.TechnicalServices;

using System.Security.Claims;

/// <summary>
/// Service для работы с Magic Link JWT токенами
/// 
/// Отвечает за:
/// - Генерацию JWT токена с claim IdentityId
/// - Сохранение токена в Identity.MagicLink
/// - Валидацию JWT и извлечение claims
/// </summary>
public interface IMagicLinkService
{
    /// <summary>
    /// Генерирует JWT Magic Link и сохраняет его в Identity
    /// </summary>
    /// <param name="cloudUser">CLOUD username (для резолва PosProfileId)</param>
    /// <param name="cloudPassword">CLOUD password (для резолва PosProfileId)</param>
    /// <param name="userLogin">Пользователь Brimera</param>
    /// <param name="posMachineName">POS машина</param>
    /// <param name="role">Роль</param>
    /// <param name="apiKey">API Key для POS</param>
    /// <param name="posId">POS UUID (для резолва PosProfileId)</param>
    /// <param name="posMachineId">POS Machine UUID (для резолва PosProfileId)</param>
    /// <param name="returnUrl">Return URL</param>
    /// <param name="lifetime">Время жизни токена</param>
    /// <returns>Кортеж (JWT строка, идентификатор токена)</returns>
    Task<(string JwtToken, string TokenId)> GenerateAndSaveLinkAsync(
        string cloudUser,
        string cloudPassword,
        string userLogin,
        string posMachineName,
        string role,
        string apiKey,
        string posId,
        string posMachineId,
        string returnUrl,
        TimeSpan lifetime);

	/// <summary>
	/// Помечает ссылку как использованную
	/// </summary>
	/// <param name="nonce">Идентификатор ссылки</param>
	Task<bool> MarkAsConsumedAsync(string nonce);

	/// <summary>
	/// Валидирует JWT Magic Link токен
	/// </summary>
	/// <param name="token">JWT строка</param>
	/// <returns>ClaimsPrincipal при успешной валидации, либо null при ошибке</returns>
	ClaimsPrincipal? ValidateToken(string token);
}
