/*
 * Binds a content page to its view model and attaches its controls each time the page appears. The
 * view model is taken from the binding context or else resolved from the service container, which
 * also sets the binding context and the list's items source. If the view model, its data handler
 * or the library blob data type is missing, an error page is pushed modally. Once a view model
 * exists, the list, checkbox, cancel button and three text entries are attached to it, all awaited
 * together.
 */
using SelvoLio.ViewModels;
using RenriLia.Kiosk;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BlobDataListMinView : ContentPage
{
    #region Properties
    /// <summary>
    /// Stays null until the page first appears and a view model is found or resolved.
    /// </summary>
    public BlobDataListMinViewModel? ViewModel;
    #endregion

    #region Builder && Destructor
    #endregion

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // The "as" cast gives null when the binding context is unset or of another type.
        ViewModel = BindingContext as BlobDataListMinViewModel;
        if (ViewModel == null) 
        {
            BuildView();

            if (ViewModel == null) await Shell.Current.Navigation.PushModalAsync(new StopError(AppConfigurationMessages.CheckDataHandLog("BlobDataListMinView.OnAppearing : ViewModel = null")));
            else if (ViewModel.BlobDataHand == null) await Shell.Current.Navigation.PushModalAsync(new StopError(AppConfigurationMessages.CheckDataHandLog("BlobDataListMinView.OnAppearing : ViewModel.BlobDataHand = null")));
        
            // bt is also null when the view model or its data handler is missing, so the type
            // check below fires in those cases too.
            var bt = ViewModel?.BlobDataHand?.FindBlobDataType(ControllerIHMKiosk.LibraryBlobDataGroup);
        
            if (bt == null) await Shell.Current.Navigation.PushModalAsync(new StopError(AppConfigurationMessages.CheckDataHandLog($"BlobDataListMinView.OnAppearing : BlobDataType {ControllerIHMKiosk.LibraryBlobDataGroup} is unavailable")));
        }
        
        // The error pages above do not stop execution, so this return is what skips the bindings.
        if (ViewModel == null) return;

        // Each getter returns a (value, true) pair, and the entry getters return default when
        // CurrentBlobData is not a BlobDataLine.
        await Task.WhenAll(PictureListView.ItemCommand(fp => (ViewModel.EditBlobDataCommand, true), o => ViewModel, o => (((Brimera.Objects.BlobDataLine?)o)!, true)),
                           PictureListView.CheckBoxCommand(fp => (ViewModel.EditBlobDataCommand, true), o => ViewModel, o => (((Brimera.Objects.BlobDataLine?)o)!, true)),
                           CancelRetourButton.Command(o => (ViewModel.IsEditionMode, true), (o, fp) => ViewModel.IsEditionMode = fp, o => ViewModel),
                           TitleNameEntry.Property(o => o is Brimera.Objects.BlobDataLine line ? (line.Name, true) : default, (o, fp) => { if (o is Brimera.Objects.BlobDataLine line) line.Name = fp; }, o => ViewModel.CurrentBlobData)
                                         .Property(o => o is Brimera.Objects.BlobDataLine line ? (line.Name, true) : default, (o, fp) => { if (o is Brimera.Objects.BlobDataLine line) line.Name = fp; }, o => ViewModel.CurrentBlobData),
                           TitleCodeEntry.Property(o => o is Brimera.Objects.BlobDataLine line ? (line.Code, true) : default, (o, fp) => { if (o is Brimera.Objects.BlobDataLine line) line.Code = fp; }, o => ViewModel.CurrentBlobData),
                           DescriptionEntry.Property(o => o is Brimera.Objects.BlobDataLine line ? (line.Description, true) : default, (o, fp) => { if (o is Brimera.Objects.BlobDataLine line) line.Description = fp; }, o => ViewModel.CurrentBlobData)
            );
    }

    private BlobDataListMinViewModel? BuildView()
    {
        // Resolution happens once, and later calls reuse the first view model.
        if(ViewModel != null) return ViewModel;
        try
        {
            ViewModel = IOCContainer.ServiceProvider.GetService<BlobDataListMinViewModel>();
            if(ViewModel != null) BindingContext = ViewModel;
            else return null;

            // The list shows the filtered collection, not the full one.
            PictureListView.SetItemsSource(ViewModel.SVBlobDatasLineFiltered);

            return ViewModel;
        }
        catch(Exception ex)
        { 
            // A failure is logged and returns null, so OnAppearing reports it as a null view
            // model.
            ex.LogError("BlobDataListMinView.BuildView : "); 
            return null; 
        }
    }
}
