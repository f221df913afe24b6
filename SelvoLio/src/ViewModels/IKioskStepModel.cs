/*
 * Read-only contract for one kiosk step: summary text configs, title, page name and rule text,
 * selection summary, state flags and a command to select the step.
 */
using System.Windows.Input;

namespace SelvoLio.ViewModels;

public interface IKioskStepModel
{
    public Brimera.Objects.Kiosk.KioskAppearanceConfig KioskAppearanceConfig { get; }
    public Brimera.Objects.UIConfig.UITextConfig SummaryCategoryConfig { get; }
    public Brimera.Objects.UIConfig.UITextConfig SummarySelectionConfig { get; }
    public Brimera.Objects.UIConfig.UITextConfig SummaryEditConfig { get; }
    public string Title { get; }
    public string TranslatedPageName { get; }
    public string RuleDescription { get; }
    public string SelectionSummary { get; }
    /// <summary>
    /// These three flags are independent; the contract does not tie them together.
    /// </summary>
    public bool HasSelection { get; }
    public bool IsSelected { get; }
    public bool IsCompleted { get; }
    public ICommand SelectStepCommand { get; }
}
