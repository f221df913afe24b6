/*
 * Abstract base for dialog view models; adds only a parameterless constructor to
 * BasePageViewModel.
 */
namespace SelvoLio.ViewModels;

public abstract class BaseDialogViewModel : BasePageViewModel
{
    public BaseDialogViewModel()
    {
    }
}
