namespace Brimera.Objects.Analysis
{
    /// <summary>Nature d une ligne du pivot analytique cote Client (Dispatch 14240). Miroir du PivotLineKind du service BO.</summary>
    public enum PivotLineKind
    {
        /// <summary>Ligne d item atomique.</summary>
        Item = 0,
 
        /// <summary>Chef de bloc macro-categorie (Categorie Produit de niveau 1, taxCategory pour les segments fiscaux).</summary>
        Group = 1,
 
        /// <summary>Sous-total d un bloc macro-categorie.</summary>
        Subtotal = 2,
 
        /// <summary>Total general du pivot, apres la derniere macro-categorie.</summary>
        Total = 3
    }
}
