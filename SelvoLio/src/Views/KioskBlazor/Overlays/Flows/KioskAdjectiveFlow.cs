/*
 * Builds and drives a step-by-step picker in which each step is one adjective category of a
 * product and the user picks one adjective per step. Create reads the product's category fields
 * and loads the adjectives of each category. It also preselects the names already stored in the
 * add info. The UI then calls SelectItemAsync, SelectStep, Next, BackAsync or EditStep, which move
 * CurrentIndex through GoTo or Advance. With a summary screen, finishing the last step, or an edit
 * started from the summary, lands on the summary instead of validating. Valid writes the chosen
 * names back into the same add info object and completes with it, while cancelling completes with
 * null.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.State;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows;

/// <summary>Étape du cadre d'édition : une catégorie d'adjectifs du produit</summary>
public sealed class KioskAdjectiveStep
{
    public required int Index { get; init; }
    public required string CategoryName { get; init; }
    public required string DisplayName { get; init; }
    public required List<KioskAdjectiveItem> Items { get; init; }

    /// <summary>
    /// A step counts as completed as soon as one of its items is selected; Create and
    /// SelectItemAsync leave at most one selected item per step.
    /// </summary>
    public bool IsCompleted => Selected is not null;
    public KioskAdjectiveItem? Selected => Items.FirstOrDefault(item => item.IsSelected);
}

public sealed class KioskAdjectiveItem
{
    public required Adjective Adjective { get; init; }
    public required string DisplayName { get; init; }
    public bool IsSelected { get; set; }
}

/// <summary>
/// Cadre d'édition des adjectifs d'un produit.
/// Sans écran récap ou avec écran récap selon la configuration.
/// </summary>
public sealed class KioskAdjectiveFlow : KioskStepFlowBase<AddSalesOrderDetailInfo>
{
    private readonly AddSalesOrderDetailInfo _AddInfo;
    private readonly bool _HasSummary;
    /// <summary>
    /// Set by EditStep so that the next Advance returns to the summary instead of moving to the
    /// following step; it also makes cancelling ask for confirmation.
    /// </summary>
    private bool _ReturnToSummary;
    /// <summary>
    /// Bumped on every navigation and selection; a pending auto-advance compares it with the value
    /// it captured and does nothing if anything happened since.
    /// </summary>
    private int _NavigationVersion;

    private KioskAdjectiveFlow(KioskBlazorSession session, AddSalesOrderDetailInfo addInfo,
        Product product, List<KioskAdjectiveStep> steps, bool hasSummary)
        : base(session, product)
    {
        _AddInfo = addInfo;
        Steps = steps;
        _HasSummary = hasSummary;
    }

    public IReadOnlyList<KioskAdjectiveStep> Steps { get; }
    public override int StepCount => Steps.Count;
    public bool IsOnSummary { get; private set; }
    /// <summary>
    /// The confirm button shows on the summary, or on the last step when there is no summary.
    /// </summary>
    public bool IsConfirmShown => IsOnSummary || (!_HasSummary && IsLastStep);

    public KioskAdjectiveStep? CurrentStep => Steps.ElementAtOrDefault(CurrentIndex);

    /// <summary>
    /// Auto-advance stays on when no adjective configuration is present.
    /// </summary>
    protected override bool IsAutoAdvanceEnabled => Config?.ProductAdjective?.IsAutoAdvanceEnabled ?? true;

    /// <param name="session">Session propriétaire</param>
    /// <param name="addInfo">Mutation d'adjectifs à valider (préremplie à l'édition)</param>
    /// <param name="product">Produit avec ses catégories d'adjectifs</param>
    /// <param name="withSummary">Écran récap actif dans cette configuration ?</param>
    public static KioskAdjectiveFlow Create(KioskBlazorSession session, AddSalesOrderDetailInfo addInfo,
        Product product, bool withSummary = false)
    {
        List<string> categories = GetCategories(product);
        // Adjective3 can hold several names separated by newlines (see Valid), so each field is
        // split into lines; e.g. "A", null, "B\nC" gives ["A", "B", "C"], with blank lines
        // dropped.
        List<string> existing = new[] { addInfo.Adjective1, addInfo.Adjective2, addInfo.Adjective3 }
            .SelectMany(value => (value ?? string.Empty).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            .ToList();

        // Items of each step are ordered by adjective Index, then by Name, and carry their
        // translated display name.
        List<KioskAdjectiveStep> steps = categories.Select((category, index) => new KioskAdjectiveStep
        {
            Index = index,
            CategoryName = category,
            DisplayName = AdjectiveTranslationService.GetTranslatedCategory(category, category),
            Items = session.ViewModelService.ProductAdjectiveService.GetProductAdjectives(category)
                .OrderBy(adjective => adjective.Index)
                .ThenBy(adjective => adjective.Name)
                .Select(adjective => new KioskAdjectiveItem
                {
                    Adjective = adjective,
                    DisplayName = AdjectiveTranslationService.GetTranslatedNameByOriginalName(adjective.Name)
                })
                .ToList()
        }).ToList();

        // Retrouve les adjectifs existants dans les catégories : d'abord à la même position, sinon à
        // n'importe quelle position ; un adjectif dont la catégorie n'existe plus est ignoré.
        foreach (KioskAdjectiveStep step in steps)
        {
            // Example: existing is ["A", "B"] and step 0 offers B but not A; the same-position
            // test fails at index 0, FindIndex finds "B" at 1, so B is selected and consumed.
            int position = step.Index < existing.Count && existing[step.Index] is { } name && step.Items.Any(item => item.Adjective.Name == name)
                ? step.Index : existing.FindIndex(name => name is not null && step.Items.Any(item => item.Adjective.Name == name));
            if (position >= 0)
            {
                step.Items.First(item => item.Adjective.Name == existing[position]).IsSelected = true;
                // Clearing the consumed entry stops a later step from matching the same stored
                // name again, because the null check in FindIndex skips it.
                existing[position] = null!;
            }
        }

        // The summary is only used when requested and there are at least two steps; with a single
        // step it is never shown.
        return new KioskAdjectiveFlow(session, addInfo, product, steps, withSummary && steps.Count > 1);
    }

    /// <summary>Le produit a-t-il des catégories d'adjectifs à éditer ?</summary>
    public static bool HasCategories(Product product) => GetCategories(product).Count > 0;

    /// <summary>
    /// Takes each of the three category fields only when its Required flag is set and the field is
    /// not blank, keeping field order; each field may list several categories separated by commas.
    /// </summary>
    private static List<string> GetCategories(Product product)
    {
        List<string> categories = [];

        if (product.IsAdjectiveRequired && !string.IsNullOrWhiteSpace(product.AdjectiveCategory))
            AddCategories(categories, product.AdjectiveCategory);

        if (product.IsAdjective2Required && !string.IsNullOrWhiteSpace(product.AdjectiveCategory2))
            AddCategories(categories, product.AdjectiveCategory2);

        if (product.IsAdjective3Required && !string.IsNullOrWhiteSpace(product.AdjectiveCategory3))
            AddCategories(categories, product.AdjectiveCategory3);

        return categories;
    }

    private static void AddCategories(List<string> categories, string rawCategory)
    {
        foreach (string value in rawCategory.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            string category = value.TrimEnd(' ', ',', ';', '"', '\'');
            // Drops a closing parenthesis that has no opening one; e.g. the entry "Sauce)\"" loses
            // the quote through TrimEnd and then the ")" here, giving "Sauce", while "Cuisson
            // (bleu)" stays intact.
            if (category.EndsWith(')') && !category.Contains('('))
                category = category[..^1].TrimEnd();

            // Entries reduced to nothing, such as a lone ")" or ";", are skipped.
            if (category.Length > 0) categories.Add(category);
        }
    }

    public void SelectStep(KioskAdjectiveStep step)
    {
        if (IsOnSummary)
        {
            EditStep(step);
            return;
        }

        // Outside the summary, a jump is only made when CanReachStep accepts the target, given the
        // last completed step and the current one; otherwise the tap is ignored.
        if (!CanReachStep(step.Index, LastCompletedIndex(Steps.Select(s => s.IsCompleted)), CurrentIndex)) return;

        GoTo(step.Index);
    }

    private void GoTo(int index)
    {
        // Bumping the version voids any auto-advance scheduled before this jump.
        _NavigationVersion++;
        CurrentIndex = index;
        IsOnSummary = false;
        NotifyChanged();
    }

    private void Advance()
    {
        // With a summary, the last step, or any step opened from the summary, leads to the
        // summary; clearing _ReturnToSummary lets later advances follow the normal order again.
        if (_HasSummary && (_ReturnToSummary || IsLastStep))
        {
            _NavigationVersion++;
            _ReturnToSummary = false;
            IsOnSummary = true;
            NotifyChanged();
            return;
        }

        // Without a summary, the last step validates directly and other steps move forward by one.
        if (IsLastStep)
            Valid();
        else
            GoTo(CurrentIndex + 1);
    }

    /// <summary>
    /// The next Advance brings the user straight back to the summary rather than through the
    /// remaining steps.
    /// </summary>
    public void EditStep(KioskAdjectiveStep step)
    {
        Session.ResetInactivityTimer();
        _ReturnToSummary = true;
        GoTo(step.Index);
    }

    public async Task SelectItemAsync(KioskAdjectiveStep step, KioskAdjectiveItem item)
    {
        Session.ResetInactivityTimer();
        // Only the tapped item stays selected, compared by reference, so a previous choice in the
        // same step is cleared.
        foreach (KioskAdjectiveItem candidate in step.Items)
            candidate.IsSelected = ReferenceEquals(candidate, item);

        NotifyChanged();

        // Both callbacks advance only if no navigation or other selection happened since this tap;
        // e.g. after two quick taps, only the second tap's advance remains live.
        int version = ++_NavigationVersion;
        await AutoAdvanceAsync(() =>
        {
            if (version == _NavigationVersion)
                Advance();

            return Task.CompletedTask;
        }, () =>
        {
            if (version == _NavigationVersion)
                Advance();
        });
    }

    public Task BackAsync()
    {
        // On the first step or on the summary, Back means cancel.
        if (!IsOnSummary && CurrentIndex > 0)
        {
            GoTo(CurrentIndex - 1);
            return Task.CompletedTask;
        }

        return CancelAsync();
    }

    /// <summary>
    /// Any answer other than true, including null, keeps the flow open.
    /// </summary>
    public async Task CancelAsync()
    {
        // Sur le récap ou en édition depuis le récap : demande confirmation avant d'abandonner.
        if ((IsOnSummary || _ReturnToSummary) && await Session.ConfirmAsync(EConfirmationScenario.CancelInput) != true)
            return;

        // A null result means no adjective change is applied.
        Complete(null);
    }

    public void Next()
    {
        // Next only moves on when the current step has a selection.
        if (CurrentStep?.IsCompleted == true)
            Advance();
    }

    public void Valid()
    {
        // If any step lacks a choice, the flow jumps to the first such step and shakes instead of
        // completing.
        if (Steps.FirstOrDefault(step => step.Selected is null) is { } incomplete)
        {
            GoTo(incomplete.Index);
            TriggerShake();
            return;
        }

        // Step order maps to the three adjective fields; steps beyond the third are written to the
        // third field, one name per line.
        if (Steps.Count > 0) _AddInfo.Adjective1 = Steps[0].Selected!.Adjective.Name;
        if (Steps.Count > 1) _AddInfo.Adjective2 = Steps[1].Selected!.Adjective.Name;
        if (Steps.Count > 2) _AddInfo.Adjective3 = string.Join('\n', Steps.Skip(2).Select(step => step.Selected!.Adjective.Name));

        // The add info object passed to Create is updated in place and returned as the result.
        Complete(_AddInfo);
    }

    /// <summary>
    /// Completes with null at once, without the confirmation that CancelAsync may ask for.
    /// </summary>
    public override void Cancel() => Complete(null);
}
