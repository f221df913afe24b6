using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Common
{
    /// <summary>
    /// Résultat d'une lecture du journal : les identifiants de produits modifiés depuis une
    /// position donnée. <see cref="ResyncRequired"/> est levé quand le poste doit écarter tout son
    /// cache produit et le relire en entier : position inconnue du poste, trou dans la fenêtre
    /// glissante, ou redémarrage du serveur (l'époque a changé).
    /// </summary>
    public sealed class ProductChangeRead
    {
        /// <summary>
        /// Empty rather than null, so callers can iterate without a check, also when ResyncRequired
        /// is set.
        /// </summary>
        public Guid[] ProductIds { get; set; } = new Guid[0];
        public bool ResyncRequired { get; set; }
        public string Epoch { get; set; }
        /// <summary>
        /// Epoch and Seq together are the position to pass to the next Read.
        /// </summary>
        public long Seq { get; set; }
    }

    /// <summary>
    /// Journal circulaire des modifications du catalogue produit, par base logique.
    ///
    /// Pourquoi un journal plutôt qu'une horloge : l'estampille « heure du serveur » est toujours
    /// postérieure à ce qui a été lu ; lors du relevé suivant, la fenêtre strictement « après » cette
    /// estampille rabat toute modification située dans l'intervalle. Une horloge produit donc des
    /// pertes indétectées. Le journal numérote les modifications de façon monotone ; une lecture
    /// combinant lecture puis position, faite sous verrou, exclut tout trou.
    ///
    /// Le journal est perdu au redémarrage (données en mémoire) ; l'époque, générée au démarrage du
    /// processus, change alors et force tous les postes à relire en entier — ce qu'il doivent faire de
    /// toute façon au démarrage. La capacité est bornée (FIFO) : un poste dont la position a été
    /// rabattue obtient <see cref="ProductChangeRead.ResyncRequired"/> et relit en entier.
    /// </summary>
    public sealed class ProductChangeJournal
    {
        public const int DefaultCapacity = 5000;

        private readonly int _Capacity;
        private long _Seq;
        private long _Floor;
        private readonly object _Lock = new object();
        private readonly List<KeyValuePair<long, Guid>> _Entries = new List<KeyValuePair<long, Guid>>();
        private string _Epoch = NewEpoch();

        public ProductChangeJournal(int capacity = DefaultCapacity)
        {
            // At least 4, so _Capacity / 4 is at least 1 and every trim leaves headroom.
            _Capacity = Math.Max(4, capacity);
        }

        static string NewEpoch() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// Ajoute des modifications. Plus large que la capacité : le journal se reprend en entier,
        /// chaque poste relisant alors le catalogue au relevé suivant (coût plafonné dans le temps).
        /// </summary>
        public void Record(IEnumerable<Guid> ids)
        {
            // Materialised before taking the lock, so a lazy sequence is enumerated once and
            // outside it.
            var list = ids as ICollection<Guid> ?? ids.ToList();
            lock (_Lock)
            {
                if (list.Count > _Capacity)
                {
                    // Invalidate takes the same lock again; Monitor locks are reentrant on the
                    // same thread.
                    Invalidate();
                    return;
                }
                // Each id gets its own consecutive number, duplicates included; Read removes the
                // duplicates. An empty batch changes nothing.
                foreach (var id in list) _Entries.Add(new KeyValuePair<long, Guid>(++_Seq, id));
                if (_Entries.Count > _Capacity)
                {
                    // On élimine un quart de la capacité d'un coup : sinon chaque écriture au-delà de
                    // la capacité relèverait le plancher et forcerait aussitôt une relecture en entier
                    // de tous les postes, avec tout le catalogue à nouveau en mémoire.
                    int drop = _Entries.Count - _Capacity + (_Capacity / 4);
                    // With capacity 5000 and 5003 entries, drop = 3 + 1250 = 1253 and 3750 entries
                    // remain. The floor is the last removed number, so positions at or above it
                    // still read complete.
                    _Floor = _Entries[drop - 1].Key;
                    _Entries.RemoveRange(0, drop);
                }
            }
        }

        /// <summary>Change d'époque, ce qui force tous les postes à relire en entier.</summary>
        public void Invalidate()
        {
            lock (_Lock)
            {
                _Entries.Clear();
                _Epoch = NewEpoch();
                // Restarting at 0 is valid only together with the new epoch: every position taken
                // before fails the epoch check.
                _Seq = 0;
                _Floor = 0;
            }
        }

        /// <summary>Position actuelle, pour initialiser un poste après lecture en entier.</summary>
        public ProductChangeRead Position()
        {
            lock (_Lock) return new ProductChangeRead { Epoch = _Epoch, Seq = _Seq };
        }

        public ProductChangeRead Read(string epoch, long since)
        {
            lock (_Lock)
            {
                // Epoch, Seq and the ids come from one locked snapshot, so reading again from
                // r.Seq misses no change recorded afterwards.
                var r = new ProductChangeRead { Epoch = _Epoch, Seq = _Seq };
                // A null or outdated epoch, a position ahead of _Seq, or a position below the
                // floor (changes already trimmed) forces a full reload.
                if (epoch != _Epoch || since > _Seq || since < _Floor)
                {
                    r.ResyncRequired = true;
                    return r;
                }
                r.ProductIds = _Entries.Where(e => e.Key > since).Select(e => e.Value).Distinct().ToArray();
                return r;
            }
        }
    }

    /// <summary>
    /// Accumulateur de changements côté serveur : collecte les produits touchés entre le début et la
    /// fin du traitement d'une commande, puis les publie d'un seul tenant, après la mise en
    /// persistance — jamais avant, pour que la relecture d'un poste voie aussi la modification qui a
    /// aussitôt provoqué son relevé.
    /// </summary>
    public sealed class ProductChangeSet
    {
        private readonly HashSet<Guid> _Ids = new HashSet<Guid>();

        /// <summary>
        /// Le traitement a modifié le catalogue d'une manière que l'on ne sait pas détailler : les
        /// postes doivent relire le catalogue en entier. <see cref="Ids"/> reste alors incomplet.
        /// </summary>
        public bool Unknown { get; private set; }

        /// <summary>
        /// Unknown counts as non-empty, so Publish still invalidates when no ids were added.
        /// </summary>
        public bool IsEmpty => !Unknown && _Ids.Count == 0;

        public void Add(Guid id) => _Ids.Add(id);

        public void MarkUnknown() => Unknown = true;

        public void Merge(ProductChangeSet other)
        {
            // A null set is ignored.
            if (other == null) return;
            _Ids.UnionWith(other._Ids);
            Unknown |= other.Unknown;
        }

        /// <summary>
        /// Returns a copy; later Adds do not alter it.
        /// </summary>
        public Guid[] Ids => _Ids.ToArray();

        /// <summary>
        /// Publie d'un seul tenant : le rabattement sur plus large que la capacité se fait dans
        /// <see cref="ProductChangeJournal.Record"/>. Accumuler puis publier ne dépend pas du nombre
        /// d'écritures internes — c'est l'accumulation des rappels individuels dans le journal qui
        /// poussait un traitement en gros lot à provoquer pour tout autre une relecture en entier.
        /// En cas d'échec, l'erreur est signalée à <paramref name="onError"/> puis le journal change
        /// d'époque, pour que les postes relisent en entier.
        /// </summary>
        public void Publish(ProductChangeJournal journal, Action<Exception> onError = null)
        {
            // Publish does not clear the set, so publishing twice records the same ids twice.
            if (journal == null || IsEmpty) return;
            try
            {
                if (Unknown) journal.Invalidate();
                else journal.Record(_Ids);
            }
            catch (Exception ex)
            {
                // Handler exceptions are swallowed so the invalidation below still runs. A failing
                // Invalidate is swallowed too, so Publish never throws from this block.
                try { onError?.Invoke(ex); } catch { }
                try { journal.Invalidate(); } catch { }
            }
        }
    }

    /// <summary>
    /// Journaux par base logique de données : dans un déploiement multi-tenant le numéro de modification
    /// n'appartient qu'à sa base — un poste refuserait sans fin avec le numéro d'un autre tenant, ou
    /// consommerait les modifications d'un produit portant le même identifiant dans un autre catalogue.
    /// </summary>
    public static class ProductChangeJournals
    {
        static readonly ConcurrentDictionary<string, ProductChangeJournal> S_Journals =
            new ConcurrentDictionary<string, ProductChangeJournal>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Keys are case-insensitive, and a null key shares the journal of the empty key. Under
        /// contention GetOrAdd may build a spare journal, but only one is stored and returned.
        /// </summary>
        public static ProductChangeJournal For(string tenantKey) =>
            S_Journals.GetOrAdd(tenantKey ?? string.Empty, _ => new ProductChangeJournal());

        /// <summary>
        /// A later For with this key creates a fresh journal with a new epoch, so tills holding the
        /// old epoch reload in full.
        /// </summary>
        public static void Drop(string tenantKey) =>
            S_Journals.TryRemove(tenantKey ?? string.Empty, out _);
    }
}
