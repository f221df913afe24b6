/*
 * Edits a sales location decoration in a MudBlazor dialog. OnInitialized copies the decoration's
 * image, text and colours into private fields that the markup binds to, and SaveAsync writes those
 * fields onto a copy that it passes to the Save callback. The dialog closes with an Ok result only
 * when Save returns null; otherwise the error appears in a snackbar and the dialog stays open.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

/// <summary>
/// A dialog to set an image and/or text for a <see cref="SalesLocationDecoration"/> (MudBlazor).
/// </summary>
[Microsoft.AspNetCore.Authorization.Authorize]
public partial class SalesLocationDecorationDialog
{
  #region Variables - Localization


  #endregion
  #region Variables


  [Microsoft.AspNetCore.Components.CascadingParameter]
  IMudDialogInstance MudDialog { get; set; } = default!;

  [Microsoft.AspNetCore.Components.Inject]
  ISnackbar Snackbar { get; set; } = default!;

  #endregion
  #region Parameters

  /// <summary>
  /// The decoration to modify.
  /// </summary>
  [Microsoft.AspNetCore.Components.Parameter, Microsoft.AspNetCore.Components.EditorRequired]
  public SalesLocationDecoration Decoration { get; set; } = default!;

  /// <summary>
  /// The method to call to save a decoration (returning null when OK or an error message when failed).
  /// </summary>
  [Microsoft.AspNetCore.Components.Parameter, Microsoft.AspNetCore.Components.EditorRequired]
  public Func<SalesLocationDecoration, Task<string?>> Save { get; set; } = default!;

  /// <summary>
  /// Working values edited by the dialog; the Decoration parameter itself is not modified here.
  /// </summary>
  string _Image = string.Empty;
  string _Text = string.Empty;
  string? _BackColor;
  string? _ForeColor;

  /// <summary>
  /// Image names offered for selection; ImageUrl turns each into a png path, e.g. "Vegetable64"
  /// gives .../images/plan/Vegetable64.png.
  /// </summary>
  internal static readonly string[] S_Images =
  [
    "Plante0164",
    "Plante0264",
    "Plante0364",
    "Vegetable64",
    "Vegetable128",
  ];

  internal static string ImageUrl(string image)
    => $"_content/Brimera.CarreWebComponents.BackOffice/images/plan/{image}.png";

  protected override void OnInitialized()
  {
    _Image = Decoration.ImageSource ?? string.Empty;
    _Text = Decoration.Text ?? string.Empty;
    _BackColor = Decoration.BackColor;
    _ForeColor = Decoration.ForeColor;
  }

  #endregion
  #region Command

  bool _Busy;

  /// <summary>
  /// Saving needs a non-empty image or text that is not only whitespace, and is blocked while a
  /// save is already running.
  /// </summary>
  bool CanSave => !_Busy && ((_Image.Length > 0) || !string.IsNullOrWhiteSpace(_Text));

  async Task SaveAsync()
  {
    _Busy = true;
    try
    {
      // The serialize/deserialize round trip builds a separate object, so a failed save leaves the
      // bound Decoration unchanged.
      SalesLocationDecoration decoration = ObjectHelper.DeserializeObject<SalesLocationDecoration>(ObjectHelper.SerializeObject(Decoration, false), false);
      decoration.ImageSource = _Image;
      decoration.Text = _Text.Trim();
      decoration.BackColor = _BackColor ?? string.Empty;
      decoration.ForeColor = _ForeColor ?? string.Empty;
      string? error = await Save(decoration);
      if (error is not null)
        Snackbar.Add(error, Severity.Error);
      else
        MudDialog.Close(DialogResult.Ok(true));
    }
    finally
    {
      // Reset in finally so the save command becomes available again even if Save throws.
      _Busy = false;
    }
  }

  #endregion
}
