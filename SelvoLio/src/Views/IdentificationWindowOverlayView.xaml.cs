using Brimera.Objects;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using System;

namespace SelvoLio.Views;


public partial class IdentificationWindowOverlayView : ContentView
{
	/// <summary>
	/// Ticks once per second on the UI dispatcher, so the handler may touch view-model and visual
	/// properties directly.
	/// </summary>
	private readonly IDispatcherTimer _Timer;

	public SelvoLio.ViewModels.IdentificationWindowsOverlayViewModel ViewModel => (SelvoLio.ViewModels.IdentificationWindowsOverlayViewModel)BindingContext;

	public IdentificationWindowOverlayView()
	{
		InitializeComponent();

		_Timer = Dispatcher.CreateTimer();
		_Timer.Interval = TimeSpan.FromSeconds(1);
		_Timer.Tick += Timer_Tick;

		Loaded += OnLoaded;
		Unloaded += OnUnloaded;

	}

	private void OnLoaded(object sender, EventArgs e)
	{
		HiddenEntry.Focus();
		_Timer.Start();
	}

	private void OnUnloaded(object sender, EventArgs e)
	{
		_Timer.Stop();
		// Detaching here means a view that is loaded again never resumes the countdown, since the
		// handler is only attached in the constructor.
		_Timer.Tick -= Timer_Tick;
	}

	private void Timer_Tick(object? sender, EventArgs e)
	{
		// Once a user is confirmed the countdown freezes, so the overlay is not cancelled
		// afterwards.
		if (ViewModel.SelectedUser != null)
			return;

		if (ViewModel.CloseCounter > 0)
		{
			ViewModel.CloseCounter -= 1;
			// Turns red exactly once, as the count passes 10 on its way down; a counter starting
			// at 10 or below never turns red.
			if (ViewModel.CloseCounter == 10)
				BorderCounter.BackgroundColor = Color.FromArgb(ViewModel.ColorPalette.Danger);
		}
		else
		{
			_Timer.Stop();
			// Reaching zero cancels as if staff had pressed cancel.
			ViewModel.CancelCommand.Execute(null);
		}
	}

	private void OnHiddenEntryCompleted(
		object sender,
		EventArgs e)
	{
		// Un lecteur de codes a-barres renvoie le code suivi d'un caractère de
		// fin de ligne qui active la méthode "completed" de l'Entry. Il faut
		// toujours vider et donner le focus au champ caché sinon ce dernier
		// peut se fermer ou renvoyer systématiquement un code inconnu.

		var code = HiddenEntry.Text;

		HiddenEntry.Text = string.Empty;

		HiddenEntry.Focus();

		if (string.IsNullOrEmpty(code))
			return;

		var user = IdentificationRules.FindAuthorizer(
				ViewModel.UserService.GetUsers(true),
		  code,
		  ViewModel.SecurityCodeCheck,
		  out var outcome);
		
		switch (outcome)
		{
			case EIdentificationOutcome.Authorized:
				ViewModel.Confirm(user);
				break;

			default:
				// Any outcome other than Success and UnknownCode is shown as insufficient rights.
				ViewModel.Information = outcome == EIdentificationOutcome.UnknownKey
						? "CODE INCONNU"
						: "ACCÈS REFUSÉ (DROITS INSUFFISANTS)";
				break;
		}
	}
}
