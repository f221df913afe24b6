/*
 * Edits a UIBorderConfig in a dialog and enables only the settings that its Capacity flags allow.
 * Each Select command opens a number, color or choice dialog seeded with the current value, or a
 * default when none is set. An accepted result is written straight into BorderConfig, which is the
 * object the caller passed in, so edits take effect as they are made. GoBackward closes the dialog
 * and reports true through Callback.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Threading.Tasks;
using System.Security.AccessControl;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using System.Text.Json.Nodes;

namespace SelvoLio.ViewModels
{
    public partial class UIBorderDialogModel : BaseBusinessDialogViewModel
    {
        #region Constructor

        public UIBorderDialogModel(ViewModelService viewModelService, string title, UIBorderConfig borderConfig, Action<bool?> callback) : base(viewModelService)
        {
            _Title = title;
            _BorderConfig = borderConfig;
            Callback = callback;
        }
        #endregion

        #region bindings
        /// <summary>
        /// Read from BorderConfig on every access, so the CanEdit properties below need a non-null
        /// BorderConfig.
        /// </summary>
        public UIBorderCapacity BorderCapacity => BorderConfig.Capacity;


        [ObservableProperty]
        string _Title;
        /// <summary>
        /// Each CanEdit property tests one flag of the Capacity value, so a capacity holding
        /// BackColor and Margin enables only those two settings.
        /// </summary>
        public bool CanEditBackColor => BorderCapacity.HasFlag(UIBorderCapacity.BackColor);

        public bool CanEditHeight => BorderCapacity.HasFlag(UIBorderCapacity.Height);

        public bool CanEditWidth => BorderCapacity.HasFlag(UIBorderCapacity.Width);

        public bool CanEditCornerRadius => BorderCapacity.HasFlag(UIBorderCapacity.CornerRadius);

        public bool CanEditBorderWidth => BorderCapacity.HasFlag(UIBorderCapacity.BorderWidth);

        public bool CanEditBorderColor => BorderCapacity.HasFlag(UIBorderCapacity.BorderColor);

        public bool CanEditMargin => BorderCapacity.HasFlag(UIBorderCapacity.Margin);

        [ObservableProperty]
        UIBorderConfig _BorderConfig;

        #region ClearMargin
        [RelayCommand]
        private void ClearMargin()
        {
            // Null clears the margin rather than setting it to zero.
            BorderConfig.Margin = null;
        }
        #endregion
        #region Callback

        public Action<bool?> Callback { get; set; }

        #endregion
        #region SelectBorderWidth

        [RelayCommand]
        private async Task SelectBorderWidth()
        {
            // An unset width opens the dialog at 0.
            await ViewModelService.ShowNumberInputDialog("Largeur bordure", "Entrer la largeur de la bordure", Convert.ToString(BorderConfig.BorderWidth ?? 0), false,false, false, (bool? dialogResult, double? value) =>
            {
                if (dialogResult == true)
                {
                    // The cast truncates toward zero, so 3.8 is stored as 3.
                    BorderConfig.BorderWidth = (int)value.Value;
                }
            });
        }
        #endregion

        #region SelectBorderColor

        [RelayCommand]
        private async Task SelectBorderColor()
        {
            // A missing color opens the picker at the default color, and a blank returned color
            // leaves the current one unchanged.
            await ViewModelService.ShowColorSelectDialog("Couleur bordure", BorderConfig.BorderColor ?? "#FFFFFFFF", (dialogResult, color) =>
            {
                if (dialogResult && !string.IsNullOrWhiteSpace(color))
                {
                    BorderConfig.BorderColor = color;
                }
            });
        }
        #endregion
        #region SelectBackColor

        [RelayCommand]
        private async Task SelectBackColor()
        {
            await ViewModelService.ShowColorSelectDialog("Couleur fond", BorderConfig.BackColor ?? "#FFFFFFFF", (dialogResult, color) =>
            {
                if (dialogResult && !string.IsNullOrWhiteSpace(color))
                {
                    BorderConfig.BackColor = color;
                }
            });
        }
        #endregion

        #region SelectCornerRadius

        [RelayCommand]
        private async Task SelectCornerRadius()
        {
            // Corner radius is offered only as these fixed values and is stored as the chosen
            // item's string Value.
            var choiceItems = new ChoiceItem[]
            {
                new ChoiceItem { Name = "0", Value = "0"   },
                new ChoiceItem { Name = "5", Value = "5"  },
                new ChoiceItem { Name = "10", Value = "10"  },
                new ChoiceItem { Name = "20", Value = "20"   },
                new ChoiceItem { Name = "25", Value = "25"   },
                new ChoiceItem { Name = "50", Value = "50"   },
                new ChoiceItem { Name = "100", Value = "100"   },
            };

            await ViewModelService.ShowChoiceDialog("Choisir l'arrondi", string.Empty, string.Empty, choiceItems, 1, (bool? dialogResult, ChoiceItem choice) =>
            {
                // A cancelled dialog, no choice or a choice with a null value leaves the current
                // radius unchanged.
                if (dialogResult == true && choice != null && choice.Value != null)
                {
                    BorderConfig.CornerRadius = choice.Value;
                }
            });
        }
        #endregion

        #region SelectHeight

        [RelayCommand]
        private async Task SelectHeight()
        {

            await ViewModelService.ShowNumberInputDialog("Hauteur", "Entrer la hauteur", Convert.ToString(BorderConfig.Height ?? 0), false, false, false, (bool? dialogResult, double? value) =>
            {
                if (dialogResult == true)
                {
                    // Like the width inputs, the value is truncated to an int, and 0 is shown when
                    // no height is set.
                    BorderConfig.Height = (int)value.Value;
                }
            });
        }
        #endregion

        #region SelectWidth

        [RelayCommand]
        private async Task SelectWidth()
        {

            await ViewModelService.ShowNumberInputDialog("Largeur", "Entrer la largeur", Convert.ToString(BorderConfig.Width ?? 0), false, false, false, (bool? dialogResult, double? value) =>
            {
                if (dialogResult == true)
                {
                    BorderConfig.Width = (int)value.Value;
                }
            });
        }
        #endregion
        #region GoBackward
        [RelayCommand]
        private async Task GoBackward()
        {
            // The dialog always reports true because edits were already applied, so there is
            // nothing to copy back.
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true);
        }
        #endregion

        #endregion
    }
}
