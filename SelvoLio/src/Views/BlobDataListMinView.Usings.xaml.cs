using System.Net.Http;
using SelvoLio.ViewModels;
using Brimera.Objects;
using Brimera.Common;
using Brimera;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

public partial class BlobDataListMinView : ContentPage
{
}
