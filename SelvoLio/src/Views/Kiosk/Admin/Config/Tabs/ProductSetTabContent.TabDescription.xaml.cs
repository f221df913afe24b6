using SelvoLio.ViewModels;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

/// <summary>
/// Contenu de l'onglet ProductSet de KioskConfigDialog.
/// </summary>
public partial class ProductSetTabContent : ScrollView
{
}
