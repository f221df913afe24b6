/*
 * Keeps one preparation group per print location in a dictionary. The indexer creates a group the
 * first time its location is asked for, so callers can add lines without checking first.
 * Enumeration yields only the groups created so far.
 */
using Brimera.Common;
using System.Collections.Generic;
using System.Collections;

namespace Brimera.Objects.Models.Preparations
{
    /// <summary>
    /// Groups the order lines to prepare by print location, creating each group on first access.
    /// </summary>
    public sealed class SalesOrderDetailToPreparationManager : IEnumerable<SalesOrderDetailToPreparation>
    {
        private Dictionary<EPrintLocation, SalesOrderDetailToPreparation> Dic { get; set; }
        public SalesOrderDetailToPreparationManager()
        {
            Dic = new Dictionary<EPrintLocation, SalesOrderDetailToPreparation>();
        }

        /// <summary>
        /// Reading this indexer never fails on an unknown location: it stores a new empty group and
        /// returns it, so even a plain lookup adds an entry.
        /// </summary>
        public SalesOrderDetailToPreparation this[
            EPrintLocation printerLocation
        ]
        {
            get
            {
                if (!Dic.ContainsKey(printerLocation))
                {
                    var soLine = new SalesOrderDetailToPreparation(printerLocation);
                    Dic.Add(printerLocation, soLine);
                }
                return Dic[printerLocation];
            }
        }

        /// <summary>
        /// Checks for a group without creating one, unlike the indexer.
        /// </summary>
        public bool ContainsKey(EPrintLocation printerLocation)
        {
            return Dic.ContainsKey(printerLocation);
        }



        public IEnumerator<SalesOrderDetailToPreparation> GetEnumerator()
        {
            return Dic.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Dic.Values.GetEnumerator();
        }
    }
}
