namespace Brimera.Objects.Analysis;

using System;
using System.Collections.Generic;
using System.Linq;

// Hiérarchie, totaux et noeuds visibles du tableau croisé.
public sealed class PivotLayout {
	/// <summary>
	/// Empty or null keys are dropped first, so the measure count below is checked after filtering.
	/// A null sequence counts as empty.
	/// </summary>
	public PivotLayout(IEnumerable<string> rowKeys, IEnumerable<string> columnKeys, IEnumerable<string> measureKeys) {
		RowKeys = Keys(rowKeys);
		ColumnKeys = Keys(columnKeys);
		MeasureKeys = Keys(measureKeys);
		if (MeasureKeys.Count == 0) {
			throw new ArgumentException("Un croisement additionne au moins une valeur.", nameof(measureKeys));
		}
	}

	public IReadOnlyList<string> RowKeys { get; }
	public IReadOnlyList<string> ColumnKeys { get; }
	public IReadOnlyList<string> MeasureKeys { get; }

	/// <summary>
	/// A null list gives an empty axis, and blank keys are skipped rather than rejected.
	/// </summary>
	static IReadOnlyList<string> Keys(IEnumerable<string> keys) => (keys ?? Enumerable.Empty<string>()).Where(k => !string.IsNullOrEmpty(k)).ToList();
}

// Noeud d'un axe : une valeur de dimension et le détail de ses descendants dans le cube.
public sealed class PivotNode {
	readonly List<PivotNode> _Children = new List<PivotNode>();
	readonly Dictionary<string, PivotNode> _ByLabel = new Dictionary<string, PivotNode>(StringComparer.Ordinal);
	/// <summary>
	/// Keyed by the column node object, not its label. Each row node holds one sum array per column
	/// node it met, ancestors included.
	/// </summary>
	internal readonly Dictionary<PivotNode, decimal[]> Cells = new Dictionary<PivotNode, decimal[]>();
	// Empreinte propre d'un total : deux en-têtes de colonne portant le même texte
	// restent des cellules distinctes.
	internal readonly object TotalOwner = new object();

	internal PivotNode(PivotNode parent, string label) {
		Parent = parent;
		Label = label;
		Depth = parent == null ? 0 : parent.Depth + 1;
		// The root Id is empty and a first-level Id is its bare label. Deeper levels join with the
		// 0x1F separator, so under "A" the child "B" gets "A\x1FB". This Id is what the collapsed
		// set is matched against.
		Id = parent == null ? string.Empty : parent.Parent == null ? label : parent.Id + "\x1F" + label;
	}

	public PivotNode Parent { get; }
	public string Label { get; }
	public int Depth { get; }
	public string Id { get; }
	public IReadOnlyList<PivotNode> Children => _Children;

	// Enfant portant ce libellé, créé au premier passage.
	internal PivotNode Child(string label) {
		if (!_ByLabel.TryGetValue(label, out var child)) {
			// Children keep the order of first appearance until Sort or OrderBy runs.
			_ByLabel[label] = child = new PivotNode(this, label);
			_Children.Add(child);
		}
		return child;
	}

	internal void Sort(Comparison<PivotNode> comparison) => _Children.Sort(comparison);

	internal void OrderBy(IComparer<string> comparer) {
		var sorted = _Children.OrderBy(c => c.Label, comparer).ToList();
		_Children.Clear();
		_Children.AddRange(sorted);
	}

	/// <summary>
	/// Asking for a depth at or below the node's own depth returns the node itself.
	/// </summary>
	internal PivotNode Ancestor(int depth) {
		var node = this;
		while (node.Depth > depth) {
			node = node.Parent;
		}
		return node;
	}
}

// Colonne feuille, sous-total ou total global, pour une mesure.
public sealed class PivotSlot {
	internal PivotSlot(PivotNode column, int measure, bool isTotal) {
		Column = column;
		Measure = measure;
		IsTotal = isTotal;
	}

	public PivotNode Column { get; }
	public int Measure { get; }
	public bool IsTotal { get; }
}

// Cellule d'en-tête : un libellé et le nombre de plus fines colonnes qu'il recouvre.
public sealed class PivotHeaderCell {
	internal PivotHeaderCell(string text) {
		Text = text;
		Span = 1;
	}

	public string Text { get; }
	public int Span { get; internal set; }
}

// Ligne d'affichage : noeud déplié, groupe clos ou feuille du tableau.
public sealed class PivotDisplayLine {
	internal PivotDisplayLine(PivotNode node, PivotLineKind kind, bool isCollapsed, decimal?[] cells) {
		Node = node;
		Kind = kind;
		IsCollapsed = isCollapsed;
		Cells = cells;
	}

