/*
 * Builds the character-key buttons for the keyboard overlay, one per view-model slot name passed
 * to CreateCharKey, along with string-built binding paths to each slot's Value and to CharCommand.
 * Because paths come from nameof, renaming a view-model property updates them.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System.Collections.Generic;

namespace SelvoLio.Views
{
    public partial class KeyboardOverlayView : ContentView
    {
        static BindingBase KeyCode(string key)
        {
            // For key "R2C1" the path is "R2C1.Value", resolved against the current binding
            // context.
            return new Binding($"{key}.{nameof(KeyViewValue.Value)}");
        }

        static BindingBase Key(string key)
        {
            return new Binding($"{key}.{nameof(KeyViewValue.Value)}");
        }

        static BindingBase KeyCommand()
        {
            // Only CharCommand is named, so every key bound through this shares one command.
            return new Binding(nameof(KeyboardOverlayViewModel.CharCommand));
        }

        /// <summary>
        /// The iterator is lazy, so buttons are created only as the caller enumerates, and again on
        /// each enumeration, in order R1C10, then R2C1 through R2C6.
        /// </summary>
        static IEnumerable<Button> CreateCharKeys()
        {
            yield return CreateCharKey(nameof(KeyboardOverlayViewModel.R1C10));
            yield return CreateCharKey(nameof(KeyboardOverlayViewModel.R2C1));
            yield return CreateCharKey(nameof(KeyboardOverlayViewModel.R2C2));
            yield return CreateCharKey(nameof(KeyboardOverlayViewModel.R2C3));
            yield return CreateCharKey(nameof(KeyboardOverlayViewModel.R2C4));
            yield return CreateCharKey(nameof(KeyboardOverlayViewModel.R2C5));
            yield return CreateCharKey(nameof(KeyboardOverlayViewModel.R2C6));
        }

        static class KeyViewValue
        {
            /// <summary>
            /// Holds "Value", which supplies the trailing segment of every key path.
            /// </summary>
            public const string Value = nameof(Value);
        }
    }
}
