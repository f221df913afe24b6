/*
 * Holds the hub API base URL and timeout; Validate applies the attribute rules to every property,
 * then requires a trailing '/', throwing ValidationException at the first broken rule.
 */
using System.ComponentModel.DataAnnotations;

namespace Brimera.Infrastructure.Web.Api
{
    public sealed class HubApiOptions
    {
        [Required(ErrorMessage = "L'URL de base de l'API est requise")]
        [Url(ErrorMessage = "L'URL de base doit être une URL valide")]
        public string BaseUrl { get; set; } = string.Empty;

        [Range(1, 300, ErrorMessage = "Le timeout doit être entre 1 et 300 secondes")]
        public int TimeoutSeconds { get; set; } = 30;

        public void Validate()
        {
            var validationContext = new ValidationContext(this);
            Validator.ValidateObject(this, validationContext, true);

            // Without the final '/', relative paths resolve past the URL's last segment.
            if (!BaseUrl.EndsWith('/'))
            {
                throw new ValidationException("L'URL de base doit se terminer par '/'");
            }
        }
    }

}
