namespace Brimera.Objects
{
    /// <summary>Code étiquette TVA métier d'une commande (Order.OperationRegime / SalesOrder.OperationRegime),
    /// en cohérence avec le code de catégorie de taxe.</summary>
    public static class OperationRegimes
    {
        /// <summary>0 : hérite du paramétrage de rattachement du terminal (∅ côté wire).</summary>
        public const int Inherit = 0;

        /// <summary>1 : taux normal.</summary>
        public const int Normal = 1;

        /// <summary>2 : prestations de services.</summary>
        public const int Services = 2;

        /// <summary>3 : non assujetti à la TVA française.</summary>
        public const int NotSubjectToFrenchVat = 3;

        /// <summary>4 : TVA sur marge.</summary>
        public const int Margin = 4;
    }
}
