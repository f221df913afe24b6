/*
 * Shows a page for choosing several items: the constructor binds the given view model and passes
 * it the result callback, and each checkbox change has the view model recount the selection.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace SelvoLio.Views;

public partial class MultiSelectionDialog : ContentPage
{
    public MultiSelectionDialog(MultiSelectionDialogModel viewModel, System.Action<bool?, List<SelectableItem>> callback)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Set before Loaded() so the callback is already in place while the view model loads.
        viewModel.Callback = callback;
        viewModel.Loaded();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
    
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    /// <summary>
    /// 個別チェックボックスの状態変更時のハンドラ
    /// 選択件数の表示を更新する
    /// </summary>
    private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var viewModel = (MultiSelectionDialogModel)BindingContext;
        viewModel.RefreshSelectedCount();
    }
}
