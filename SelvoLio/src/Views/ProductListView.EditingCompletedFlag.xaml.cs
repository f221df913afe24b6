/*
 * Adds a private boolean flag to the product list page's partial class.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ProductListView : ContentPage
{
    /// <summary>
    /// Starts false, the default for an uninitialized bool field.
    /// </summary>
    private bool isEditingCompleted;
}
