/*
 * Models one cash book movement with change notification, plus the category constants and
 * classifier helpers that decide which movements count as real book operations. Journal number,
 * operation and scope are packed into xFlags: each Set method clears its own bit field with a mask
 * and ORs in the new value, and the Is properties test single flags. Value is signed, with
 * DebitValue as its negation. ValueString, AlphanumericValueString and FullComment derive display
 * text from Value, Category and Comment.
 */
using System;
using System.Text;
using Brimera.ApplicationObjects;
using System.Globalization;

namespace Brimera.Objects
{
	[System.Runtime.Serialization.DataContract]
	public sealed class CashBookItem : BaseObject
	{
		public const string VaultMark = "COFFRE";

		/// <summary>
		/// En-tête du commentaire d'une ligne de livre de caisse <b>auto-générée</b> par le report
		/// du rapport Z. <see cref="IsBookMovement"/> exclut ces lignes.
		/// </summary>
		public const string ReportCommentPrefix = "RAPPORT : ";

		/// <summary>
		/// True pour un mouvement entre la caisse et le coffre.
		/// </summary>
		public static bool IsVaultTransfer( string category )
		{
			// Exact, case-sensitive match on InCategories.FromDrawer or OutCategories.ToDrawer.
			// Any other value, including null, gives false.
			return category == "DEPUIS LA CAISSE" || category == "VERS LA CAISSE";
		}

		/// <summary>
		/// True pour une <b>VRAIE</b> opération de cash book : hors catégories automatiques et
		/// <b>hors écritures auto-générées</b> par le report d'un rapport Z.
		/// </summary>
		public static bool IsBookMovement( string category, string comment )
		{
			// Gives false for any category in AutomaticCategories.All, and for the deposit
			// category "REMISE" when its comment begins with ReportCommentPrefix by ordinal
			// comparison. Example: ("REMISE", "RAPPORT : 12") gives false, ("REMISE", "depot")
			// gives true, and ("RECETTE", null) gives false.
			return Array.IndexOf( AutomaticCategories.All, category ) < 0
				&& !( category == "REMISE"
					&& !string.IsNullOrEmpty( comment )
					&& comment.StartsWith( ReportCommentPrefix, StringComparison.Ordinal ) );
		}

		public class OutCategories
		{
			public const string AchatFournisseur = "ACHAT FOURNISSEUR";
			public const string AvanceSalaire = "AVANCE SALAIRE";
			public const string DepotBanque = "REMISE";
			public const string Remboursement = "REMBOURSEMENT";
			public const string RepriseApport = "REPRISE APPORT";
			public const string ToDrawer = "VERS LA CAISSE";
		}
		public class InCategories
		{
			public const string Apport = "APPORT";
			public const string FromDrawer = "DEPUIS LA CAISSE";
		}

		/// <summary>
		/// <b>Écritures auto-générées</b> du livre et du compte de fonds.
		/// </summary>
		public static class AutomaticCategories
		{
			public const string TransferToDrawer = "TRANSFERT VERS TIROIR";
			public const string TransferFromDrawer = "TRANSFERT DEPUIS TIROIR";
			public const string TransferToBook = "TRANSFERT VERS LIVRE";
			public const string Receipt = "RECETTE";
			/// <summary>
			/// Lookup list used by IsBookMovement; a category must appear here to be excluded as
			/// automatic.
			/// </summary>
			public static readonly string[] All = new[] { TransferToDrawer, Receipt, TransferToBook, TransferFromDrawer };
		}


		public class JournalNumbers
		{
			/// <summary>
			/// Journal numbers are single bits, so IsCashBookJournal and IsCashFundJournal can each
			/// check one bit. ResetMask keeps bits 4 to 15 and clears bits 0 to 3 and everything
			/// above bit 15.
			/// </summary>
			public static int CashOutJournal = 1;
			public static int CashBookJournal = 2;
			public static int CashFundJournal = 4;
			public static int ResetMask = 0x0000FFF0;
		}

		public CashBookItem()
		{
		}

		public CashBookItem(int journalNumber, ECashBookItemOperationFlag operation, ECashBookItemScopeFlag scope)
		{
			SetJournalNumber(journalNumber);
			SetOperationFlag(operation);
			SetScopeFlag(scope);
		}

