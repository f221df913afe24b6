using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
	/// <summary>
	/// Produit offert dans l'écran extras, avec son prix affiché.
	/// </summary>
	public sealed record PosExtra(Product Product, decimal? Price);

	/// <summary>
	/// Etat du menu extras affiché par le POS tactile.
	/// </summary>
	public sealed class PosExtrasModel
	{
		public PosExtrasModel(string title, SalesOrderDetail line, IReadOnlyList<PosExtra> products,
				Func<PosExtra, Task<string>> add, Func<SalesOrderDetail, Task> minus,
				Func<SalesOrderDetail, Task> comment)
		{
			Title = title;
			Line = line;
			Products = products;
			_Add = add;
			_Minus = minus;
			_Comment = comment;
			// A no-op default lets Close be invoked before a handler is assigned.
			Close = () => { };
		}

		private readonly Func<PosExtra, Task<string>> _Add;
		private readonly Func<SalesOrderDetail, Task> _Minus;
		private readonly Func<SalesOrderDetail, Task> _Comment;
		/// <summary>
		/// Null, or an id no longer among the non-cancelled extras, makes Selected fall back to the
		/// last listed extra, or to null when none are attached.
		/// </summary>
		private Guid? _SelectedId;

		/// <summary>
		/// Titre de l'écran extras.
		/// </summary>
		public string Title { get; }

		public SalesOrderDetail Line { get; }

		public IReadOnlyList<PosExtra> Products { get; }

		/// <summary>
		/// Extras affichés sous le produit parent.
		/// </summary>
		public IEnumerable<SalesOrderDetail> Extras => (Line.SalesOrderDetails ?? []).Where(detail => detail.HasDetailSideDishFlag && !detail.IsCancelled);

		/// <summary>
		/// Extra actuellement mis en évidence dans la liste.
		/// </summary>
		public SalesOrderDetail Selected => Extras.FirstOrDefault(extra => extra.SalesOrderDetailId == _SelectedId) ?? Extras.LastOrDefault();

		/// <summary>
		/// Derniere information operationnelle de l'écran extras.
		/// </summary>
		public string Message { get; private set; }

		public event Action Changed;

		public Action Close { get; set; }

		/// <summary>
		/// Sélectionne un extra déjà ajouté pour pouvoir le retirer.
		/// </summary>
		public void Select(SalesOrderDetail extra)
		{
			_SelectedId = extra.SalesOrderDetailId;
			Changed?.Invoke();
		}

		/// <summary>
		/// Ajoute un extra puis peut apporter un message d'erreur sans fermer l'écran.
		/// </summary>
		public async Task AddAsync(PosExtra extra)
		{
			Message = await _Add(extra);
			// Clearing the choice lets Selected fall back to the last extra in the list after each
			// addition.
			_SelectedId = null;
			Changed?.Invoke();
		}

		/// <summary>
		/// Retire l'extra sélectionné.
		/// </summary>
		public async Task MinusAsync()
		{
			// Selected is read once, so the same extra is both checked for null and removed. With
			// no extras this is a no-op and the message is kept.
			var selected = Selected;
			if (selected == null) return;
			// A removal clears any message left by an earlier addition.
			Message = null;
			await _Minus(selected);
			Changed?.Invoke();
		}

		/// <summary>
		/// Opens a comment on the selected extra. Does nothing when no extra is attached.
		/// </summary>
		public async Task CommentAsync()
		{
			var selected = Selected;
			if (selected == null) return;
			await _Comment(selected);
			Changed?.Invoke();
		}
	}
}
