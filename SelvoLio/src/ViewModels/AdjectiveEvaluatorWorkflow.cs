/*
 * Turns an adjective template into final text by asking the user for each bracketed parameter in
 * turn. Execute collects every "[...]" match into Parameters, then PromptParameters shows one
 * dialog for the first unevaluated parameter and starts itself again from that dialog's confirm
 * handler until none remain. The workflow then ends through FinalStep, or through CancelStep on
 * any cancel. ComputeFinalAdjective writes the chosen values over the original match positions,
 * and GetFinalAdjective reads the result from the same Parameters list.
 */
using System.Text.RegularExpressions;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

public class AdjectiveEvaluatorWorkflow : BaseBusinessWorkFlow
{
    public class ParameterEvaluation
    {
        /// <summary>
        /// The corresponding match in the original adjective
        /// </summary>
        public required Match Match { get; set; }
        /// <summary>
        /// Whether this parameter has been evaluated.
        /// </summary>
        public bool IsEvaluated { get; set; } = false;
        /// <summary>
        /// The evaluated value. Default to empty if not evaluated.
        /// </summary>
        public string Value { get; set; } = string.Empty;
    }

    public AdjectiveEvaluatorWorkflow(string adjectiveToEvaluate, List<string> allCategories, BaseBusinessPageViewModel pageViewModel)
        : base(pageViewModel.ViewModelService)
    {
        AdjectiveToEvaluate = adjectiveToEvaluate;
        AllCategories = allCategories;
        PageViewModel = pageViewModel;
    }

    public string AdjectiveToEvaluate { get; init; }
    public List<string> AllCategories { get; init; }
    public BaseBusinessPageViewModel PageViewModel { get; init; }
    /// <summary>
    /// Filled by Execute in match order, left to right; ComputeFinalAdjective relies on that order
    /// when it walks the list backwards.
    /// </summary>
    public List<ParameterEvaluation> Parameters { get; private set; } = [];

    protected override void Execute(Action<bool?> callback)
    {
        // A "[" with no closing "]" yields no matches, so PromptParameters finds nothing to ask
        // and the workflow goes straight to FinalStep.
        if (AdjectiveToEvaluate.Contains("["))
        {
            // Compute the final adjective with categories
            var escapedStartCatagoryString = Regex.Escape("[");
            var escapedEndCatagoryString = Regex.Escape("]");
            // The lazy "(.*?)" stops at the first "]", so "[A][B]" gives two matches, with group 1
            // holding "A" and "B".
            var catagories = Regex.Matches(AdjectiveToEvaluate, escapedStartCatagoryString + "(.*?)" + escapedEndCatagoryString);
            foreach (Match categoryMatch in catagories)
            {
                Parameters.Add(new ParameterEvaluation { Match = categoryMatch });
            }
            FireAndForget.Forget(PromptParameters(AdjectiveToEvaluate, Parameters, (finalAdjective, promptResult) =>
            {
                // A cancel in any dialog ends the whole workflow through CancelStep rather than
                // skipping that one parameter.
                if (promptResult is true)
                {
                    FinalStep(callback);
                }
                else
                {
                    CancelStep(callback);
                }
            }, callback), callback);
        }
        else
        {
            FinalStep(callback);
        }
    }

    async private Task PromptParameters(string initialAdjective, List<ParameterEvaluation> parameters, Action<string, bool?> callback, Action<bool?> workFlowCallback)
    {
        // Parameters are asked for from left to right; once every one is evaluated the filled text
        // is passed back with true.
        var param = parameters.Where(it => it.IsEvaluated is false).FirstOrDefault();
        if (param is null) // All parameters are evaluated
        {
            string finalAdjective = ComputeFinalAdjective(initialAdjective, parameters);
            callback.Invoke(finalAdjective, true);
            return;
        }
        else
        {
            var categoryString = param.Match.Value;
            var paramName = param.Match.Groups[1].Value;
            // The category lookup uses the whole match including brackets, e.g. "[Couleur]", while
            // the prompt shows only the inner text "Couleur"; any other parameter gets a free text
            // entry.
            if (AllCategories is not null && AllCategories.Contains(categoryString))
            {
                // Category based list
                var allChoice = ViewModelService.ProductAdjectiveService.GetProductAdjectives(categoryString).OrderBy(it => it.Index).Select(it => new ChoiceItem { Value = it.Name, Name = it.Name }).ToList();
                // The message repeats the adjective as filled so far, with open parameters still
                // in brackets; choices are the category's adjectives sorted by Index, each name
                // used as both label and value.
                await ViewModelService.ShowChoiceDialog("COMMENTAIRE", "CHOISIR LE PARAMETRE : " + paramName + "\n" + (ComputeFinalAdjective(initialAdjective, parameters)), null, allChoice, 1, (dialogResult, choice) =>
                {
                    // A confirmed dialog with no selected choice counts as a cancel.
                    if (dialogResult is true && choice is not null)
                    {
                        param.IsEvaluated = true;
                        param.Value = choice.Value;
                        // The next prompt is started from this handler instead of awaited, so each
                        // confirm advances exactly one parameter.
                        FireAndForget.Forget(PromptParameters(initialAdjective, parameters, callback, workFlowCallback), workFlowCallback);
                    }
                    else
                    {
                        callback.Invoke(initialAdjective, false);
                    }
                });
                return;
            }
            else
            {
                await ViewModelService.ShowEntryInputDialog("COMMENTAIRE", "ENTRER LE PARAMETRE : " + paramName + "\n" + (ComputeFinalAdjective(initialAdjective, parameters)), string.Empty, ESystemKeyboardType.Text, (dialogResult, value) =>
                {
                    if (dialogResult is true)
                    {
                        param.IsEvaluated = true;
                        // A null entry becomes empty text, so confirming an empty input removes
                        // the bracketed text from the result.
                        param.Value = value ?? string.Empty;
                        FireAndForget.Forget(PromptParameters(initialAdjective, parameters, callback, workFlowCallback), workFlowCallback);
                    }
                    else
                    {
                        callback.Invoke(initialAdjective, false);
                    }
                });
                return;
            }
        }
    }

    private static string ComputeFinalAdjective(string initialAdjective, List<ParameterEvaluation> parameters)
    {
        string finalAdjective = initialAdjective;
        if (parameters != null && parameters.Count > 0)
        {
            // use reverse to fill the text from the end (avoid index errors)
            foreach (var param in parameters.ToArray().Reverse())
            {
                // Unevaluated parameters keep their bracket text, which is how partial results
                // appear in the prompts.
                if (param.IsEvaluated)
                {
                    string finalAdjectivePart1 = finalAdjective.Substring(0, param.Match.Index);
                    string finalAdjectivePart2 = finalAdjective.Substring(param.Match.Index + param.Match.Length, finalAdjective.Length - (param.Match.Index + param.Match.Length));
                    finalAdjective = finalAdjectivePart1 + param.Value + finalAdjectivePart2;
                }
            }
        }
        return finalAdjective;
    }

    public string GetFinalAdjective()
    {
        return ComputeFinalAdjective(AdjectiveToEvaluate, Parameters);
    }
}