		public void SetJournalNumber(int journalNumber)
		{
			// The journal number is ORed in unmasked, so it must fit in bits 0 to 3 to keep clear
			// of the other fields. Example: xFlags 0x0121 with journal 4 becomes 0x0120, then
			// 0x0124.
			xFlags &= JournalNumbers.ResetMask;
			xFlags |= journalNumber;
		}
		public void SetOperationFlag(ECashBookItemOperationFlag flag)
		{
			// Clears bits 4 to 7, and all bits above 15, before ORing the flag, so the previous
			// operation value is replaced rather than combined.
			xFlags &= 0x0000FF0F;
			xFlags |= (int)flag;
		}
		public void SetScopeFlag(ECashBookItemScopeFlag flag)
		{
			// Same pattern for bits 8 to 11, keeping the journal and operation fields.
			xFlags &= 0x0000F0FF;
			xFlags |= (int)flag;
		}
		/// <summary>
		/// Each test requires every bit of the flag value to be set, not just one of them.
		/// </summary>
		public Boolean IsCashFundScope { get { return (xFlags & (int)ECashBookItemScopeFlag.CashFund) == (int)ECashBookItemScopeFlag.CashFund; } }
		public Boolean IsCashBookScope { get { return (xFlags & (int)ECashBookItemScopeFlag.CashBook) == (int)ECashBookItemScopeFlag.CashBook; } }
		public Boolean IsTransferScope { get { return (xFlags & (int)ECashBookItemScopeFlag.Transfer) == (int)ECashBookItemScopeFlag.Transfer; } }
		public Boolean IsOutOperation { get { return (xFlags & (int)ECashBookItemOperationFlag.Out) == (int)ECashBookItemOperationFlag.Out; } }
		public Boolean IsInOperation { get { return (xFlags & (int)ECashBookItemOperationFlag.In) == (int)ECashBookItemOperationFlag.In; } }
		public Boolean IsCashBookJournal { get { return (xFlags & JournalNumbers.CashBookJournal) == JournalNumbers.CashBookJournal; } }
		public Boolean IsCashFundJournal { get { return (xFlags & JournalNumbers.CashFundJournal) == JournalNumbers.CashFundJournal; } }

		[System.Runtime.Serialization.DataMember]
		public Guid CashBookItemId
		{
			get { return _CashBookItemId; }
			set
			{
				// Setters of this kind compare first, so assigning the current value raises no
				// PropertyChanged.
				if (_CashBookItemId != value)
				{
					_CashBookItemId = value;
					NotifyPropertyChanged("CashBookItemId");
				}
			}
		}
		[System.Runtime.Serialization.DataMember]
		public string CashDrawerCode
		{
			get { return _CashDrawerCode; }
			set
			{
				if (_CashDrawerCode != value)
				{
					_CashDrawerCode = value;
					NotifyPropertyChanged("CashDrawerCode");
				}
			}
		}
		[System.Runtime.Serialization.DataMember]
		public string Category
		{
			get { return _Category; }
			set
			{
				if (_Category != value)
				{
					_Category = value;
					NotifyPropertyChanged("Category");
				}
			}
		}
		[System.Runtime.Serialization.DataMember]
		public string Comment
		{
			get { return _Comment; }
			set
			{
				if (_Comment != value)
				{
					_Comment = value;
					NotifyPropertyChanged("Comment");
				}
			}
		}

		[System.Runtime.Serialization.DataMember]
		public string Type
		{
			get { return _Type; }
			set
			{
				if (_Type != value)
				{
					_Type = value;
					NotifyPropertyChanged("Type");
				}
			}
		}
		[System.Runtime.Serialization.DataMember]
		public System.DateTime xModifiedDate { get; set; }

		[System.Runtime.Serialization.DataMember]
		public decimal Value
		{
			get { return _Value; }
			set
			{
				if (_Value != value)
				{
					// DebitValue and ValueString are computed from Value, so their change notices
					// are raised here too.
					_Value = value;
					NotifyPropertyChanged("Value");
					NotifyPropertyChanged("DebitValue");
					NotifyPropertyChanged("ValueString");
				}
			}
		}

		public string ValueString 
		{
			get
			{
				// Uses the current culture's currency format. Only values above zero get an
				// explicit "+"; negatives keep the format's own negative pattern and zero gets no
				// sign.
				if (_Value > Decimal.Zero)
				{
					return "+" + _Value.ToString("c");
				}
				else
				{
					return _Value.ToString("c");
				}
			}
		}

