/*
 * Static accessors that read and write values along property paths rooted at a
 * KioskDetailAdjectiveOverlayViewModel, for the overlay's cancel, back, next and confirm buttons.
 * Each path has a getter that returns a (Value, HasValue) tuple, sometimes a setter, and one or
 * more Source methods that return the objects along the path in order. Getters and setters walk
 * the chain with null-conditional access, so a missing link gives the default tuple or a skipped
 * write instead of an exception. Source methods dereference directly. Paths end either in view
 * model commands and flags or in button and text settings under
 * KioskAppearanceConfig.ProductAdjective.
 */
using System;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class KioskDetailAdjectiveOverlayView : ContentView
{
    /// <summary>
    /// Returns the view model's CancelCommand with HasValue true, or the default tuple (null,
    /// false) when the view model is null. HasValue separates "no view model" from a command that
    /// is itself null, which would come back as (null, true). No setter exists for this path, so
    /// the command is read-only here.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand Value, bool HasValue) GetCancelCommand(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            return new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>(c.CancelCommand, true);
        }

        return default;
    }

    /// <summary>
    /// The cancel command path has one link, so its only source is the view model itself.
    /// </summary>
    private static object? GetCancelCommandSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// The cancel path reads IsFirstStep, the same flag the back path reads in GetBackIsFirstStep.
    /// A null view model gives (false, false), which differs from a real false value only by
    /// HasValue.
    /// </summary>
    private static (bool Value, bool HasValue) GetCancelIsFirstStep(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            return new System.ValueTuple<bool, bool>(c.IsFirstStep, true);
        }

        return default;
    }

    /// <summary>
    /// Writes IsFirstStep onto the view model. A null view model makes the call a silent no-op.
    /// Because the back path writes the same property, a write through either path changes what
    /// both paths read.
    /// </summary>
    private static void SetCancelIsFirstStep(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, bool b)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            c.IsFirstStep = b;
            return;
        }
    }

    private static object? GetCancelIsFirstStepSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// The chain is view model, KioskAppearanceConfig, ProductAdjective, CancelButton, Text, and
    /// the returned value is the Text string of that text config. If any of the five links is null,
    /// the result is (null, false). For example, a config with no CancelButton gives (null, false),
    /// while a CancelButton whose text config holds a null string gives (null, true).
    /// </summary>
    private static (string? Value, bool HasValue) GetCancelButtonText(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::Brimera.Objects.UIConfig.UITextConfig? c = a?.KioskAppearanceConfig?.ProductAdjective?.CancelButton?.Text;
        if (c is not null)
        {
            return new System.ValueTuple<string?, bool>(c.Text, true);
        }

        return default;
    }

    /// <summary>
    /// Writes into the text config object reached through the view model, not into the view model.
    /// When any link up to and including the text config is null, nothing is written and no error
    /// is raised.
    /// </summary>
    private static void SetCancelButtonText(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, string? b)
    {
        global::Brimera.Objects.UIConfig.UITextConfig? c = a?.KioskAppearanceConfig?.ProductAdjective?.CancelButton?.Text;
        if (c is not null)
        {
            c.Text = b;
            return;
        }
    }

    private static object? GetCancelButtonTextSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// The Source methods return the chain one step deeper each time: view model, appearance
    /// config, adjective config, cancel button config, text config. Unlike the getter, these use
    /// plain member access. Each one needs every earlier link to be non-null, or it throws a
    /// NullReferenceException. For example, this method throws on a null view model.
    /// </summary>
    private static object? GetCancelButtonTextAppearanceSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig;
    }

    private static object? GetCancelButtonTextAdjectiveSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective;
    }

    private static object? GetCancelButtonTextButtonSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective.CancelButton;
    }

    private static object? GetCancelButtonTextConfigSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        // Deepest source on the cancel text path. It needs the view model, KioskAppearanceConfig,
        // ProductAdjective and CancelButton to be non-null, and it may itself return null.
        return a.KioskAppearanceConfig.ProductAdjective.CancelButton.Text;
    }

    /// <summary>
    /// Returns the BackButton config object as a whole, not only its text. HasValue is false only
    /// when the view model, KioskAppearanceConfig or ProductAdjective is null. A missing BackButton
    /// on an existing ProductAdjective gives (null, true).
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UIButtonConfig? Value, bool HasValue) GetBackButtonConfig(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::Brimera.Objects.Kiosk.KioskProductAdjectiveConfig? c = a?.KioskAppearanceConfig?.ProductAdjective;
        if (c is not null)
        {
            return new System.ValueTuple<global::Brimera.Objects.UIConfig.UIButtonConfig?, bool>(c.BackButton, true);
        }

        return default;
    }

    /// <summary>
    /// Replaces the BackButton config on ProductAdjective, and null is accepted as a value. The
    /// text paths for the back button read through this same property, so a replacement changes
    /// what GetBackButtonText and its Source methods return next.
    /// </summary>
    private static void SetBackButtonConfig(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, global::Brimera.Objects.UIConfig.UIButtonConfig? b)
    {
        global::Brimera.Objects.Kiosk.KioskProductAdjectiveConfig? c = a?.KioskAppearanceConfig?.ProductAdjective;
        if (c is not null)
        {
            c.BackButton = b;
            return;
        }
    }

    private static object? GetBackButtonConfigSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// The config path stops at ProductAdjective, so it has three sources: view model, appearance
    /// config and adjective config. This one throws if the view model is null.
    /// </summary>
    private static object? GetBackButtonConfigAppearanceSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig;
    }

    private static object? GetBackButtonConfigAdjectiveSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective;
    }

    /// <summary>
    /// Same shape as GetCancelCommand, but for BackCommand. The tuple is (BackCommand, true) for
    /// any non-null view model, and the default tuple otherwise.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand Value, bool HasValue) GetBackCommand(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            return new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>(c.BackCommand, true);
        }

        return default;
    }

    private static object? GetBackCommandSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// Reads the same IsFirstStep flag as GetCancelIsFirstStep. The cancel and back paths share one
    /// state value, so the two getters always agree for a given view model.
    /// </summary>
    private static (bool Value, bool HasValue) GetBackIsFirstStep(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            return new System.ValueTuple<bool, bool>(c.IsFirstStep, true);
        }

        return default;
    }

    /// <summary>
    /// Same write as SetCancelIsFirstStep. With a null view model nothing happens.
    /// </summary>
    private static void SetBackIsFirstStep(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, bool b)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            c.IsFirstStep = b;
            return;
        }
    }

    private static object? GetBackIsFirstStepSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// Walks view model, KioskAppearanceConfig, ProductAdjective, BackButton, Text, and returns
    /// that text config's Text string. Any null link returns (null, false).
    /// </summary>
    private static (string? Value, bool HasValue) GetBackButtonText(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::Brimera.Objects.UIConfig.UITextConfig? c = a?.KioskAppearanceConfig?.ProductAdjective?.BackButton?.Text;
        if (c is not null)
        {
            return new System.ValueTuple<string?, bool>(c.Text, true);
        }

        return default;
    }

    /// <summary>
    /// Writes the back button's text into its text config. The write is skipped silently when the
    /// chain is broken at any point.
    /// </summary>
    private static void SetBackButtonText(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, string? b)
    {
        global::Brimera.Objects.UIConfig.UITextConfig? c = a?.KioskAppearanceConfig?.ProductAdjective?.BackButton?.Text;
        if (c is not null)
        {
            c.Text = b;
            return;
        }
    }

    private static object? GetBackButtonTextSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    private static object? GetBackButtonTextAppearanceSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig;
    }

    private static object? GetBackButtonTextAdjectiveSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective;
    }

    /// <summary>
    /// Fourth step of the back text path. It throws unless the view model, KioskAppearanceConfig
    /// and ProductAdjective are all non-null.
    /// </summary>
    private static object? GetBackButtonTextButtonSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective.BackButton;
    }

    private static object? GetBackButtonTextConfigSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective.BackButton.Text;
    }

    /// <summary>
    /// Returns the whole NextButton config object. The rules match GetBackButtonConfig: HasValue is
    /// false only when a link above NextButton is null.
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UIButtonConfig? Value, bool HasValue) GetNextButtonConfig(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::Brimera.Objects.Kiosk.KioskProductAdjectiveConfig? c = a?.KioskAppearanceConfig?.ProductAdjective;
        if (c is not null)
        {
            return new System.ValueTuple<global::Brimera.Objects.UIConfig.UIButtonConfig?, bool>(c.NextButton, true);
        }

        return default;
    }

    /// <summary>
    /// Replaces NextButton on the adjective config. It is a no-op when the view model,
    /// KioskAppearanceConfig or ProductAdjective is null.
    /// </summary>
    private static void SetNextButtonConfig(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, global::Brimera.Objects.UIConfig.UIButtonConfig? b)
    {
        global::Brimera.Objects.Kiosk.KioskProductAdjectiveConfig? c = a?.KioskAppearanceConfig?.ProductAdjective;
        if (c is not null)
        {
            c.NextButton = b;
            return;
        }
    }

    private static object? GetNextButtonConfigSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    private static object? GetNextButtonConfigAppearanceSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig;
    }

    private static object? GetNextButtonConfigAdjectiveSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective;
    }

    /// <summary>
    /// Returns NextCommand in the tuple for a non-null view model. No setter is provided.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand Value, bool HasValue) GetNextCommand(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            return new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>(c.NextCommand, true);
        }

        return default;
    }

    private static object? GetNextCommandSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// The next path has no step flag. It reads ShowManualNextButton instead, and the view model
    /// exposes no write for it here. A null view model gives (false, false).
    /// </summary>
    private static (bool Value, bool HasValue) GetShowManualNextButton(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            return new System.ValueTuple<bool, bool>(c.ShowManualNextButton, true);
        }

        return default;
    }

    private static object? GetShowManualNextButtonSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// Walks down to NextButton's text config and returns its Text string, or (null, false) when
    /// any link is null.
    /// </summary>
    private static (string? Value, bool HasValue) GetNextButtonText(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::Brimera.Objects.UIConfig.UITextConfig? c = a?.KioskAppearanceConfig?.ProductAdjective?.NextButton?.Text;
        if (c is not null)
        {
            return new System.ValueTuple<string?, bool>(c.Text, true);
        }

        return default;
    }

    /// <summary>
    /// Writes the next button's text into its text config. The call does nothing if the view model,
    /// appearance config, adjective config, NextButton or its text config is null.
    /// </summary>
    private static void SetNextButtonText(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, string? b)
    {
        global::Brimera.Objects.UIConfig.UITextConfig? c = a?.KioskAppearanceConfig?.ProductAdjective?.NextButton?.Text;
        if (c is not null)
        {
            c.Text = b;
            return;
        }
    }

    private static object? GetNextButtonTextSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    private static object? GetNextButtonTextAppearanceSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig;
    }

    private static object? GetNextButtonTextAdjectiveSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective;
    }

    private static object? GetNextButtonTextButtonSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective.NextButton;
    }

    /// <summary>
    /// Deepest source on the next text path. It needs every earlier link to be non-null and may
    /// return null itself.
    /// </summary>
    private static object? GetNextButtonTextConfigSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective.NextButton.Text;
    }

    /// <summary>
    /// Returns the whole ConfirmButton config, following the same HasValue rules as the other
    /// button config getters.
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UIButtonConfig? Value, bool HasValue) GetConfirmButtonConfig(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::Brimera.Objects.Kiosk.KioskProductAdjectiveConfig? c = a?.KioskAppearanceConfig?.ProductAdjective;
        if (c is not null)
        {
            return new System.ValueTuple<global::Brimera.Objects.UIConfig.UIButtonConfig?, bool>(c.ConfirmButton, true);
        }

        return default;
    }

    /// <summary>
    /// Replaces ConfirmButton on the adjective config. The confirm text paths read through this
    /// property.
    /// </summary>
    private static void SetConfirmButtonConfig(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, global::Brimera.Objects.UIConfig.UIButtonConfig? b)
    {
        global::Brimera.Objects.Kiosk.KioskProductAdjectiveConfig? c = a?.KioskAppearanceConfig?.ProductAdjective;
        if (c is not null)
        {
            c.ConfirmButton = b;
            return;
        }
    }

    private static object? GetConfirmButtonConfigSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    private static object? GetConfirmButtonConfigAppearanceSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig;
    }

    private static object? GetConfirmButtonConfigAdjectiveSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective;
    }

    /// <summary>
    /// The confirm path is bound to ValidCommand. It returns (ValidCommand, true) for a non-null
    /// view model and the default tuple otherwise.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IRelayCommand Value, bool HasValue) GetValidCommand(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            return new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>(c.ValidCommand, true);
        }

        return default;
    }

    private static object? GetValidCommandSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// The confirm path reads IsLastStep, where the cancel and back paths read IsFirstStep. A null
    /// view model gives (false, false).
    /// </summary>
    private static (bool Value, bool HasValue) GetIsLastStep(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            return new System.ValueTuple<bool, bool>(c.IsLastStep, true);
        }

        return default;
    }

    /// <summary>
    /// Writes IsLastStep onto the view model. A null view model makes this a silent no-op.
    /// </summary>
    private static void SetIsLastStep(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, bool b)
    {
        global::SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel? c = a;
        if (c is not null)
        {
            c.IsLastStep = b;
            return;
        }
    }

    private static object? GetIsLastStepSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    /// <summary>
    /// Walks view model, KioskAppearanceConfig, ProductAdjective, ConfirmButton, Text, and returns
    /// the Text string of that text config. Any null link gives (null, false).
    /// </summary>
    private static (string? Value, bool HasValue) GetConfirmButtonText(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        global::Brimera.Objects.UIConfig.UITextConfig? c = a?.KioskAppearanceConfig?.ProductAdjective?.ConfirmButton?.Text;
        if (c is not null)
        {
            return new System.ValueTuple<string?, bool>(c.Text, true);
        }

        return default;
    }

    /// <summary>
    /// Writes the confirm button's text into its text config, and skips the write when any link is
    /// null.
    /// </summary>
    private static void SetConfirmButtonText(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a, string? b)
    {
        global::Brimera.Objects.UIConfig.UITextConfig? c = a?.KioskAppearanceConfig?.ProductAdjective?.ConfirmButton?.Text;
        if (c is not null)
        {
            c.Text = b;
            return;
        }
    }

    private static object? GetConfirmButtonTextSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a;
    }

    private static object? GetConfirmButtonTextAppearanceSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig;
    }

    private static object? GetConfirmButtonTextAdjectiveSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective;
    }

    /// <summary>
    /// Fourth step of the confirm text path. It throws unless the view model, KioskAppearanceConfig
    /// and ProductAdjective are all non-null.
    /// </summary>
    private static object? GetConfirmButtonTextButtonSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective.ConfirmButton;
    }

    /// <summary>
    /// Last source on the confirm text path. It returns the text config itself, not its string, so
    /// a caller gets the object whose Text property the getter and setter use.
    /// </summary>
    private static object? GetConfirmButtonTextConfigSource(SelvoLio.ViewModels.KioskDetailAdjectiveOverlayViewModel a)
    {
        return a.KioskAppearanceConfig.ProductAdjective.ConfirmButton.Text;
    }
}
