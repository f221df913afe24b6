global using System;
global using System.Collections.ObjectModel;
global using System.Text.Json;

namespace SelvoLio.ViewModels;
/// <summary>
/// Shares its name with the interface in Brimera.CarreWebComponents.Services, but lives in
/// SelvoLio.ViewModels.
/// </summary>
public interface IInputClientViewModel
{
    void HandleCatalogMsg(bool entry);
}
public partial class InputClientViewModel : BaseViewModel, IInputClientViewModel
{
    #region Local Variables

    private readonly IApisHttpClient _apisHttpClient;
    #endregion Local Variables

    public InputClientViewModel(
        MenuViewModel menuViewModel,
        IApisHttpClient apisHttpClient) : base(menuViewModel, apisHttpClient)
    {
        // A separate copy is kept here, besides the one handed to BaseViewModel.
        _apisHttpClient = apisHttpClient;
    }
}
