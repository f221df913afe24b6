/*
 * Route constants for business entities, each "/BusinessEntity/" plus the constant's own name,
 * e.g. "/BusinessEntity/BusinessEntityProfil" and
 * "/BusinessEntity/CreateOrUpdateBusinessEntityV2"; the suffix strings must match exactly as
 * written.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiBusinessEntityRoutes 
    {
        public const string Scope = "/BusinessEntity/";
        public const string CurrentBusinessEntityHeader = Scope + "CurrentBusinessEntityHeader";
        public const string BusinessEntityProfil = Scope + "BusinessEntityProfil";
        public const string CreateOrUpdateBusinessEntityV2 = Scope + "CreateOrUpdateBusinessEntityV2";
        public const string UpdateBusinessEntity = Scope + "UpdateBusinessEntity";
        public const string GetDefaultBusinessEntity = Scope + "GetDefaultBusinessEntity";
        public const string GetBusinessEntityById = Scope + "GetBusinessEntityById";
    }
}