	public PivotNode Node { get; }
	public PivotLineKind Kind { get; }
	/// <summary>
	/// The root and the first level both show at level 0.
	/// </summary>
	public int Level => Math.Max(0, Node.Depth - 1);
	public string Label => Node.Label;
	public bool IsCollapsed { get; }
	/// <summary>
	/// A closed group shows only as its subtotal line, so that line must still allow reopening.
	/// </summary>
	public bool CanToggle => Kind == PivotLineKind.Group || IsCollapsed;
	public decimal?[] Cells { get; }
}

// Résultat complet d'un croisement : arbres, valeurs précalculées et compteurs diagnostics.
public sealed class PivotTree {
	readonly List<PivotSlot> _Slots = new List<PivotSlot>();

	PivotTree(PivotLayout layout) {
		Layout = layout;
		Rows = new PivotNode(null, null);
		Columns = new PivotNode(null, null);
	}

	public PivotLayout Layout { get; }
	public PivotNode Rows { get; }
	public PivotNode Columns { get; }
	public int RowsRead { get; private set; }
	public IReadOnlyList<PivotSlot> Slots => _Slots;

	// Au-delà de quarante plus fines colonnes, le tableau est jugé trop large.
	public bool TooManyColumns => _Slots.Count > 40;

	/// <summary>
	/// A missing cell gives null, not zero, so combinations never seen in the data stay blank.
	/// </summary>
	public decimal? Value(PivotNode row, PivotNode column, int measure) =>
		!row.Cells.TryGetValue(column, out var values) ? null : values[measure];

	public decimal Total(int measure) => Value(Rows, Columns, measure) ?? 0m;

	public decimal?[] Cells(PivotNode row) => _Slots.Select(s => Value(row, s.Column, s.Measure)).ToArray();

	// Les noeuds fermés apparaissent par leur sous-total.
	public List<PivotDisplayLine> Lines(ICollection<string> collapsed) {
		var lines = new List<PivotDisplayLine>();
		AddLines(Rows, collapsed, lines);
		// The grand total line always comes last, after every group.
		lines.Add(new PivotDisplayLine(Rows, PivotLineKind.Total, false, Cells(Rows)));
		return lines;
	}

	void AddLines(PivotNode parent, ICollection<string> collapsed, List<PivotDisplayLine> lines) {
		foreach (var node in parent.Children) {
			if (node.Children.Count == 0) {
				lines.Add(new PivotDisplayLine(node, PivotLineKind.Item, false, Cells(node)));
				continue;
			}
			// A null collapsed set means everything is open.
			var closed = collapsed != null && collapsed.Contains(node.Id);
			if (!closed) {
				// A group header carries no values. The array is sized to Slots so every line has
				// the same width.
				lines.Add(new PivotDisplayLine(node, PivotLineKind.Group, false, new decimal?[Slots.Count]));
				AddLines(node, collapsed, lines);
			}
			// The subtotal follows its children when open. When closed it is the only line left
			// for the group.
			lines.Add(new PivotDisplayLine(node, PivotLineKind.Subtotal, closed, Cells(node)));
		}
	}

	// Construit les lignes d'en-tête : chaque rang fusionne les colonnes ayant même ancêtre,
	// un rang plus bas servant de plus fin découpage.
	public List<List<PivotHeaderCell>> Header(string totalLabel, IReadOnlyList<string> measureLabels) {
		var depth = Layout.ColumnKeys.Count;
		var ranks = new List<List<PivotHeaderCell>>();
		for (var rank = 0; rank < depth; rank++) {
			var cells = new List<PivotHeaderCell>();
			var last = (object) null;
			foreach (var slot in _Slots) {
				var owner = HeaderOwner(slot, rank, totalLabel, out var text);
				// Owners are compared by reference and only between neighbours. Equal labels merge
				// only when they share the same ancestor node and sit next to each other.
				if (owner == last) {
					cells[cells.Count - 1].Span++;
				} else {
					cells.Add(new PivotHeaderCell(text));
				}
				last = owner;
			}
			ranks.Add(cells);
		}
		// The measure row is needed to tell measures apart, and with no column keys it is the only
		// header row.
		if (Layout.MeasureKeys.Count > 1 || depth == 0) {
			ranks.Add(_Slots.Select(s => new PivotHeaderCell(measureLabels[s.Measure])).ToList());
		}
		return ranks;
	}

