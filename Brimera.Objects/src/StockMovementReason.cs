/*
 * Holds stock movement types and reason codes as plain strings and maps each type to the reasons
 * that can be chosen for it. GetReasons covers three types; the inventory type, the sale
 * withdrawal and the UTILISE reasons belong to none of its lists.
 */
using System.Collections.Generic;

namespace Brimera.Objects
{
	public class StockMovementReason
	{
		public const string AJOUT_ACHAT = "ACHAT";
		public const string AJOUT_PRODUCTION = "PRODUCTION";
		public const string AJOUT_RETOUR_PRET = "RETOUR PRET";
		public const string AJOUT_RECAVE = "RECAVE";
		public const string AJOUT_EXCEDENT = "EXCEDENT";
		
		public const string RETRAIT_PRET = "PRET";
		public const string RETRAIT_RETOUR_FOURNISSEUR = "RETOUR FOURNISSEUR";
		public const string RETRAIT_VENTE = "VENTE";
		
		public const string PERTE_CLIENT = "CLIENT";
		public const string PERTE_PERSONNEL = "PERSO";
		public const string PERTE_PRODUIT = "PRODUIT";
		public const string PERTE_BOUCHONNE = "BOUCHONNE";
		public const string PERTE_INVENDU = "INVENDU";
		
		public const string UTILISE_VINAUVERRE = "VIN AU VERRE";
		public const string UTILISE_VENTEFRACTIONNEE = "VENTE FRACTIONNEE";
		public const string UTILISE_FONCTIONNEMENT = "FONCTIONNEMENT";

		public const string INVENTAIRE = "";

		public static string[] GetReasons(string stockMovementType)
		{
			// The comparison is ordinal and case-sensitive; a null or unknown type, INVENTORY
			// included, gets an empty array.
			if (stockMovementType == StockMovementType.RETRAIT)
				return new string[] {
					RETRAIT_PRET, 
					RETRAIT_RETOUR_FOURNISSEUR
				};
			else if (stockMovementType == StockMovementType.PERTE)
				return new string[] {
					PERTE_CLIENT,
					PERTE_PERSONNEL,
					PERTE_PRODUIT,
					PERTE_BOUCHONNE,
					PERTE_INVENDU
				};
			else if (stockMovementType == StockMovementType.AJOUT)
				return new string[] {
					AJOUT_ACHAT, 
					AJOUT_PRODUCTION, 
					AJOUT_RETOUR_PRET, 
					AJOUT_RECAVE, 
					AJOUT_EXCEDENT 
				};
			else
				return new string[] { };
		}

		public static string GetReasonByProductAccountingAccountGroupCode(string productAccountingAccountGroupCode)
		{
			// A group code equal to the PRODUCT code gives PRODUCTION; the GOOD code and any other
			// code give ACHAT.
			if (productAccountingAccountGroupCode == ProductAccountingAccountGroup.GOOD.AccountingAccountGroupCode)
				return AJOUT_ACHAT;
			if (productAccountingAccountGroupCode == ProductAccountingAccountGroup.PRODUCT.AccountingAccountGroupCode)
				return AJOUT_PRODUCTION;
			return AJOUT_ACHAT;
		}
	}

	public class StockMovementType 
	{
		public const string AJOUT = "AJOUT";
		public const string RETRAIT = "RETRAIT";
		public const string PERTE = "PERTE";
		public const string INVENTORY = "INVENTAIRE";

		public static IEnumerable<string> GetTypes()
		{
			// INVENTORY is not among the types returned.
			return new string[] { AJOUT, RETRAIT, PERTE };
		}
	}
}
