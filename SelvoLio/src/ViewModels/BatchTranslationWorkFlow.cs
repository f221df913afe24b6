/*
 * Runs a dialog-driven workflow that translates product names and/or catalog descriptions in
 * batches through an external AI. A generated prompt is copied to the clipboard, and the user
 * pastes back a JSON reply. Execute starts a chain in which each step calls the next from a dialog
 * callback: mode choice (skipped when the mode is given), overwrite choice, store load and
 * batching, then a loop of copy prompt, paste reply and apply. Mode, overwrite flag, batches,
 * current index and the loaded translation store are kept in fields shared by the steps.
 * SaveAndFinish writes the whole store back through the blob service and then updates or
 * invalidates the cached store.
 */
using Brimera.Objects.Services.BusinessServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public class BatchTranslationWorkFlow : BaseBusinessWorkFlow
{
	private BlobDataService BlobDataService => _BlobDataService;
	private readonly BlobDataService _BlobDataService;

	/// <summary>
	/// Each product becomes one translation item.
	/// </summary>
	private readonly List<Brimera.Objects.Product> _Products;
	/// <summary>
	/// Set by the second constructor or parsed from the choice in SelectModeStep.
	/// </summary>
	private Brimera.Objects.Services.BusinessServices.EBatchTranslationMode _Mode;
	private bool _OnlyEmpty;
	private readonly bool _SkipModeSelection;
	/// <summary>
	/// Built in SelectOnlyEmptyStep with a batch size of 50.
	/// </summary>
	private List<List<Brimera.Objects.Services.BatchTranslationItem>> _Batches = new();
	/// <summary>
	/// Null until LoadStore runs; ApplyResponseStep and SaveAndFinish cancel while it is null.
	/// </summary>
	private Brimera.Objects.ProductTraductionStore? _Store;
	/// <summary>
	/// Index of the batch whose prompt and reply are in progress; after the last apply it equals
	/// the batch count.
	/// </summary>
	private int _CurrentBatchIndex;

	public BatchTranslationWorkFlow(SelvoLio.Views.ViewModelService viewModelService, BlobDataService blobDataService, List<Brimera.Objects.Product> products) : base(viewModelService)
	{
		this._BlobDataService = blobDataService;
		this._Products = products;
		this._SkipModeSelection = false;
	}

	/// <summary>
	/// Supplying the mode here makes Execute skip the mode dialog.
	/// </summary>
	public BatchTranslationWorkFlow(SelvoLio.Views.ViewModelService viewModelService, BlobDataService blobDataService, List<Brimera.Objects.Product> products, Brimera.Objects.Services.BusinessServices.EBatchTranslationMode mode) : base(viewModelService)
	{
		this._BlobDataService = blobDataService;
		this._Products = products;
		this._Mode = mode;
		this._SkipModeSelection = true;
	}

	protected override void Execute(Action<bool?> callback)
	{
		if (_Products == null || !_Products.Any())
		{
			ViewModelService.ShowInfoDialog("Aucun produit", "Aucun produit disponible pour la traduction.", "OK", null);
			CancelStep(callback);
			return;
		}

		if (this._SkipModeSelection)
		{
			SelectOnlyEmptyStep(callback);
		}
		else
		{
			SelectModeStep(callback);
		}
	}

	private void SelectModeStep(Action<bool?> callback)
	{
		var modeChoices = new List<ChoiceItem> {
			new ChoiceItem { Name = "Noms + Descriptions", Value = nameof(Brimera.Objects.Services.BusinessServices.EBatchTranslationMode.NameAndDescription) },
			new ChoiceItem { Name = "Noms uniquement", Value = nameof(Brimera.Objects.Services.BusinessServices.EBatchTranslationMode.NameOnly) },
			new ChoiceItem { Name = "Descriptions uniquement", Value = nameof(Brimera.Objects.Services.BusinessServices.EBatchTranslationMode.DescriptionOnly) }
		};

		ViewModelService.ShowChoiceDialog("Traduction en masse",
			"Choisir ce qu'il faut traduire",
			string.Empty, modeChoices, 1, (modeResult, modeChoice) =>
		{
			// Cancelling or closing without a selection ends the workflow.
			if (!modeResult.GetValueOrDefault() || modeChoice == null)
			{
				CancelStep(callback);
				return;
			}

			if (string.IsNullOrWhiteSpace(modeChoice.Value))
			{
				CancelStep(callback);
				return;
			}

			// Each choice Value is the enum member name produced by nameof, so Enum.Parse maps it
			// back to the same member.
			_Mode = Enum.Parse<Brimera.Objects.Services.BusinessServices.EBatchTranslationMode>(modeChoice.Value);
			SelectOnlyEmptyStep(callback);
		});
	}

	private void SelectOnlyEmptyStep(Action<bool?> callback)
	{
		var onlyEmptyChoices = new List<ChoiceItem> {
			new ChoiceItem { Name = "Seulement ce qui est vide", Value = "true" },
			new ChoiceItem { Name = "Tout (écraser les traductions existantes)", Value = "false" }
		};

		ViewModelService.ShowChoiceDialog("Traduction en masse", "Écraser les traductions existantes ?", string.Empty, onlyEmptyChoices, 1, async (onlyEmptyResult, onlyEmptyChoice) =>
		{
			if (!onlyEmptyResult.GetValueOrDefault() || onlyEmptyChoice == null)
			{
				CancelStep(callback);
				return;
			}

			// Only the choice with Value "true" turns on only-empty mode.
			_OnlyEmpty = onlyEmptyChoice.Value == "true";

			// LoadStore blocks on .Result, so it runs on the thread pool rather than inside the
			// dialog callback.
			await Task.Run(() => LoadStore());

			// ExternalRef falls back to the product name and is the key used for lookups in the
			// store.
			var items = _Products.Select(p => new Brimera.Objects.Services.BatchTranslationItem
			{
				ExternalRef = p.ExternalRef ?? p.Name,
				NameFR = p.Name,
				DescriptionFR = p.CatalogDescription
			}).ToList();

			if (_OnlyEmpty)
			{
				// Keeps only items that still miss a translation for the mode. For example, in
				// NameOnly mode an item whose stored DE name is blank stays in the list.
				items = items.Where(item => !HasAllTranslations(item, _Mode)).ToList();
			}

			if (items.Count == 0)
			{
				await ViewModelService.ShowInfoDialog("Aucun produit à traduire",
					"Tous les produits ont déjà des traductions pour le mode sélectionné.",
					"OK");
				CancelStep(callback);
				return;
			}

			_Batches = Brimera.Objects.Services.BusinessServices.ProductTraductionService.CreateBatches(items, 50);
			_CurrentBatchIndex = 0;

			CopyPromptStep(callback);
		});
	}

	private void LoadStore()
	{
		// The loader fetches a blob by code synchronously; a failed call yields null.
		_Store = Brimera.Objects.Services.BusinessServices.ProductTraductionService.GetCachedStore(code =>
		{
			var result = BlobDataService.GetBlobDataApiAsync(code).Result;
			return result.IsSuccess ? result.Data : null;
		});
	}

	/// <summary>
	/// Returns true only when a store entry exists and every field the mode needs is filled in EN,
	/// ES and DE. Descriptions also need a French source, either on the item or in the store.
	/// </summary>
	private bool HasAllTranslations(Brimera.Objects.Services.BatchTranslationItem item, Brimera.Objects.Services.BusinessServices.EBatchTranslationMode mode)
	{
		if (_Store == null)
		{
			return false;
		}

		var traduction = _Store.Get(item.ExternalRef);
		if (traduction == null)
		{
			return false;
		}

		var langs = new[] { "EN", "ES", "DE" };
		var hasAllNames = langs.All(lang => !string.IsNullOrWhiteSpace(traduction.GetName(lang)));
		var hasAllDescs = langs.All(lang => !string.IsNullOrWhiteSpace(traduction.GetCatalogDescription(lang)));
		// Example: in DescriptionOnly mode, an item with a blank DescriptionFR and no stored FR
		// description returns false, even if EN, ES and DE are filled.
		var hasFRDesc = !string.IsNullOrWhiteSpace(item.DescriptionFR) || !string.IsNullOrWhiteSpace(traduction.GetCatalogDescription("FR"));

		return mode switch
		{
			Brimera.Objects.Services.BusinessServices.EBatchTranslationMode.NameOnly => hasAllNames,
			Brimera.Objects.Services.BusinessServices.EBatchTranslationMode.DescriptionOnly => hasFRDesc && hasAllDescs,
			Brimera.Objects.Services.BusinessServices.EBatchTranslationMode.NameAndDescription => hasAllNames && hasFRDesc && hasAllDescs,
			_ => false
		};
	}

	private async void CopyPromptStep(Action<bool?> callback)
	{
		if (_Batches.Count == 0)
		{
			CancelStep(callback);
			return;
		}

		// The prompt covers only the current batch.
		var prompt = Brimera.Objects.Services.BusinessServices.ProductTraductionService.GenerateBatchTranslationPrompt(_Batches[_CurrentBatchIndex], _Mode, _OnlyEmpty);

		try
		{
			await Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard.Default.SetTextAsync(prompt);
		}
		catch
		{
			await ViewModelService.ShowInfoDialog("ERREUR", "Impossible d'accéder au presse-papiers", "OK");
			CancelStep(callback);
			return;
		}

		// The label is 1-based: index 0 of 3 batches shows "Lot 1/3". totalProducts counts the
		// items in all batches, not only the current one.
		var batchLabel = $"Lot {_CurrentBatchIndex + 1}/{_Batches.Count}";
		var totalProducts = _Batches.Sum(b => b.Count);

		await ViewModelService.ShowConfirmDialog($"PROMPT COPIÉ — {batchLabel}",
			$"{totalProducts} produits • {_Batches.Count} lot(s) de {50} max\n\n" +
			"Collez le prompt dans ChatGPT ou Gemini.\n" +
			"Une fois la réponse obtenue, appuyez sur OK pour coller la réponse.",
			null, "Annuler", "Continuer ?", dialogResult =>
			{
				if (dialogResult.GetValueOrDefault())
				{
					PasteResponseStep(callback);
				}
				else
				{
					CancelStep(callback);
				}
			});
	}

	private async void PasteResponseStep(Action<bool?> callback)
	{
		await ViewModelService.ShowEditorInputDialog($"Coller la réponse — Lot {_CurrentBatchIndex + 1}/{_Batches.Count}",
			"Collez ici la réponse JSON de l'IA", string.Empty, ESystemKeyboardType.Text, (dialogResult, responseText) =>
			{
				// Cancelling or pasting blank text returns to CopyPromptStep. The index is
				// unchanged, so the same batch prompt is copied again.
				if (!dialogResult.GetValueOrDefault() || string.IsNullOrWhiteSpace(responseText))
				{
					CopyPromptStep(callback);
					return;
				}

				ApplyResponseStep(callback, responseText);
			});
	}

	private async void ApplyResponseStep(Action<bool?> callback, string responseText)
	{
		if (_Store == null || _Batches.Count == 0)
		{
			CancelStep(callback);
			return;
		}

		var currentBatch = _Batches[_CurrentBatchIndex];
		var results = Brimera.Objects.Services.BusinessServices.ProductTraductionService.ParseBatchTranslationResponse(responseText, _Mode);

		// When nothing parses, retrying reopens the paste dialog for the same batch. The index has
		// not moved.
		if (results.Count == 0)
		{
			await ViewModelService.ShowConfirmDialog($"FORMAT NON RECONNU", "La réponse de l'IA n'a pas pu être parsée.\nVérifiez que c'est bien du JSON valide.\n\nVoulez-vous réessayer ?",
				null, "Annuler", "Réessayer", retryResult =>
				{
					if (retryResult.GetValueOrDefault())
					{
						PasteResponseStep(callback);
					}
					else
					{
						CancelStep(callback);
					}
				});
			return;
		}

		// Results are applied to the in-memory store. The returned count covers this batch only.
		var applied = Brimera.Objects.Services.BusinessServices.ProductTraductionService.ApplyBatchTranslationResults(currentBatch, results, _Store, _Mode);
		// Incrementing before the dialog makes its title show the batch just finished. After the
		// first of 3 batches the index is 1, so the title is "LOT 1/3".
		_CurrentBatchIndex++;

		if (_CurrentBatchIndex < _Batches.Count)
		{
			await ViewModelService.ShowConfirmDialog($"LOT {_CurrentBatchIndex}/{_Batches.Count} APPLIQUÉ",
				$"{applied} produit(s) traduit(s).\n\nLot suivant prêt. Appuyez sur OK pour copier le prompt.",
				 null, "Terminer maintenant", "OK — Lot suivant", nextResult =>
				{
					if (nextResult.GetValueOrDefault())
					{
						CopyPromptStep(callback);
					}
					else
					{
						// Stopping early still saves every batch applied so far.
						SaveAndFinish(callback, applied);
					}
				});
		}
		else
		{
			SaveAndFinish(callback, applied);
		}
	}

	private async void SaveAndFinish(Action<bool?> callback, int lastBatchApplied)
	{
		if (_Store == null || _Batches.Count == 0)
		{
			CancelStep(callback);
			return;
		}

		// The whole store is serialized, including entries this run did not touch.
		var blobData = Brimera.Objects.Services.BusinessServices.ProductTraductionService.ToBlobData(_Store);
		await CallApiAsync(() => BlobDataService.SaveBlobDataApiAsync(blobData), "SaveAndFinish",
async (Brimera.Objects.BlobData data) =>
			{
				Brimera.Objects.Services.BusinessServices.ProductTraductionService.UpdateCache(_Store);

				// _CurrentBatchIndex equals the number of applied batches. Stopping after 2 of 3
				// batches reports 2.
				var totalApplied = Math.Min(_CurrentBatchIndex, _Batches.Count);

				await ViewModelService.ShowInfoDialog("TRADUCTION TERMINÉE",
					$"{totalApplied} lot(s) traité(s) avec succès.\n" +
					"Les traductions ont été sauvegardées.", "OK");
				FinalStep(callback);
			}, (errorMessage, error) =>
			{
				// On failure the cache is invalidated rather than updated with the unsaved
				// in-memory store.
				Brimera.Objects.Services.BusinessServices.ProductTraductionService.InvalidateCache();

				ViewModelService.ShowInfoDialog("ERREUR SAUVEGARDE", errorMessage, "OK");
				CancelStep(callback);
			}, true, "Sauvegarde des traductions...");
	}
}
