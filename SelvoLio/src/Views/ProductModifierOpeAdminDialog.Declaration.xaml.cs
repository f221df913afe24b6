using Brimera.Objects;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;


namespace SelvoLio.Views;

public partial class ProductModifierOpeAdminDialog
{
}