	// Rang d'un ancêtre absent de la branche : le total porte le libellé de l'ancêtre manquant,
	// et seul le rang du nœud lui-même le répète ; les rangs intermédiaires sont vides.
	static object HeaderOwner(PivotSlot slot, int rank, string totalLabel, out string text) {
		var column = slot.Column;
		// The root has depth 0, so the grand total takes this branch at every rank. Its label sits
		// at rank 0. For a subtotal at depth 1 with two column keys, rank 0 shows "total label +
		// name" and rank 1 is blank.
		if (slot.IsTotal && rank >= column.Depth - 1) {
			text = rank == Math.Max(0, column.Depth - 1) ? (column.Parent == null ? totalLabel : totalLabel + " " + column.Label) : string.Empty;
			// Empreinte propre : le libellé dupliqué ne doit pas fusionner deux totaux.
			return column.TotalOwner;
		}
		// Depth 1 is the first real column level, hence rank + 1.
		var ancestor = column.Ancestor(rank + 1);
		text = ancestor.Label;
		return ancestor;
	}

	// Construction unique : lignes par total décroissant de la première valeur et colonnes
	// alphabétiques, sauf ordre fourni pour la dimension.
	public static PivotTree Build(IEnumerable<IPivotRow> rows, PivotLayout layout, Func<string, IComparer<string>> rowOrder, Func<string, IComparer<string>> columnOrder) {
		var tree = new PivotTree(layout);
		var measures = layout.MeasureKeys.Count;
		// The paths include the root at index 0 and are reused for every input row.
		var rowPath = new PivotNode[layout.RowKeys.Count + 1];
		var columnPath = new PivotNode[layout.ColumnKeys.Count + 1];
		var values = new decimal[measures];
		foreach (var row in rows) {
			// Counts source rows read, whatever they add.
			++tree.RowsRead;
			Walk(tree.Rows, row, layout.RowKeys, rowPath);
			Walk(tree.Columns, row, layout.ColumnKeys, columnPath);
			for (var m = 0; m < measures; m++) {
				values[m] = row.Measure(layout.MeasureKeys[m]);
			}
			// Chaque plus fine colonne reçoit aussi le total de ses ancêtres.
			foreach (var line in rowPath) {
				foreach (var column in columnPath) {
					if (!line.Cells.TryGetValue(column, out var cell)) {
						line.Cells[column] = cell = new decimal[measures];
					}
					for (var m = 0; m < measures; m++) {
						cell[m] += values[m];
					}
				}
			}
		}
		tree.OrderRows(tree.Rows, rowOrder);
		OrderColumns(tree.Columns, layout.ColumnKeys, columnOrder);
		tree.AddSlots(tree.Columns);
		return tree;
	}

	static void Walk(PivotNode root, IPivotRow row, IReadOnlyList<string> keys, PivotNode[] path) {
		path[0] = root;
		for (var k = 0; k < keys.Count; k++) {
			path[k + 1] = path[k].Child(row.Dimension(keys[k]));
		}
	}

	// Sans ordre fourni, les lignes sont classées par total décroissant de la première valeur.
	void OrderRows(PivotNode node, Func<string, IComparer<string>> rowOrder) {
		if (node.Depth >= Layout.RowKeys.Count) {
			return;
		}
		var order = rowOrder?.Invoke(Layout.RowKeys[node.Depth]);
		if (order == null) {
			// Compared against the whole column axis for measure 0, largest first. Missing totals
			// count as zero. List.Sort is not stable, so ties may swap.
			node.Sort((a, b) => (Value(b, Columns, 0) ?? 0m).CompareTo(Value(a, Columns, 0) ?? 0m));
		} else {
			node.Sort((a, b) => order.Compare(a.Label, b.Label));
		}
		foreach (var child in node.Children) {
			OrderRows(child, rowOrder);
		}
	}

	static void OrderColumns(PivotNode node, IReadOnlyList<string> keys, Func<string, IComparer<string>> columnOrder) {
		if (node.Depth >= keys.Count) {
			return;
		}
		var order = columnOrder?.Invoke(keys[node.Depth]);
		// With no comparer given, labels sort ordinally and ignore case.
		node.OrderBy(order ?? StringComparer.OrdinalIgnoreCase);
		foreach (var child in node.Children) {
			OrderColumns(child, keys, columnOrder);
		}
	}

	void AddSlots(PivotNode column) {
		foreach (var child in column.Children) {
			// Post-order: child slots come before their parent's subtotal, so the root's grand
			// total lands last.
			AddSlots(child);
		}
		// Leaves sit at depth ColumnKeys.Count and are not totals. With no column keys, the root
		// itself is the only, non-total, slot.
		var subtotal = column.Depth < Layout.ColumnKeys.Count;
		for (var m = 0; m < Layout.MeasureKeys.Count; m++) {
			_Slots.Add(new PivotSlot(column, m, subtotal));
		}
	}
}
