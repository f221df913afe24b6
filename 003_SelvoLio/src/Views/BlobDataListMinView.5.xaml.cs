using System.Net.Http;
using SelvoLio.ViewModels;
using Brimera.Objects;
using Brimera.Common;
using Brimera;
using BrimeraSyncManager;
using Brimera.CarreWebComponents.DataGrid;
using CarreCommonObjects.Objects;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

public partial class BlobDataListMinView : ContentPage
{
}
