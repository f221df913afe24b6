/*
 * Runs a change of sales type as a chain of steps that reports through one callback: true when the
 * workflow completes and false when it is cancelled. Execute first runs the role check. That check
 * only applies when a user is connected and role security is enabled, and it tests both
 * sales-management access and the change-sales-type right. When the check passes and transform is
 * set, the workflow completes at once. Otherwise a choice overlay lists sales type names. A
 * confirmed choice is resolved to a SalesType, kept in SelectedSalesType and, when applying
 * locally, written onto the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using SelvoLio.Views;
using Brimera.ApplicationObjects;

namespace SelvoLio.ViewModels
{

	public class ChangeSalesTypeWorkflow : BaseBusinessWorkFlow
	{
		/// <summary>
		/// When false, the chosen type is only exposed through SelectedSalesType, and the order's
		/// code and name are left untouched.
		/// </summary>
		private readonly bool _ApplyLocally;
		/// <summary>
		/// When true, the selection overlay is skipped: the workflow completes right after the role
		/// check and SelectedSalesType stays null.
		/// </summary>
		private readonly bool _Transform;
		private OpSalesOrder _OpSalesOrder;

		#region public Constructors

		/// <summary>
		/// Constructeur du <see cref="ChangeSalesTypeWorkflow"/>.
		/// </summary>
		public ChangeSalesTypeWorkflow(BaseBusinessPageViewModel pageViewModel, User connectedUser, OpSalesOrder opSalesOrder, ColorPalette colorPalette,
			bool applyLocally = true, bool transform = false) : base(pageViewModel.ViewModelService)
		{
			_Transform = transform;
			PageViewModel = pageViewModel;
			ConnectedUser = connectedUser;
			ColorPalette = colorPalette;
			_OpSalesOrder = opSalesOrder;
			_ApplyLocally = applyLocally;
		}
		#endregion public Constructors

		#region public Properties

		/// <summary>
		/// Set only after the user confirms a choice in the overlay; it stays null on cancel or
		/// when transforming.
		/// </summary>
		public SalesType SelectedSalesType { get; private set; }

		public BaseBusinessPageViewModel PageViewModel { get; private set; }

		public User ConnectedUser { get; private set; }

		public ColorPalette ColorPalette { get; private set; }

		public OpSalesOrder OpSalesOrder
		{
			get { return _OpSalesOrder; }
			set
			{
				if (_OpSalesOrder == value)
				{
					return;
				}

				_OpSalesOrder = value;
			}
		}

		public SalesOrder SalesOrder => OpSalesOrder?.SalesOrder;

		#endregion public Properties

		#region protected Methods
		protected override void Execute(Action<bool?> callback)
		{
			CheckSecurityByRoleStep(callback);
		}

		/// <summary>
		/// Resolves a type in this order: the order's own SalesTypeCode, then the service default
		/// looked up by its name, then DIR_Id. For example, if the order code is unknown and the
		/// default type has an empty name, the result is the DIR_Id lookup. The final ?? covers a
		/// default whose name no longer resolves.
		/// </summary>
		private SalesType GetDefaultSalesType()
		{
			SalesType ret = null;

			if (SalesOrder != null)
			{
				// D'abord : on récupère le type de vente sur la commande
				ret = ViewModelService.SalesTypeService.GetSalesTypeByCode(SalesOrder.SalesTypeCode);
			}
			if (ret == null)
			{
				// Ensuite on choisi le type de vente par défaut
				SalesType defaultSalesType = ViewModelService.SalesTypeService.GetDefaultSalesType();
				if (defaultSalesType == null || string.IsNullOrEmpty(defaultSalesType.Name))
				{
					ret = ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.DIR_Id);
				}
				else
				{
					ret = ViewModelService.SalesTypeService.GetSalesType(defaultSalesType.Name);
				}
			}

			// Enfin, si on n'a rien trouvé, on prend le type de vente DIR_Id
			// Note : le type de vente par défaut peut être supprimé
			return ret ?? ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.DIR_Id);
		}

		/// <summary>
		/// Vérifier si la connexion a le droit à la modification du type de vente
		/// </summary>
		public void CheckSecurityByRoleStep(Action<bool?> callback)
		{
			// Without a connected user, or with role security off, the check is skipped and the
			// workflow moves straight on.
			if (ConnectedUser != null && ViewModelService.ConfigDataStore.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity)
			{
				// The right is checked against the order's current or default type, not against
				// the type the user will pick later.
				SalesType salesType = GetDefaultSalesType();
				// Vérifier l'accès au mode de gestion + droit à la  modification du type de vente
				if (SecurityCheckWorkflow.HasSalesManagement(ViewModelService, ConnectedUser) &&
					RoleRights.HasSalesTypeRole1(ConnectedUser, salesType, ESalesTypeRoleFlag1.ChangeSalesTypeRight))
				{
					NextStep(callback);
				}
				else
				{
					// On denial, the access-denied overlay is awaited and then the workflow
					// cancels, so the callback receives false.
					FireAndForget.Forget(DenyAccessAsync(callback), callback, "CheckSecurityByRoleStep");
				}
			}
			else
			{
				NextStep(callback);
			}
		}

		private void NextStep(Action<bool?> callback)
		{
			if (_Transform)
			{
				FinalStep(callback);
			}
			else
			{
				SelectSalesTypeStep(callback);
			}
		}

		private async Task DenyAccessAsync(Action<bool?> callback)
		{
			await SecurityCheckWorkflow.ShowAccessDeniedAsync(ViewModelService);
			CancelStep(callback);
		}


		/// <summary>
		/// Second étape : sélectionner le type de vente
		/// </summary>
		private void SelectSalesTypeStep(Action<bool?> callback)
		{
			// On précise le type de vente des souhaits
			SalesType defaultSalesType = GetDefaultSalesType();
			string defaultSalesTypeName = ViewModelService.SystemConfigurationStateService.GetDefaultSalesTypeManager().DefaultSalesTypeName ?? string.Empty;
			// The configured names are comma-separated, and empty entries are dropped: "A,,B"
			// gives A and B. A null setting becomes an empty string and yields no entries.
			string[] typesTypeName = defaultSalesTypeName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

			if (typesTypeName == null || typesTypeName.Length == 0)
			{
				// With no configured names, the only choice offered is the default type's name.
				typesTypeName = new string[] { defaultSalesType.Name };
			}

			// Name, Value and Tag all carry the type name; Value is what the confirmation handler
			// looks up.
			List<ChoiceItem> choiceItems = typesTypeName.Select(typeName => new ChoiceItem { Name = typeName, Value = typeName, Tag = typeName }).ToList();

			// The default type's name is passed as the preselected choice. The returned task is
			// discarded and the outcome arrives through the lambda.
			_ = ViewModelService.ShowChoiceOverlayAsync("CHOISIR LE TYPE DE VENTE", string.Empty, defaultSalesType.Name, choiceItems, 1, (dialogResult, selectedChoice) =>
			{
				if (dialogResult == true && selectedChoice != null)
				{
					// Corrige SalesOrder.SalesTypeCode et SalesOrder.SalesTypeName
					SalesType salesType = ViewModelService.SalesTypeService.GetSalesType(selectedChoice.Value) ?? ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.DIR_Id);
					SelectedSalesType = salesType;
					if (_ApplyLocally)
					{
						SalesOrder.SalesTypeCode = salesType.Code;
						SalesOrder.SalesTypeName = salesType.Name;
					}

					FinalStep(callback);
				}
				else
				{
					CancelStep(callback);
				}
			});
		}
		#endregion protected Methods

		/// <summary>
		/// Completion always reports true, whichever path led here.
		/// </summary>
		protected override void FinalStep(Action<bool?> callback)
		{
			callback.Invoke(true);
		}

		/// <summary>
		/// A non-empty message is shown and awaited first, so the callback's false arrives only
		/// after the info box is closed.
		/// </summary>
		protected override async Task CancelStepAsync(Action<bool?> callback, string additionnalMessage)
		{
			if (!string.IsNullOrEmpty(additionnalMessage))
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "INFORMATION", additionnalMessage, colorPalette: ColorPalette);
				callback.Invoke(false);
			}
			else
			{
				callback.Invoke(false);
			}
		}
	}
}
