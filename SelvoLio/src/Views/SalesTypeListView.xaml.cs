/*
 * A MAUI page for the sales type list: the constructor takes its view model, binds the page to it
 * and asks it to load data at once.
 */
using SelvoLio.ViewModels;
using Brimera.Common;
using Brimera.ApplicationObjects;
using Brimera.Infrastructure;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;


using System.Text.Json;
using System.Net.Http.Json;
using CommunityToolkit.Maui.Views;
using Microsoft.Win32;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.Input;
using System.Data.Common;
using Microsoft.Extensions.Logging;
using SelvoLio.Views.Settings.SalesType;

namespace SelvoLio.Views;

public partial class SalesTypeListView : ContentPage
{
    /// <summary>コンストラクタ</summary>
	/// <param name="viewModel"></param>
    public SalesTypeListView(SalesTypeListViewModel viewModel)
    {
        // Builds the controls declared in this page's XAML before the binding context is assigned.
        InitializeComponent();
        // XAML bindings resolve against this injected view model.
        BindingContext = viewModel;

        //Do processing
        viewModel.Loaded();
    }

    //Disappearing
    protected override void OnDisappearing()
    {
        // Only the base behaviour runs when the page is left.
        base.OnDisappearing();
    }
   
}
