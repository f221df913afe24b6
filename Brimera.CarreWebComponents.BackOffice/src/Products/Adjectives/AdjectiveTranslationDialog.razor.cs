/*
 * A dialog that edits the FR, EN, ES and DE names of a list of adjectives and of their shared
 * category, loaded from a blob called "AdjectiveTranslations" into a NameTranslationStore.
 * OnInitializedAsync builds one editable language-to-name dictionary per adjective and one for the
 * category, then serializes them as a snapshot to detect changes later. The optional AI action
 * fills EN, ES and DE from the French text in batches. Quit writes the dictionaries back into the
 * store, re-saves through the adjective API each adjective whose French name changed, then saves
 * the whole blob. The MudBlazor markup is built by hand, and its text fields write straight into
 * those dictionaries.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Adjectives;

[Authorize]
public class AdjectiveTranslationDialog : ComponentBase
{
  /// <summary>
  /// Cascaded by the dialog host. The dialog closes with Ok(true) after a save, with Ok(false) when
  /// there was nothing to save, and with Cancel from the cancel action.
  /// </summary>
  [CascadingParameter]
  private IMudDialogInstance MudDialog { get; set; } = null!;

  /// <summary>
  /// The adjectives of one category to translate.
  /// </summary>
  [Parameter]
  [EditorRequired]
  public List<Adjective> Adjectives { get; set; } = new();

  [Inject]
  private ISnackbar Snackbar { get; set; } = null!;
  [Inject]
  private BackOfficeChanges Changes { get; set; } = null!;
  [Inject]
  private AIService AIService { get; set; } = null!;
  [Inject]
  private ProductAdjectiveApiService AdjectiveApiService { get; set; } = null!;
  [Inject]
  private BlobDataApiService BlobDataApiService { get; set; } = null!;
  [Inject]
  private BackOfficeFeatures Features { get; set; } = null!;
  [Inject]
  private IStringLocalizer<ProductsText> L { get; set; } = null!;
  [Inject]
  private EstablishmentCurrency Currency { get; set; } = null!;

  /// <summary>
  /// The order sets the dictionary keys and the order of the text-field columns, and must match the
  /// FR/EN/ES/DE header written in BuildTable. FR is the source language for the AI action and the
  /// name saved back on the adjective.
  /// </summary>
  private static readonly string[] S_Languages = ["FR", "EN", "ES", "DE"];

  /// <summary>
  /// Key of the category label inside the first AI batch, beside adjective ids. It is read back
  /// from the same batch's result.
  /// </summary>
  private const string CategoryKey = "CAT";

  private const string AiIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9l1.25-2.75L23 5l-2.75-1.25L19 1l-1.25 2.75L15 5l2.75 1.25L19 9zm-7.5.5L9 4 6.5 9.5 1 12l5.5 2.5L9 20l2.5-5.5L17 12l-5.5-2.5zM19 15l-1.25 2.75L15 19l2.75 1.25L19 23l1.25-2.75L23 19l-2.75-1.25L19 15z\"/>";

  /// <summary>
  /// The Names dictionary is edited in place by the text fields. The Adjective itself only changes
  /// in Quit.
  /// </summary>
  private sealed record Row(Adjective Adjective, Dictionary<string, string> Names);

  /// <summary>
  /// Built from the loaded blob and passed whole to ToBlobData on save, so it keeps whatever the
  /// blob held besides these adjectives.
  /// </summary>
  private NameTranslationStore _Store = new();
  private List<Row> _Rows = new();
  private Dictionary<string, string> _Category = new();

  /// <summary>
  /// Snapshot of the initial state, used to only save when something changed.
  /// </summary>
  private string _Snapshot = string.Empty;

  private bool _Loading = true;
  /// <summary>
  /// Set when the blob failed to load. Quit then closes without saving, so translations built from
  /// nothing never replace the stored ones.
  /// </summary>
  private bool _ReadOnly;
  private bool _Saving;
  private bool _Translating;
  private string? _AiStatus;

  /// <summary>
  /// Qualifier displayed next to the translate button, to know where the proposed translations come from.
  /// </summary>
  private string? _AiQualifier;

  /// <summary>
  /// Category of the adjectives, taken from the first one.
  /// </summary>
  private string? CategoryName
  {
    get
    {
      return Adjectives.FirstOrDefault()?.Category;
    }
  }

  protected override async Task OnInitializedAsync()
  {
    ApiResult<BlobData> blobData = await BlobDataApiService.GetBlobDataApiAsync("AdjectiveTranslations");
    _ReadOnly = !blobData.IsSuccess;
    if (_ReadOnly)
    {
      Snackbar.Add($"{L["TranslationsLoadError"]} : {ApiMessages.ForDisplay(blobData.ErrorMessage)}", Severity.Error);
    }
    // Receives null when the load failed.
    _Store = AdjectiveTranslationService.FromBlobData(blobData.IsSuccess ? blobData.Data : null);
    // The stored translation of each language is used; without one, French falls back to the adjective's own name.
    _Rows = Adjectives.Select(adjective =>
    {
      // Keyed by the AdjectiveId as a string. Quit and the AI batches use the same key.
      NameTranslation trad = _Store.GetOrCreate(adjective.AdjectiveId.ToString());
      // Example: an adjective named "Rouge" with no stored entry gives FR "Rouge" and empty EN, ES
      // and DE.
      return new Row(adjective, S_Languages.ToDictionary(lang => lang, lang => trad.GetName(lang) ?? (lang == "FR" ? adjective.Name ?? string.Empty : string.Empty)));
    }).ToList();
    // Translations of the category name, stored in the blob as well.
    Dictionary<string, string> categoryTrad = CategoryName is null ? new() : _Store.GetOrCreateCategory(CategoryName);
    // A stored null value becomes "". With no category, even FR is "".
    _Category = S_Languages.ToDictionary(lang => lang, lang => categoryTrad.TryGetValue(lang, out string? category) ? category ?? string.Empty : (lang == "FR" ? CategoryName ?? string.Empty : string.Empty));
    // Taken after the French fallbacks are filled in, so those defaults alone do not count as a
    // change.
    _Snapshot = Snapshot();
    _Loading = false;
    // _Loading is already false here, so the table can render while the qualifier is still being
    // fetched.
    if (Features.AiEnabled)
    {
      _AiQualifier = await AIService.GetAiSourceQualifierAsync();
    }
  }

  private string Snapshot()
  {
    // Compares the category and every row's names in row order. An edit that is typed back to its
    // original value gives the same string, so nothing is saved.
    return ObjectHelper.SerializeObject(new
    {
      _Category,
      Rows = _Rows.Select(r => r.Names),
    });
  }

  private const int AiBatchSize = 20;

  private async Task TranslateWithAi()
  {
    // Only rows with a non-blank French name are sent. Rows with a blank French name keep their
    // other languages untouched.
    List<Row> sources = _Rows.Where(r => !string.IsNullOrWhiteSpace(r.Names["FR"])).ToList();
    bool hasCategory = !string.IsNullOrWhiteSpace(_Category["FR"]);
    if (sources.Count == 0 && !hasCategory)
    {
      _AiStatus = L["NothingToTranslate"];
      return;
    }
    _Translating = true;
    int filled = 0;
    try
    {
      // Splits into batches of AiBatchSize. Example: 45 sources give batches of 20, 20 and 5. With
      // no sources but a category, DefaultIfEmpty keeps one empty batch, so the category is still
      // sent.
      List<Row[]> batches = sources.Chunk(AiBatchSize).DefaultIfEmpty(Array.Empty<Row>()).ToList();
      for (int index = 0; index < batches.Count; index++)
      {
        // ToDictionary throws on a repeated AdjectiveId, and the catch below shows that as the
        // status.
        Dictionary<string, string> labels = batches[index].ToDictionary(r => r.Adjective.AdjectiveId.ToString(), r => r.Names["FR"]);
        if (index == 0 && hasCategory)
        {
          labels[CategoryKey] = _Category["FR"];
        }
        if (labels.Count == 0)
        {
          continue;
        }
        // Batches are awaited one after another. If one throws, later batches are not sent, but
        // values already applied stay in the fields.
        Dictionary<string, AITranslationResult> translations = await AIService.TranslateBatchAsync(labels);
        if (index == 0 && translations.TryGetValue(CategoryKey, out AITranslationResult? categoryTranslation))
        {
          // filled counts language values written, not labels. Example: three rows each receiving
          // EN, ES and DE give 9.
          filled += Apply(_Category, categoryTranslation);
        }
        foreach (Row row in batches[index])
        {
          if (translations.TryGetValue(row.Adjective.AdjectiveId.ToString(), out AITranslationResult? translation))
          {
            filled += Apply(row.Names, translation);
          }
        }
      }
      // The count is passed as the format argument of the localized message.
      _AiStatus = L["TranslationsApplied", filled];
    }
    catch (Exception exception)
    {
      _AiStatus = $"{L["Error"]} : {exception.Message}";
    }
    finally
    {
      // Re-enables the button whether the batches succeeded or threw.
      _Translating = false;
    }
  }

  /// <summary>
  /// Writes only non-empty EN, ES and DE values, overwriting what the user typed. An empty result
  /// keeps the current text, and FR is never touched.
  /// </summary>
  private static int Apply(Dictionary<string, string> names, AITranslationResult translation)
  {
    int filled = 0;
    foreach ((string language, string? value) in new[] { ("EN", translation.EN), ("ES", translation.ES), ("DE", translation.DE) })
    {
      if (!string.IsNullOrEmpty(value))
      {
        names[language] = value;
        filled++;
      }
    }
    return filled;
  }

  private async Task Quit()
  {
    // Nothing is saved when loading failed or the snapshot is unchanged.
    if (_ReadOnly || Snapshot() == _Snapshot)
    {
      MudDialog.Close(DialogResult.Ok(false));
      return;
    }
    _Saving = true;
    try
    {
      foreach (Row row in _Rows)
      {
        NameTranslation trad = _Store.GetOrCreate(row.Adjective.AdjectiveId.ToString());
        foreach (string language in S_Languages)
        {
          // All four languages go into the store, including the French name, which may be reverted
          // below.
          trad.SetName(language, row.Names[language]);
        }
        // The French adjective lives in the Adjectives table and must be re-saved through the API.
        if (!string.IsNullOrWhiteSpace(row.Names["FR"]) && row.Adjective.Name != row.Names["FR"])
        {
          // Assigned before the API call and restored if the save fails, so a retry saves it again.
          string? previousName = row.Adjective.Name;
          row.Adjective.Name = row.Names["FR"];
          ApiResult<Adjective> result = await AdjectiveApiService.SaveProductAdjectiveApiAsync(row.Adjective);
          if (!result.IsSuccess)
          {
            // Still shows the attempted new name, because the previous one is restored just after.
            Snackbar.Add($"{row.Adjective.Name} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
            row.Adjective.Name = previousName;
            // Keeps the stored French name equal to the adjective's saved name. The other
            // languages of this row are still saved with the blob.
            trad.SetName("FR", previousName ?? string.Empty);
            continue;
          }
          // Marks product data as changed only after a successful adjective save.
          Changes.Mark(ETransferConfigDataFlag.Products);
        }
      }
      // Without a category name, the category fields are not stored.
      if (CategoryName is not null)
      {
        Dictionary<string, string> categoryTrad = _Store.GetOrCreateCategory(CategoryName);
        foreach (string language in S_Languages)
        {
          categoryTrad[language] = _Category[language];
        }
      }
      // The blob is saved even when some adjective saves failed above.
      ApiResult<BlobData> saveResult = await BlobDataApiService.SaveBlobDataApiAsync(AdjectiveTranslationService.ToBlobData(_Store));
      if (!saveResult.IsSuccess)
      {
        Snackbar.Add($"{L["TranslationsSaveError"]} : {ApiMessages.ForDisplay(saveResult.ErrorMessage)}", Severity.Error);
        // The dialog stays open and the finally clears _Saving. The store already holds the edits,
        // so pressing save again retries.
        return;
      }
      MudDialog.Close(DialogResult.Ok(true));
    }
    finally
    {
      _Saving = false;
    }
  }

  /// <summary>
  /// The render tree is written by hand. Each sequence number is a fixed constant tied to its
  /// position in the source, as Blazor diffing expects.
  /// </summary>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.OpenComponent<MudBlazor.MudDialog>(0);
    builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
    {
      title.OpenComponent<MudText>(2);
      title.AddComponentParameter(3, "Typo", Typo.h6);
      title.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, L["Translations"].Value)));
      title.CloseComponent();
    }));
    builder.AddAttribute(6, "DialogContent", (RenderFragment)BuildDialogContent);
    builder.AddAttribute(7, "DialogActions", (RenderFragment)(actions =>
    {
      actions.OpenComponent<EditDialogActions>(8);
      // Saving is blocked until the rows exist.
      actions.AddComponentParameter(9, "CanSave", !_Loading);
      actions.AddComponentParameter(10, "Busy", _Saving);
      // Saving runs Quit, which decides between closing and saving.
      actions.AddComponentParameter(11, "OnSave", EventCallback.Factory.Create(this, Quit));
      actions.AddComponentParameter(12, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
      actions.AddComponentParameter(13, "SaveLabel", L["Valid"].Value);
      actions.AddComponentParameter(14, "CancelLabel", L["Cancel"].Value);
      actions.CloseComponent();
    }));
    builder.CloseComponent();
  }

  private void BuildDialogContent(RenderTreeBuilder builder)
  {
    if (_Loading)
    {
      builder.OpenComponent<MudProgressLinear>(0);
      builder.AddComponentParameter(1, "Color", Color.Primary);
      builder.AddComponentParameter(2, "Indeterminate", true);
      builder.CloseComponent();
      return;
    }
    if (Features.AiEnabled)
    {
      builder.OpenComponent<MudStack>(3);
      builder.AddComponentParameter(4, "Row", true);
      builder.AddComponentParameter(5, "AlignItems", (AlignItems?)AlignItems.Center);
      builder.AddComponentParameter(6, "Class", "mb-2");
      builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildAiBar);
      builder.CloseComponent();
    }
    builder.OpenComponent<MudSimpleTable>(8);
    builder.AddComponentParameter(9, "Dense", true);
    builder.AddComponentParameter(10, "Bordered", false);
    builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildTable);
    builder.CloseComponent();
  }

  private void BuildAiBar(RenderTreeBuilder builder)
  {
    builder.OpenComponent<MudButton>(0);
    builder.AddComponentParameter(1, "Variant", Variant.Outlined);
    builder.AddComponentParameter(2, "StartIcon", AiIcon);
    builder.AddComponentParameter(3, "Disabled", _Translating);
    builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TranslateWithAi));
    builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
    {
      content.AddContent(6, L["TranslateWithAi"].Value);
      content.AddContent(7, " ");
      content.AddContent(8, _AiQualifier);
    }));
    builder.CloseComponent();
    if (_Translating)
    {
      builder.OpenComponent<MudProgressCircular>(9);
      builder.AddComponentParameter(10, "Size", Size.Small);
      builder.AddComponentParameter(11, "Indeterminate", true);
      builder.CloseComponent();
    }
    builder.OpenComponent<MudText>(12);
    builder.AddComponentParameter(13, "Typo", Typo.caption);
    builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, _AiStatus)));
    builder.CloseComponent();
  }

  private void BuildTable(RenderTreeBuilder builder)
  {
    builder.AddMarkupContent(0, "<thead><tr><th></th><th>FR</th><th>EN</th><th>ES</th><th>DE</th></tr></thead>");
    builder.OpenElement(1, "tbody");
    builder.OpenElement(2, "tr");
    builder.OpenElement(3, "td");
    builder.OpenComponent<MudText>(4);
    builder.AddComponentParameter(5, "Typo", Typo.caption);
    builder.AddComponentParameter(6, "Class", "font-weight-bold");
    builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(8, L["Category"].Value)));
    builder.CloseComponent();
    builder.CloseElement();
    foreach (string language in S_Languages)
    {
      // The four fields reuse sequences 10 to 14, as a loop body does. Diffing matches them by
      // order.
      BuildTextField(builder, 10, _Category, language);
    }
    builder.CloseElement();
    foreach (Row row in _Rows)
    {
      builder.OpenElement(20, "tr");
      // An empty first cell aligns the row's fields under the language headers, past the category
      // label column.
      builder.AddMarkupContent(21, "<td></td>");
      foreach (string language in S_Languages)
      {
        BuildTextField(builder, 22, row.Names, language);
      }
      builder.CloseElement();
    }
    builder.CloseElement();
  }

  private void BuildTextField(RenderTreeBuilder builder, int sequence, Dictionary<string, string> names, string language)
  {
    builder.OpenElement(sequence, "td");
    builder.OpenComponent<MudTextField<string>>(sequence + 1);
    builder.AddComponentParameter(sequence + 2, "Value", names[language]);
    // The lambda captures the dictionary and the language. Typing therefore updates _Category or
    // the row's Names directly, which the AI action, the snapshot and Quit all read.
    builder.AddComponentParameter(sequence + 3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { names[language] = value; }));
    builder.AddComponentParameter(sequence + 4, "Margin", Margin.Dense);
    builder.CloseComponent();
    builder.CloseElement();
  }
}