		public string AlphanumericValueString
		{
			get
			{
				// Invariant "0.00" formatting guarantees a "." to replace, so 12.5 becomes "PLUS
				// 12 <symbol> ET 50CTS". Values at or below zero take "MOINS " and still keep the
				// number's own minus sign.
				return ((_Value > Decimal.Zero) ? "PLUS " : "MOINS ")
					+ _Value.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", " " + Brimera.ApplicationObjects.SystemConfig.CurrencySymbol + " ET ")
					+ "CTS";
			}
		}

		public decimal DebitValue
		{
			get
			{
				return -this.Value;
			}
			set
			{
				// Setting DebitValue to 30 stores Value -30 through the Value setter, so the
				// notifications still fire.
				this.Value = -value;
			}
		}

		[System.Runtime.Serialization.DataMember]
		public int xFlags
		{
			get { return _xFlags; }
			set
			{
				if (_xFlags != value)
				{
					_xFlags = value;
					NotifyPropertyChanged("xFlags");
				}
			}
		}

		[System.Runtime.Serialization.DataMember]
		public DateTime CreateDate
		{
			get { return _CreateDate; }
			set
			{
				if (_CreateDate != value)
				{
					_CreateDate = value;
					NotifyPropertyChanged("CreateDate");
				}
			}
		}

		[System.Runtime.Serialization.DataMember]
		public string CreateUserLogin
		{
			get; set;
		}
		[System.Runtime.Serialization.DataMember]
		public string CreatePosMachineName
		{
			get; set;
		}

		[System.Runtime.Serialization.DataMember]
		public Nullable<int> ExtraI1
		{
			get { return _ExtraI1; }
			set
			{
				if (_ExtraI1 != value)
				{
					_ExtraI1 = value;
					NotifyPropertyChanged("ExtraI1");
				}
			}
		}

		[System.Runtime.Serialization.DataMember]
		public Nullable<int> ExtraI2
		{
			get { return _ExtraI2; }
			set
			{
				if (_ExtraI2 != value)
				{
					_ExtraI2 = value;
					NotifyPropertyChanged("ExtraI2");
				}
			}
		}

		[System.Runtime.Serialization.DataMember]
		public string ExtraS1
		{
			get { return _ExtraS1; }
			set
			{
				if (_ExtraS1 != value)
				{
					_ExtraS1 = value;
					NotifyPropertyChanged("ExtraS1");
				}
			}
		}


		[System.Runtime.Serialization.DataMember]
		public string ExtraS2
		{
			get { return _ExtraS2; }
			set
			{
				if (_ExtraS2 != value)
				{
					_ExtraS2 = value;
					NotifyPropertyChanged("ExtraS2");
				}
			}
		}

		public string FullComment
		{
			get
			{
				var sb = new StringBuilder();
				sb.Append(Category);
				var comm = Comment;
				// Any comment containing "RAPPORT" anywhere, case-sensitive, is shown as "auto".
				// Example: Category "REMISE" with Comment "RAPPORT : 7" gives "REMISE (auto)", and
				// a null or blank comment gives the category alone.
				if (comm != null && comm.Contains("RAPPORT"))
				{
					comm = "auto";
				}
				if (!string.IsNullOrWhiteSpace(comm))
				{
					sb.Append(" (").Append(comm).Append(")");
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Stored as a string, not a bool; this class does not interpret its values.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string IsCanceled
		{
			get
			{
				return _IsCanceled;
			}
			set
			{
				if (value == _IsCanceled) return;
				_IsCanceled = value;
				NotifyPropertyChanged(nameof(IsCanceled));
			}
		}

		[System.Runtime.Serialization.DataMember]
		public string ReportNumber
		{
			get
			{
				return _ReportNumber;
			}
			set
			{
				if (value == _ReportNumber) return;
				_ReportNumber = value;
				NotifyPropertyChanged(nameof(ReportNumber));
			}
		}
		Guid _CashBookItemId;
		String _CashDrawerCode;
		String _Category;
		String _Comment;
		String _Type;
		Decimal _Value;
		int _xFlags;
		DateTime _CreateDate;
		Nullable<int> _ExtraI1;
		Nullable<int> _ExtraI2;
		String _ExtraS1;
		String _ExtraS2;
		private string _IsCanceled;
		private string _ReportNumber;
	}
}
