/*
 * A dialog for bulk-editing the sales location items of one room at a time. Each Row keeps the
 * item as loaded and a deep copy that holds the edits. The user checks rows, and AssignAsync
 * writes one prompted value into the copy of every checked row. SaveChangesAsync then sends each
 * modified row to PlanTableSave, either before switching rooms or before closing. The shared _Busy
 * flag blocks assigning and saving until loading ends and while a save is running.
 */
#nullable disable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

[Authorize]
public partial class SalesLocationItemsBulkDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; }

    [Inject]
    private ConfigApiService ConfigApi { get; set; }

    [Inject]
    private SalesLocationItemApiService SalesLocationItemApi { get; set; }



    /// <summary>
    /// These rows are shown before the configuration loads, and they are merged into _AllItems so
    /// that they stay listed even if the configuration lacks them.
    /// </summary>
    [Parameter]
    public IReadOnlyList<SalesLocationItem> Items { get; set; } = Array.Empty<SalesLocationItem>();

    [Parameter]
    public IReadOnlyList<SalesType> SalesTypes { get; set; } = Array.Empty<SalesType>();

    // Profils d’impression disponibles.
    [Parameter]
    public IReadOnlyList<PreparationProfil> Profils { get; set; } = Array.Empty<PreparationProfil>();

    /// <summary>
    /// When this is null, a new location is built from the first item's SalesLocationId, or from
    /// Guid.Empty when Items is empty.
    /// </summary>
    [Parameter]
    public SalesLocation Location { get; set; }

    private SalesLocation _Location = new();
    private List<SalesLocation> _Rooms = new();
    private List<SalesLocationItem> _AllItems = new();
    private List<Row> _Rows = new();
    /// <summary>
    /// Holds the SalesLocationItemId of each checked row; SelectRoom clears it so that no check
    /// refers to a row that is not shown.
    /// </summary>
    private readonly HashSet<Guid> _Checked = new();
    /// <summary>
    /// Set once any save returns a new object, and passed back to the caller when the dialog
    /// closes.
    /// </summary>
    private bool _Changed;
    /// <summary>
    /// Starts true so that AssignAsync and SaveChangesAsync do nothing until OnInitializedAsync has
    /// finished.
    /// </summary>
    private bool _Busy = true;

    // Champs assignables, dans l’ordre d’affichage des boutons.
    private static readonly string[] S_Fields = { "Square", "Type", "Image", "Profile", "Capacity", "Height", "Width" };

    // Copie profonde : on modifie la copie, pas l’original.
    private static SalesLocationItem Copy(SalesLocationItem item)
        => ObjectHelper.DeserializeObject<SalesLocationItem>(ObjectHelper.SerializeObject(item, false), false);

    protected override async Task OnInitializedAsync()
    {
        _Location = Location ?? new() { SalesLocationId = Items.FirstOrDefault()?.SalesLocationId ?? Guid.Empty };
        _Rooms = new List<SalesLocation> { _Location };
        _AllItems = Items.ToList();
        _Rows = Items.OrderBy(i => i.Name, StringComparer.CurrentCultureIgnoreCase)
            .Select(i => new Row(i)).ToList();

        ApiResult<ConfigObject> Result = await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.Structure });

        if (Result is { IsSuccess: true, Data: { SalesLocations: { } SalesLocations } } && SalesLocations.Any())
        {
            _Rooms = SalesLocations.ToList();

            // Adds the current location if the configuration lacks it, so that the First lookup
            // below always finds it.
            if (_Rooms.All(r => r.SalesLocationId != _Location.SalesLocationId))
            {
                _Rooms.Add(_Location);
            }

            _Rooms = _Rooms.OrderBy(r => r.OrderIndex).ToList();

            if (Result.Data.SalesLocationItems is { } AllTables)
            {
                // Config items come first in the Concat, so for a duplicate id DistinctBy keeps
                // the config version; Items only fill the gaps.
                _AllItems = AllTables.Concat(Items).DistinctBy(i => i.SalesLocationItemId).ToList();
            }

            // Rebuilds the rows from _AllItems filtered to this room, replacing the rows first
            // built from Items.
            SelectRoom(_Rooms.First(r => r.SalesLocationId == _Location.SalesLocationId));
        }
        else if (Result is { IsSuccess: false })
        {
            // A successful result with no sales locations shows no message and keeps the rows
            // built from Items.
            Snackbar.Add(ApiMessages.ForDisplay(Result.ErrorMessage) ?? L["LoadFailed"], Severity.Error);
        }

        _Busy = false;
    }

    // N’affiche que les tables de la salle sélectionnée.
    private void SelectRoom(SalesLocation room)
    {
        _Location = room;
        _Checked.Clear();
        _Rows = _AllItems.Where(i => i.SalesLocationId == room.SalesLocationId)
            .OrderBy(i => i.Name, StringComparer.CurrentCultureIgnoreCase)
            .Select(i => new Row(i)).ToList();
    }

    /// <summary>
    /// False for an empty list, so the select-all box never shows as checked when there are no
    /// rows.
    /// </summary>
    private bool AllChecked => _Rows.Count > 0 && _Checked.Count == _Rows.Count;

    private void SelectAll(bool on)
    {
        _Checked.Clear();

        if (on)
        {
            _Checked.UnionWith(_Rows.Select(r => r.Edited.SalesLocationItemId));
        }
    }

    private void Check(Guid id, bool on)
    {
        if (on) _Checked.Add(id); else _Checked.Remove(id);
    }

    // Libellé d’une image du catalogue : même forme que dans le select d’une ligne.
    private string ImageLabel(string image)
    {
        if (string.IsNullOrEmpty(image))
        {
            return L["DecorationNoImage"];
        }

        foreach (string Shape in PlanImages.S_Shapes)
        {
            foreach (string Color in PlanImages.S_Colors)
            {
                // A catalog table image has the form "V4/Table" followed by a shape and then a
                // color, and its label is built from both keys.
                if (image == $"V4/Table{Shape}{Color}")
                {
                    return $"{L["Shape" + Shape]} {L["TblColor" + Color]}";
                }
            }
        }

        // image[3..] drops the "V4/" prefix, so "V4/" plus an entry o yields the key "Img" + o; an
        // unknown image is shown as its raw path.
        return PlanImages.S_Others.Any(o => image == $"V4/{o}") ? L["Img" + image[3..]] : image;
    }

    // Dialogue de saisie d’une valeur, appliquée aux lignes cochées.
    private async Task AssignAsync(string field)
    {
        if (_Busy || _Checked.Count == 0)
        {
            return;
        }

        DialogParameters<BulkValuePrompt> Parameters = new()
        {
            { x => x.Field, field },
            { x => x.SalesTypes, SalesTypes },
            { x => x.Profils, Profils }
        };

        IDialogReference DialogRef = await DialogService.ShowAsync<BulkValuePrompt>(string.Empty, Parameters, new DialogOptions
        {
            MaxWidth = MaxWidth.Large,
            FullWidth = true,
            CloseOnEscapeKey = true
        });

        DialogResult Result = await DialogRef.Result;

        // Stops when the prompt is cancelled or returns anything other than a BulkValue.
        if (Result is not { Canceled: false, Data: BulkValuePrompt.BulkValue Value })
        {
            return;
        }

        // Only rows that are both shown and checked are changed, and only their Edited copies;
        // nothing is sent until SaveChangesAsync.
        foreach (Row R in _Rows.Where(r => _Checked.Contains(r.Edited.SalesLocationItemId)))
        {
            SalesLocationItem T = R.Edited;

            switch (field)
            {
                case "Square":
                    // A null text becomes an empty group.
                    T.Group = Value.Text?.Trim() ?? string.Empty;
                    break;
                case "Type":
                    // A null TypeId or Number leaves the field unchanged, whereas Image and
                    // Profile take Text as given, even when it is null.
                    if (Value.TypeId is Guid Type) T.SalesTypeId = Type;
                    break;
                case "Image":
                    T.ImageSource = Value.Text;
                    break;
                case "Profile":
                    T.ProfilId = Value.Text;
                    break;
                case "Capacity":
                    if (Value.Number is int Capacity) T.Capacity = Capacity;
                    break;
                case "Height":
                    if (Value.Number is int Height) T.Height = Height;
                    break;
                case "Width":
                    if (Value.Number is int Width) T.Width = Width;
                    break;
            }
        }
    }

    // On sauvegarde avant de changer de salle.
    private async Task ChangeRoomAsync(Guid id)
    {
        // Choosing the current room does nothing, and a failed save keeps both the current room
        // and its unsaved edits.
        if (id != _Location.SalesLocationId && await SaveChangesAsync())
        {
            SelectRoom(_Rooms.First(r => r.SalesLocationId == id));
        }
    }

    private async Task BackAsync()
    {
        if (await SaveChangesAsync())
        {
            // The dialog closes only after every modified row has saved, and it returns whether
            // anything changed.
            MudDialog.Close(DialogResult.Ok(_Changed));
        }
    }

    // Enregistre les lignes modifiées une à une, compteur dans le snackbar.
    private async Task<bool> SaveChangesAsync()
    {
        // Prevents a second save from starting while one is in progress, and makes the callers
        // treat this as a failure.
        if (_Busy)
        {
            return false;
        }

        _Busy = true;
        int Count = 0;

        try
        {
            foreach (Row R in _Rows.Where(r => r.Modified))
            {
                (string Message, SalesLocationItem Saved) = await PlanTableSave.RunAsync(SalesLocationItemApi, R.Original, R.Edited);

                // A new object replaces the original both in _AllItems and in the row, and marks
                // the dialog changed even when a message follows.
                if (!ReferenceEquals(Saved, R.Original))
                {
                    _AllItems[_AllItems.FindIndex(i => i.SalesLocationItemId == Saved.SalesLocationItemId)] = Saved;
                    R.Original = Saved;
                    _Changed = true;
                }

                // Stops at the first error, so later rows stay modified and unsaved; returning
                // false cancels the room change or the close.
                if (Message is not null)
                {
                    Snackbar.Add(R.Edited.Name + " : " + Message, Severity.Error);
                    return false;
                }

                // A fresh copy of the saved item makes Modified false again for this row.
                R.Edited = Copy(Saved);
                Count++;
            }

            if (Count > 0)
            {
                // For example, three rows saved pass 3 to the BulkApplied text.
                Snackbar.Add(L["BulkApplied", Count], Severity.Success);
            }

            return true;
        }
        finally
        {
            // Clears the flag even when a save throws.
            _Busy = false;
        }
    }

    /// <summary>
    /// Pairs the item as last loaded or saved with an editable deep copy, so changes can be
    /// detected and kept apart from the shared list.
    /// </summary>
    private sealed class Row
    {
        public Row(SalesLocationItem original)
        {
            Original = original;
            Edited = Copy(original);
        }

        public SalesLocationItem Original { get; set; }

        public SalesLocationItem Edited { get; set; }

        /// <summary>
        /// Compares only these eight fields; a difference in any other field does not mark the row
        /// for saving.
        /// </summary>
        public bool Modified
            => Edited.Name != Original.Name
            || Edited.Group != Original.Group
            || Edited.SalesTypeId != Original.SalesTypeId
            || Edited.ImageSource != Original.ImageSource
            || Edited.ProfilId != Original.ProfilId
            || Edited.Capacity != Original.Capacity
            || Edited.Height != Original.Height
            || Edited.Width != Original.Width;
    }
}
