using System;

namespace Brimera.Common
{
    /// <summary>
    /// Les types de valeurs gérées dans les champs de données d'un objet
    /// </summary>
    public enum ETypes
    {
        /// <summary>
        /// Values follow declaration order from 0, so inserting or reordering members changes the
        /// numbers of the members after them.
        /// </summary>
        Boolean,
        Int,
        Double,
        DateTime,
        String
    };

    /// <summary>
    /// Interface public servant aux requêtes
    /// </summary>
    public interface IProductLine
    {
        public string Id { get; }
        public string Name { get; }
        public string Code { get; }
        public decimal UnitPrice { get; }
        public decimal UnitPrice1 { get; }
        public decimal UnitPrice2 { get; }
        public decimal UnitPrice3 { get; }
        public decimal UnitPrice4 { get; }
        public decimal UnitPrice5 { get; }
        public decimal SetUnitPrice { get; }
        public int PreparationLocations { get; }
        /// <summary>
        /// TaxName is the only member declared nullable.
        /// </summary>
        public string? TaxName { get; }
    }
}
