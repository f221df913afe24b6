using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Promotions
{
   /// <summary>
   /// Calcule la meilleure combinaison de promotions sur un transaction
   /// </summary>
   public static class PromoCalculator
   {
      /// <summary> 
      /// Budget de noeuds par defaut :
      /// au-dela le meilleur trouve est conserve et la resolution s'arrete
      /// </summary>
      public const int DefaultNodeBudget = 2000;

      /// <summary>
      /// Compose la meilleure combinaison de promotions pour les lignes de la transaction
      /// </summary>
      public static PromoComputationResult Compute(PromoComputationRequest request)
      {
         if (request == null)
            throw new ArgumentNullException(nameof(request));
         List<PromoCartLine> lines = (request.Lines ?? new List<PromoCartLine>()).Where(l => l != null).ToList();
         List<UnitClass> classes = BuildClasses(lines);
         List<Offer> offers = BuildOffers(request, classes);
         Search search = new Search(classes, offers, request.NodeBudget > 0 ? request.NodeBudget : DefaultNodeBudget);
         search.Run();
         List<PromoInstance> instances = BuildInstances(search.BestAssignment(), offers, classes, request.TaxMode);
         // Each line is rounded to the cent before summing, so the basket matches the line totals
         // shown.
         decimal basket = lines.Sum(l => Math.Round(l.UnitPrice * l.Quantity, 2, MidpointRounding.AwayFromZero));
         decimal gain = instances.Sum(i => i.Gain);
         return new PromoComputationResult
         {
            Instances = instances,
            BasketAmount = basket,
            TotalGain = gain,
            TotalPrice = basket - gain,
            IsOptimal = !search.Exhausted,
            ExploredNodes = search.Nodes
         };
      }

      private static int WholeUnits(PromoCartLine line)
      {
         // Quantities are cut to whole units and capped at int.MaxValue so the cast cannot
         // overflow.
         return (int)Math.Floor(Math.Min(line.Quantity, int.MaxValue));
      }

      /// <summary> 
      /// Les unites de produits interchangeables, des lignes et du meme prix :
      /// la ponderation d'une classe suit le prix de ses articles,
      /// pas le nombre de lignes ou elles se trouvent.
      /// </summary>
      private sealed class UnitClass
      {
         public PromoCartLine Sample;
         public readonly List<PromoCartLine> Lines = new List<PromoCartLine>();
         public int Count;
         public decimal Weight => Sample.UnitPrice - Sample.SupplementPrice;
      }

      private static List<UnitClass> BuildClasses(List<PromoCartLine> lines)
      {
         // Lines with less than one unit cannot fill a page and are left out of the classes.
         List<PromoCartLine> units = lines.Where(l => l.Quantity >= 1m).ToList();
         units.Sort((a, b) =>
         {
            int c = CompareClass(a, b);
            // Sorting by class first keeps equal lines next to each other for the grouping below;
            // line id makes the order stable from one run to the next.
            return c != 0 ? c : string.CompareOrdinal(a.LineId, b.LineId);
         });
         List<UnitClass> classes = new List<UnitClass>();
         foreach (PromoCartLine line in units)
         {
            UnitClass last = classes.Count > 0 ? classes[classes.Count - 1] : null;
            // Only the last class is checked, which works because the sort has put matching lines
            // side by side.
            if (last == null || CompareClass(last.Sample, line) != 0)
            {
               last = new UnitClass { Sample = line };
               classes.Add(last);
            }
            last.Lines.Add(line);
            last.Count += WholeUnits(line);
         }
         return classes;
      }

      private static int CompareClass(PromoCartLine a, PromoCartLine b)
      {
         int c = string.CompareOrdinal(a.ProductCode, b.ProductCode);
         if (c == 0) c = a.ProductId.CompareTo(b.ProductId);
         if (c == 0) c = a.UnitPrice.CompareTo(b.UnitPrice);
         if (c == 0) c = a.SupplementPrice.CompareTo(b.SupplementPrice);
         if (c == 0) c = a.TaxRate.CompareTo(b.TaxRate);
         return c;
      }

      private static bool IsOnSale(PromoFormula formula, DateTime orderDate)
      {
         return (formula.SellStartDate == null || orderDate >= formula.SellStartDate.Value)
            && (formula.SellEndDate == null || orderDate <= formula.SellEndDate.Value);
      }

      /// <summary> 
      /// Une formule en vente dont chaque page trouve au moins une classe d'unites :
      /// son prix (le plus bas des types de prix de ses lignes), ses pages (indices de
      /// classes) et son plafond (le compte de la page la moins fournie).
      /// </summary>
      private sealed class Offer
      {
         public PromoFormula Formula;
         public int PriceType;
         public decimal Price;
         public List<int>[] Pages;
         public int MaxCount;
         /// <summary> Part de chaque page dans le prix, pour la relaxation des etages libres </summary>
         public decimal[] PriceShares;
      }

      private static List<Offer> BuildOffers(PromoComputationRequest request, List<UnitClass> classes)
      {
         List<Offer> offers = new List<Offer>();
         foreach (PromoFormula formula in (request.Formulas ?? new List<PromoFormula>())
            .Where(f => f != null && f.Pages != null && f.Pages.Count > 0 && f.Prices != null && IsOnSale(f, request.OrderDate))
            .OrderBy(f => f.Code, StringComparer.Ordinal).ThenBy(f => f.ProductId))
         {
            List<int>[] pages = formula.Pages.Select(page =>
            {
               HashSet<Guid> products = new HashSet<Guid>(page?.ProductIds ?? new List<Guid>());
               // Class indices come out in ascending order, and a page with no matching class
               // makes the offer impossible.
               return Enumerable.Range(0, classes.Count).Where(c => products.Contains(classes[c].Sample.ProductId)).ToList();
            }).ToArray();
            if (pages.Any(p => p.Count == 0))
               continue;
            List<int> priceTypes = pages.SelectMany(p => p)
               .SelectMany(c => classes[c].Lines).Select(l => l.PriceType)
               .Where(formula.Prices.ContainsKey).Distinct().OrderBy(t => formula.Prices[t]).ThenBy(t => t).ToList();
            if (priceTypes.Count == 0)
               continue;
            /// Le prix de la formule ne reste pas sous le poids des 
            /// pages : le plan au prix de base est deja de meilleur profit
            decimal price = formula.Prices[priceTypes[0]];
            decimal[] weights = pages.Select(p => p.Max(c => classes[c].Weight)).ToArray();
            // When the dearest units of each page together cost no more than the price, the
            // formula cannot save money and is dropped.
            if (weights.Sum() <= price)
               continue;
            // The saving over the price is spread evenly; example: weights 6 and 4 with price 8
            // give margin 1 and shares 5 and 3.
            decimal margin = (weights.Sum() - price) / pages.Length;
            decimal[] shares = weights.Select(b => Math.Round(b - margin, 4, MidpointRounding.AwayFromZero)).ToArray();
            // Page 0 takes whatever is left so the shares always add up to the exact price after
            // rounding.
            shares[0] = price - shares.Skip(1).Sum();
            offers.Add(new Offer
            {
               Formula = formula,
               PriceType = priceTypes[0],
               Price = price,
               Pages = pages,
               MaxCount = pages.Min(p => p.Sum(c => classes[c].Count)),
               PriceShares = shares
            });
         }
         return offers;
      }

      /// <summary> Un lien du reseau : une paire page / unite, traversee ou non </summary>
      private sealed class Arc
      {
         public int Edge;
         public int Offer;
         public int Page;
         public int Class;
         /// <summary> Poids de l'unite a la page, hors prix de la formule </summary>
         public decimal Weight;
         public int Flow;
      }

      private static List<PromoInstance> BuildInstances(List<Arc> arcs, List<Offer> offers, List<UnitClass> classes, PromoTaxMode taxMode)
      {
         int[] lineIndex = new int[classes.Count];
         int[] usedInLine = new int[classes.Count];
         Func<int, PromoCartLine> nextLine = c =>
         {
            // Lines of a class are used up in sort order; a line counts only its whole units, so
            // fractional parts are skipped.
            while (usedInLine[c] >= WholeUnits(classes[c].Lines[lineIndex[c]]))
            {
               lineIndex[c]++;
               usedInLine[c] = 0;
            }
            usedInLine[c]++;
            return classes[c].Lines[lineIndex[c]];
         };
         List<PromoInstance> instances = new List<PromoInstance>();
         for (int o = 0; o < offers.Count; o++)
         {
            Offer offer = offers[o];
            List<int>[] byPage = Enumerable.Range(0, offer.Pages.Length)
               .Select(j => arcs.Where(a => a.Offer == o && a.Page == j).OrderBy(a => a.Class).SelectMany(a => Enumerable.Repeat(a.Class, a.Flow)).ToList()).ToArray();
            /// Chaque instance prend l'unite de meme rang sur chaque page,
            /// chaque ligne etant eclatee en ses unites.
            for (int r = 0; r < byPage[0].Count; r++)
            {
               int[] classByPage = byPage.Select(p => p[r]).ToArray();
               decimal regularAmount = classByPage.Sum(c => classes[c].Sample.UnitPrice);
               decimal cost = offer.Price + classByPage.Sum(c => classes[c].Sample.SupplementPrice);
               // A bundle whose price plus supplements is not below the regular price saves
               // nothing and is not reported.
               if (cost >= regularAmount)
                  continue;
               PromoTaxMode mode = offer.Formula.TaxMode ?? taxMode;
               instances.Add(new PromoInstance
               {
                  Formula = offer.Formula,
                  TaxMode = mode,
                  FormulaPrice = offer.Price,
                  PriceType = offer.PriceType,
                  RegularAmount = regularAmount,
                  Price = cost,
                  Gain = regularAmount - cost,
                  Items = classByPage.Select((c, page) => new PromoInstanceItem
                  {
                     PageIndex = page,
                     Line = nextLine(c)
                  }).ToList(),
                  TaxAmounts = BuildTaxAmounts(offer, classByPage, classes, cost, mode)
               });
            }
         }
         return instances;
      }

      private static List<PromoTaxAmount> BuildTaxAmounts(Offer offer, int[] classByPage, List<UnitClass> classes, decimal price, PromoTaxMode taxMode)
      {
         SortedDictionary<decimal, decimal> regular = new SortedDictionary<decimal, decimal>();
         SortedDictionary<decimal, decimal> paid = new SortedDictionary<decimal, decimal>();
         foreach (int c in classByPage)
            Add(regular, classes[c].Sample.TaxRate, classes[c].Sample.UnitPrice);
         if (taxMode == PromoTaxMode.Prorata)
            return ProrataTaxAmounts(regular, price);
         foreach (int c in classByPage)
            Add(paid, classes[c].Sample.TaxRate, classes[c].Sample.SupplementPrice);
         decimal remaining = offer.Price;
         foreach (PromoTaxPart part in offer.Formula.TaxParts ?? new List<PromoTaxPart>())
         {
            // Each tax part is rounded to the cent on its own; the formula's own rate takes what
            // remains, so the paid amounts add up to the formula price.
            decimal amount = Math.Round(offer.Price * part.Share, 2, MidpointRounding.AwayFromZero);
            Add(paid, part.TaxRate, amount);
            remaining -= amount;
         }
         Add(paid, offer.Formula.TaxRate, remaining);
         return TaxAmounts(regular, paid);
      }

      /// <summary> La ventilation des montants regularises a un taux, pour les formules sans part propre </summary>
      public static List<PromoTaxAmount> ProrataTaxAmounts(IDictionary<decimal, decimal> regularByRate, decimal price)
      {
         SortedDictionary<decimal, decimal> regular = new SortedDictionary<decimal, decimal>(regularByRate);
         SortedDictionary<decimal, decimal> paid = new SortedDictionary<decimal, decimal>(Split(price, regular));
         return TaxAmounts(regular, paid);
      }

      private static List<PromoTaxAmount> TaxAmounts(SortedDictionary<decimal, decimal> regular, SortedDictionary<decimal, decimal> paid)
      {
         List<PromoTaxAmount> result = new List<PromoTaxAmount>();
         foreach (decimal rate in new SortedSet<decimal>(regular.Keys.Concat(paid.Keys)))
         {
            regular.TryGetValue(rate, out decimal regularAmount);
            paid.TryGetValue(rate, out decimal amount);
            // A rate with nothing regular and nothing paid is left out of the result.
            if (regularAmount == 0 && amount == 0)
               continue;
            result.Add(new PromoTaxAmount { TaxRate = rate, RegularAmount = regularAmount, Amount = amount, Discount = regularAmount - amount });
         }
         return result;
      }

      /// <summary> Cumule un montant sur un taux de taxe </summary>
      private static void Add(SortedDictionary<decimal, decimal> amounts, decimal rate, decimal amount)
      {
         amounts.TryGetValue(rate, out decimal current);
         amounts[rate] = current + amount;
      }

      /// <summary> Repartit un montant entre les taux, comme une formule sans part propre</summary>
      private static Dictionary<decimal, decimal> Split(decimal amount, SortedDictionary<decimal, decimal> weights)
      {
         decimal total = weights.Values.Sum();
         Dictionary<decimal, decimal> allocated = new Dictionary<decimal, decimal>();
         List<KeyValuePair<decimal, decimal>> remainders = new List<KeyValuePair<decimal, decimal>>();
         decimal remaining = amount;
         foreach (KeyValuePair<decimal, decimal> weight in weights)
         {
            decimal exact = amount * weight.Value / total;
            decimal floored = Math.Floor(exact * 100m) / 100m;
            // Each rate first gets its share floored to the cent, so the allocations never exceed
            // the amount before the leftover cents are handed out.
            allocated[weight.Key] = floored;
            remainders.Add(new KeyValuePair<decimal, decimal>(weight.Key, exact - floored));
            remaining -= floored;
         }
         /// Les centimes manquants vont aux plus forts restes d'arrondi
         foreach (KeyValuePair<decimal, decimal> sample in remainders.OrderByDescending(r => r.Value))
         {
            if (remaining <= 0m)
               break;
            decimal cent = Math.Min(0.01m, remaining);
            allocated[sample.Key] += cent;
            remaining -= cent;
         }
         return allocated;
      }

      /// <summary>
      /// Flot de cout minimum (plus courts chemins successifs, recherche par
      /// file d'attente FIFO). Les couts peuvent etre negatifs : le reseau n'a pas
      /// de cycle negatif a l'etat nul.
      /// </summary>
      private sealed class MinCostFlow
      {
         private readonly List<int>[] _Adjacent;
         private readonly List<int> _To = new List<int>();
         private readonly List<int> _Capacity = new List<int>();
         private readonly List<decimal> _Cost = new List<decimal>();
         private readonly List<int> _Flow = new List<int>();

         public MinCostFlow(int nodeCount)
         {
            _Adjacent = new List<int>[nodeCount];
            for (int i = 0; i < nodeCount; i++)
               _Adjacent[i] = new List<int>();
         }

         public int AddEdge(int from, int to, int capacity, decimal cost)
         {
            int direct = _To.Count;
            Add(from, to, capacity, cost);
            Add(to, from, 0, -cost);
            return direct;
         }

         private void Add(int from, int to, int capacity, decimal cost)
         {
            _Adjacent[from].Add(_To.Count);
            _To.Add(to);
            _Capacity.Add(capacity);
            _Cost.Add(cost);
            _Flow.Add(0);
         }

         public int FlowOf(int edge) => _Flow[edge];

         public void Run(int source, int sink)
         {
            int nodeCount = _Adjacent.Length;
            decimal[] distance = new decimal[nodeCount];
            bool[] reached = new bool[nodeCount];
            bool[] inQueue = new bool[nodeCount];
            int[] edgeOf = new int[nodeCount];
            Queue<int> queue = new Queue<int>();
            /// Filet de securite : une recherche qui depasse son plafond de
            /// relachements s'arrete sur le flot deja pousse
            long edgeRelaxations = 0;
            // The cap is nodes times edges, a bound on relaxations for one search; going over it
            // ends Run with the flow pushed so far.
            long relaxationCap = (long)nodeCount * _To.Count;

            while (true)
            {
               /// Relachements d'arcs depuis la source
               edgeRelaxations = 0;
               Array.Clear(reached, 0, nodeCount);
               reached[source] = true;
               distance[source] = 0m;
               queue.Enqueue(source);
               while (queue.Count > 0)
               {
                  int node = queue.Dequeue();
                  inQueue[node] = false;
                  foreach (int edge in _Adjacent[node])
                  {
                     if (_Capacity[edge] - _Flow[edge] <= 0)
                        continue;
                     int next = _To[edge];
                     decimal candidate = distance[node] + _Cost[edge];
                     if (reached[next] && candidate >= distance[next])
                        continue;
                     if (++edgeRelaxations > relaxationCap)
                        return;
                     reached[next] = true;
                     distance[next] = candidate;
                     edgeOf[next] = edge;
                     if (!inQueue[next])
                     {
                        inQueue[next] = true;
                        queue.Enqueue(next);
                     }
                  }
               }
               /// Plus de chemin d'amelioration de cout negatif :
               /// la combinaison est complete
               if (!reached[sink] || distance[sink] >= 0m)
                  return;
               /// Propagation du flot le long du chemin
               int push = int.MaxValue;
               // Reverse edges sit next to their direct edge (even then odd index), so edge ^ 1
               // gives the partner and _To of the partner is the node the path came from.
               for (int node = sink; node != source; node = _To[edgeOf[node] ^ 1])
                  push = Math.Min(push, _Capacity[edgeOf[node]] - _Flow[edgeOf[node]]);
               for (int node = sink; node != source; node = _To[edgeOf[node] ^ 1])
               {
                  _Flow[edgeOf[node]] += push;
                  // The reverse edge loses the same flow, which lets a later shorter path cancel
                  // this push.
                  _Flow[edgeOf[node] ^ 1] -= push;
               }
            }
         }
      }

      /// <summary>
      /// Exploration sous budget des comptes de formules : les etages fixes
      /// imposent le flot d'une formule, le sous-probleme restant est resolu au
      /// flot de cout minimum. Les etages sont parcourus par formule (profondeur
      /// d'abord), en partant du compte de meilleur gain et en s'elargissant de
      /// chaque cote tant que le meilleur gain peut encore etre battu.
      /// </summary>
      private sealed class Search
      {
         private const int LagrangeIterations = 30;

         private readonly List<UnitClass> _Classes;
         private readonly List<Offer> _Offers;
         private readonly int _Budget;
         private readonly int[] _Counts;
         private readonly decimal _FillReward;
         private int[] _BestCounts;
         private decimal _BestGain = 0m;
         private bool _Reached;

         public int Nodes;
         public bool Exhausted;

         public Search(List<UnitClass> classes, List<Offer> offers, int budget)
         {
            _Classes = classes;
            _Offers = offers;
            _Budget = budget;
            _Counts = new int[offers.Count];
            _BestCounts = new int[offers.Count];
            // The reward is above the sum of every absolute price in the basket and offers, so no
            // mix of unit weights can outweigh one unit of forced fill.
            _FillReward = 1m + classes.Sum(c => c.Count * (Math.Abs(c.Sample.UnitPrice) + Math.Abs(c.Sample.SupplementPrice)))
               + offers.Sum(o => o.MaxCount * Math.Abs(o.Price));
         }

         /// <summary>
         /// La relaxation (parts de prix par page, aucun etage fixe) borne le gain total :
         /// les parts sont ajustees selon l'ecart de remplissage des pages et la borne
         /// la plus basse trouvee lance l'exploration.
         /// </summary>
         public void Run()
         {
            decimal best = TightenShares();
            Explore(0, best);
         }

         private decimal TightenShares()
         {
            // The first step is a quarter of the highest offer price; with no offers it is zero
            // and nothing moves.
            decimal step = _Offers.Count == 0 ? 0m : _Offers.Max(o => o.Price) / 4m;
            decimal best = decimal.MaxValue;
            decimal[][] bestShares = _Offers.Select(o => (decimal[])o.PriceShares.Clone()).ToArray();
            for (int k = 1; k <= LagrangeIterations; k++)
            {
               Nodes++;
               // A solve that fails counts as no bound, so it is never chosen as the best.
               decimal floor = Solve(0, out List<Arc> arcs) ?? decimal.MaxValue;
               if (floor < best)
               {
                  best = floor;
                  bestShares = _Offers.Select(o => (decimal[])o.PriceShares.Clone()).ToArray();
               }
               decimal[][] fills = _Offers.Select((o, i) => Enumerable.Range(0, o.Pages.Length)
                  .Select(j => (decimal)arcs.Where(a => a.Offer == i && a.Page == j).Sum(a => a.Flow)).ToArray()).ToArray();
               decimal span = fills.Length == 0 ? 0m : fills.Max(f => f.Max() - f.Min());
               // Equal fill on every page of every offer means the relaxation already forms whole
               // bundles, so further tuning changes nothing.
               if (span == 0m)
                  break;
               for (int i = 0; i < _Offers.Count; i++)
               {
                  decimal[] shares = _Offers[i].PriceShares;
                  decimal mean = fills[i].Average();
                  for (int j = 1; j < shares.Length; j++)
                     shares[j] = Math.Round(shares[j] + step * (fills[i][j] - mean) / span / k, 4, MidpointRounding.AwayFromZero);
                  // Page 0 again absorbs the remainder so the shares keep adding up to the price.
                  shares[0] = _Offers[i].Price - shares.Skip(1).Sum();
               }
            }
            // The shares that gave the lowest bound are kept, since that bound is the one that
            // starts the search.
            for (int i = 0; i < _Offers.Count; i++)
               _Offers[i].PriceShares = bestShares[i];
            return best;
         }

         public List<Arc> BestAssignment()
         {
            Array.Copy(_BestCounts, _Counts, _Counts.Length);
            // This runs again with every count fixed to the best one found, giving the arcs that
            // were actually used.
            Solve(_Offers.Count, out List<Arc> arcs);
            return arcs;
         }

         private bool Stopped => Exhausted && _Reached;

         private void Explore(int fixedCount, decimal value)
         {
            if (fixedCount == _Offers.Count)
            {
               _Reached = true;
               if (value > _BestGain)
               {
                  _BestGain = value;
                  _BestCounts = (int[])_Counts.Clone();
               }
               return;
            }
            /// La borne de cet etage ne depasse pas le meilleur : 
            /// on ne descend meme pas
            if (value <= _BestGain || Stopped)
               return;
            Dictionary<int, decimal?> children = new Dictionary<int, decimal?>();
            decimal? Child(int m)
            {
               if (!children.TryGetValue(m, out decimal? gain))
               {
                  _Counts[fixedCount] = m;
                  gain = Evaluate(fixedCount + 1);
                  children[m] = gain;
               }
               return gain;
            }
            /// Recherche binaire du plus grand compte realisable
            int low = 0;
            int high = _Offers[fixedCount].MaxCount;
            while (low < high)
            {
               // Rounding up keeps mid above low, so the loop always narrows.
               int mid = (low + high + 1) / 2;
               if (Child(mid).HasValue) low = mid; else high = mid - 1;
            }
            int feasible = low;
            /// Recherche binaire du compte de meilleur gain, le gain etant
            /// suppose croitre puis decroitre avec le compte
            low = 0;
            high = feasible;
            while (low < high)
            {
               int mid = (low + high) / 2;
               // Each gain is cached in children, so comparing neighbours does not solve the same
               // count twice.
               if (Child(mid).Value < Child(mid + 1).Value) low = mid + 1; else high = mid;
            }
            /// Parcours des comptes voisins, du cote du meilleur gain d'abord,
            /// tant que l'un d'eux peut battre le meilleur
            int left = low - 1;
            int right = low + 1;
            int m = low;
            while (true)
            {
               _Counts[fixedCount] = m;
               Explore(fixedCount + 1, Child(m).Value);
               if (Stopped)
                  break;
               decimal leftGain = left >= 0 ? Child(left).Value : decimal.MinValue;
               decimal rightGain = right <= feasible ? Child(right).Value : decimal.MinValue;
               // Counts further out are only tried while one of the two neighbours can still beat
               // the best gain.
               if (Math.Max(leftGain, rightGain) <= _BestGain)
                  break;
               if (rightGain >= leftGain)
               {
                  m = right++;
               }
               else
               {
                  m = left--;
               }
            }
            // The level is reset to zero so later sibling solves see this offer as free again.
            _Counts[fixedCount] = 0;
         }

         /// <summary> Sous-probleme compte dans le budget : null si les comptes fixes ne peuvent etre remplis </summary>
         private decimal? Evaluate(int fixedCount)
         {
            // Going past the budget only marks the search as exhausted; the solve still runs and
            // the result is then reported as not optimal.
            if (++Nodes > _Budget)
               Exhausted = true;
            return Solve(fixedCount, out _);
         }

         private decimal? Solve(int fixedCount, out List<Arc> arcs)
         {
            int pageCount = _Offers.Sum(o => o.Pages.Length);
            /// Noeuds : source, classes, pages de formule, puits
            int sink = _Classes.Count + pageCount + 1;
            MinCostFlow network = new MinCostFlow(sink + 1);
            for (int c = 0; c < _Classes.Count; c++)
               network.AddEdge(0, c + 1, _Classes[c].Count, 0m);
            arcs = new List<Arc>();
            List<int> fillEdges = new List<int>();
            int filled = 0;
            int payment = _Classes.Count;
            for (int o = 0; o < _Offers.Count; o++)
            {
               Offer offer = _Offers[o];
               bool fixedOffer = o < fixedCount;
               for (int j = 0; j < offer.Pages.Length; j++)
               {
                  payment++;
                  /// La sortie de la page : flot impose pour un etage fixe,
                  /// sinon libre
                  if (fixedOffer)
                  {
                     if (_Counts[o] == 0)
                        continue;
                     // A fixed page must pass exactly this count; the large negative reward makes
                     // filling it worth more than any gain, so a shortfall means the count cannot
                     // be met.
                     fillEdges.Add(network.AddEdge(payment, sink, _Counts[o], -_FillReward));
                     filled += _Counts[o];
                  }
                  else
                  {
                     /// Etage libre : la page est plafonnee au compte
                     /// maximal de la formule
                     network.AddEdge(payment, sink, offer.MaxCount, 0m);
                  }
                  /// Les unites de la page ; leur poids est celui de la classe moins
                  /// le prix de la formule (sur la premiere page) pour un etage fixe,
                  /// moins la part de la page pour un etage libre.
                  foreach (int c in offer.Pages[j])
                  {
                     /// Etage libre sans rapport : hors reseau
                     decimal weight = _Classes[c].Weight - (fixedOffer ? j == 0 ? offer.Price : 0m : offer.PriceShares[j]);
                     // In a free offer an arc with no positive weight could never raise the bound,
                     // so it is left out.
                     if (!fixedOffer && weight <= 0m)
                        continue;
                     arcs.Add(new Arc
                     {
                        Edge = network.AddEdge(c + 1, payment, _Classes[c].Count, -weight),
                        Offer = o,
                        Page = j,
                        Class = c,
                        Weight = weight
                     });
                  }
               }
            }
            network.Run(0, sink);
            /// Un etage fixe sous-alimente : comptes irrealisables
            if (fillEdges.Sum(e => network.FlowOf(e)) < filled)
               return null;
            decimal gain = 0m;
            foreach (Arc arc in arcs)
            {
               arc.Flow = network.FlowOf(arc.Edge);
               gain += arc.Flow * arc.Weight;
            }
            return gain;
         }
      }
   }
}
