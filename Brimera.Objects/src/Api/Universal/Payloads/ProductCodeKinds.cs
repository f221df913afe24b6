namespace Brimera.Objects.Api.Universal.Payloads
{
    // Action « Rectification en masse des codes produits ».
    //
    // Le discriminant de la portée est un Int32 (la donnee du payload reste un blob Base64 opaque).
    public static class ProductCodeKinds
    {
        // Portee de la selection.
        public const int TargetProduct = 0;
        /// <summary>
        /// Scope, field, mode, prefix and state codes reuse 0, 1, 2..., so a value means nothing
        /// without knowing which group it belongs to.
        /// </summary>
        public const int TargetCategory = 1;
        public const int TargetSubCategory = 2;

        // Champ cible de la rectification.
        public const int FieldCode = 0;
        public const int FieldExternalRef = 1;

        // Portee du reset des codes des produits conserves (code ou reference externe) : aucun,
        // ceux notifies par un diagnostic precedent, ou tous les produits conserves sans exception.
        public const int ModeEmpty = 0;
        /// <summary>
        /// ModeIds resets only the products flagged by an earlier diagnostic; ModeAll resets every
        /// kept product.
        /// </summary>
        public const int ModeIds = 1;
        public const int ModeAll = 2;

        // Origine du code des produits crees.
        public const int PrefixCategory = 0;
        public const int PrefixCategoryAndSubCategory = 1;
        public const int PrefixFreeText = 2;
        /// <summary>
        /// PrefixNone = 3 gives created products no generated prefix.
        /// </summary>
        public const int PrefixNone = 3;

        // État d'une cible dans la résolution dry-run des cibles.
        public const int StateOk = 0;
        public const int StateUnchanged = 1;
        /// <summary>
        /// Problem is the only state that marks a target as failing the dry-run.
        /// </summary>
        public const int StateProblem = 2;
    }
}
