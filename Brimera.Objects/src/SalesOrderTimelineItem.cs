/*
 * Builds the timeline entries that describe a sale's header, and holds the data for each entry.
 * GetHeaderItems reads a SalesOrder and always returns a creation entry, then adds a closing entry
 * when the sale has a closed date. Every property stores its value in a private field and then
 * raises NotifyPropertyChanged, inherited from BaseObject, so bound views refresh. Properties
 * marked DataMember are serialized with the class's DataContract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// Classe représentant un élément de la chronologie des ventes.
    /// Contient des informations d'un évenement.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class SalesOrderTimelineItem
        : BaseObject
    {
        /// <summary>
        /// Backing fields are written only through the property setters. Each setter raises a
        /// change notification even when the new value equals the old one.
        /// </summary>
        private DateTime _Date;
        private string _UserLogin;
        private string _PosMachineName;
        private string _Type;
        private string _Detail;
        private string _Category;
        private decimal? _Amount;

        /// <summary>
        /// Constructeur.
        /// </summary>
        public SalesOrderTimelineItem()
        {
        }

        /// <summary>
        /// Retourne la liste des items de la chronologie à partir de l'entête de la vente
        /// </summary>
        /// <param name="salesOrder"></param>
        /// <returns></returns>
        public static List<SalesOrderTimelineItem> GetHeaderItems(SalesOrder salesOrder)
        {
            // INFOS disponibles
            var lostData = new List<string>();
            // A null salesOrder throws NullReferenceException here. Names that are blank or
            // whitespace-only are left out of the creation detail.
            if (!string.IsNullOrWhiteSpace(salesOrder.Name))
                lostData.Add(salesOrder.Name);
            // A null or zero guest count adds nothing, and 1 gives "1 couvert" while 3 gives "3
            // couverts". The nested ifs keep .Value from being read when the count is null.
            if (salesOrder.GuestCount.HasValue)
                if (salesOrder.GuestCount.Value > 0)
                    lostData.Add(salesOrder.GuestCount.Value.ToString() + (salesOrder.GuestCount.Value > 1 ? " couverts" : " couvert"));
            if (!string.IsNullOrWhiteSpace(salesOrder.SalesTypeName))
                lostData.Add(salesOrder.SalesTypeName);
            // CREATION
            var res = new List<SalesOrderTimelineItem>
            {
                new SalesOrderTimelineItem
                {
                    // Detail joins the collected parts with ", ", so Name "Table 4", 2 guests and
                    // sales type "Sur place" give "Table 4, 2 couverts, Sur place". With no parts,
                    // Detail is an empty string, not null.
                    Category = "TICKET",
                    Type = "Création",
                    Date = salesOrder.CreateDate,
                    UserLogin = salesOrder.CreateUserLogin,
                    PosMachineName = salesOrder.CreatePosMachineName,
                    Detail = string.Join(", ",lostData)
                }
            };
            // FERMETURE
            if (salesOrder.ClosedDate.HasValue)
            {
                // The closing entry is appended after the creation entry, so the list stays in
                // creation-then-closing order. Only this entry sets Amount, to the sale's
                // TotalDue, and the creation entry's Amount stays null.
                res.Add(
                new SalesOrderTimelineItem()
                {
                    Category = "TICKET",
                    Type = "Fermeture",
                    Date = salesOrder.ClosedDate.Value,
                    UserLogin = salesOrder.ClosedUserLogin,
                    PosMachineName = salesOrder.ClosedPosMachineName,
                    Detail = salesOrder.AdditionalInfo,
                    Amount = salesOrder.TotalDue
                });
            }
            // The list holds one entry for an open sale and two for a closed one.
            return res;
        }

        /// <summary>
        /// Date de l'element.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                _Date = value;
                // The notification uses the property name as a literal string, so renaming the
                // property also requires changing this string.
                NotifyPropertyChanged("Date");
            }
        }

        /// <summary>
        /// Login utilisateur ayant généré l'element.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string UserLogin
        {
            get
            {
                return _UserLogin;
            }
            set
            {
                _UserLogin = value;
                NotifyPropertyChanged("UserLogin");
            }
        }

        /// <summary>
        /// Nom du poste ayant généré l'element.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string PosMachineName
        {
            get
            {
                return _PosMachineName;
            }
            set
            {
                _PosMachineName = value;
                NotifyPropertyChanged("PosMachineName");
            }
        }

        /// <summary>
        /// Type d'element.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
                NotifyPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Détail de l'element.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string Detail
        {
            get
            {
                return _Detail;
            }
            set
            {
                _Detail = value;
                NotifyPropertyChanged("Detail");
            }
        }

        /// <summary>
        /// Categorie de l'element.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string Category
        {
            get
            {
                return _Category;
            }
            set
            {
                _Category = value;
                NotifyPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Montant de l'element.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public decimal? Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                _Amount = value;
                NotifyPropertyChanged("Amount");
            }
        }
    }
}
