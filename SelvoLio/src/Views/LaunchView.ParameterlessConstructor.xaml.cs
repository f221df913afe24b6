/*
 * Gives the launch page a no-argument constructor that loads its XAML-defined layout.
 */
using SelvoLio.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

public partial class LaunchView : ContentPage
{
	public LaunchView()
	{
		InitializeComponent();
	}
}
