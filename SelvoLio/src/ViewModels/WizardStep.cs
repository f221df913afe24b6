namespace SelvoLio.ViewModels;

/// <summary>
/// Steps of the licence request wizard, in the order it walks them.
/// </summary>
public enum WizardStep
{
    EnterResellerCode,
    EnterPreliminaryInfo,
    SelectObject,
    SelectLicence
}
