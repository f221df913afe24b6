/*
 * Backs a dialog that edits one User. Loaded fills the role list and a working list of planning
 * entries, and the commands edit user fields through number, time and choice dialogs. Save,
 * cancel, delete and copy go to UserService through CallApiAsync, which offers a retry prompt on
 * failure. The planning entry list is written back into User.UserPlanning only when Valid runs.
 * Callback tells the opener how the dialog ended, and the five IsXSelected flags follow CurrentTab
 * for tab-bound views.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class UserFormDialogModel : BaseBusinessDialogViewModel
{
    /// <summary>
    /// Holds the tab index behind CurrentTab. It starts at the enum default, Property, so
    /// IsPropertySelected is true before any tab is chosen.
    /// </summary>
    private TabSelection _currentTab;
    /// <summary>
    /// Set once in the constructor and never reassigned. The matching private properties below only
    /// read these fields.
    /// </summary>
    private readonly UserService _UserService;
    private readonly RoleService _RoleService;
    private readonly ProductPageService _ProductPageService;

    private UserService UserService => _UserService;
    private RoleService RoleService => _RoleService;
    private ProductPageService ProductPageService => _ProductPageService;

    /// <summary>
    /// The generated VerticalOptions property is set once from AppDialogPreferences in the
    /// constructor.
    /// </summary>
    [ObservableProperty]
    LayoutOptions _VerticalOptions;

    /// <summary>
    /// Starts as an empty Role so bindings have an object before Loaded. RefreshRoles and
    /// SelectRole then replace it with a real entry from Roles.
    /// </summary>
    [ObservableProperty]
    Role _SelectedRole;

    [ObservableProperty]
    User _User;

    [ObservableProperty]
    bool _OptionsVisible;

    /// <summary>
    /// Starts true, and nothing in this class changes it.
    /// </summary>
    [ObservableProperty]
    bool _IsImageSelected = true;

    [ObservableProperty]
    string _Title;

    /// <summary>
    /// RefreshRoles clears and refills this collection rather than replacing it, so views bound to
    /// Roles keep the same instance.
    /// </summary>
    [ObservableProperty] ObservableCollection<Role> _Roles = new();

    /// <summary>
    /// This is the working list for the planning tab. Loaded fills it from User.UserPlanning, and
    /// AddService and DeleteService change only this collection until Valid copies it back.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<PlanningEntry> _PlanningEntries = new();


    /// <summary>
    /// Represents the tabs for vmUserForm
    /// </summary>
    public enum TabSelection { Property, Rights, Customization, Hourly, Other }

    /// <summary>
    /// Assigns the backing fields directly, so no change notifications fire here. Loading data from
    /// the services waits until Loaded.
    /// </summary>
    public UserFormDialogModel(ViewModelService viewModelService, UserService userService, RoleService roleService, ProductPageService productPageService, string title, User user) : base(viewModelService)
    {
        _UserService = userService;
        _RoleService = roleService;
        _ProductPageService = productPageService;
        _User = user;
        _SelectedRole = new();
        _Title = title;
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    public override void Loaded()
    {
        // The base hook runs first. Then the roles are loaded, and the planning entries are
        // wrapped in a new collection, which needs User.UserPlanning to be non-null.
        base.Loaded();
        RefreshRoles();
        PlanningEntries = new ObservableCollection<PlanningEntry>(User.UserPlanning.PlanningEntries);
    }

    /// <summary>
    /// When GetRoles returns null, Roles stays empty and SelectedRole keeps its previous value.
    /// When several roles match MainRoleId, the last one wins.
    /// </summary>
    private void RefreshRoles()
    {
        Roles.Clear();
        var roles = RoleService.GetRoles();
        if (roles != null)
        {
            foreach (var role in roles)
            {
                Roles.Add(role);

                if (User.MainRoleId == role.RoleId)
                    SelectedRole = role;
            }
        }
    }

    public TabSelection CurrentTab
    {
        get => _currentTab;
        set
        {
            // Raises PropertyChanged only on a real change, so choosing the tab that is already
            // open notifies nothing through this setter.
            if (_currentTab != value)
            {
                _currentTab = value;
                OnPropertyChanged();
            }
        }
    }

    [RelayCommand]
    public void SelectTab(string name)
    {
        // The name must parse to a TabSelection. For example, "Rights" selects the Rights tab, and
        // a string that does not parse leaves the tab unchanged. The five flags are computed
        // properties with no notification of their own, so each one is raised by hand after the
        // change.
        if (Enum.TryParse(name, out TabSelection selection))
        {
            CurrentTab = selection;
            OnPropertyChanged(nameof(IsPropertySelected));
            OnPropertyChanged(nameof(IsRightsSelected));
            OnPropertyChanged(nameof(IsHourlySelected));
            OnPropertyChanged(nameof(IsOtherSelected));
            OnPropertyChanged(nameof(IsCustomizationSelected));
        }
    }

    public bool IsPropertySelected => CurrentTab == TabSelection.Property;
    public bool IsRightsSelected => CurrentTab == TabSelection.Rights;
    public bool IsCustomizationSelected => CurrentTab == TabSelection.Customization;
    public bool IsHourlySelected => CurrentTab == TabSelection.Hourly;
    public bool IsOtherSelected => CurrentTab == TabSelection.Other;

    /// <summary>
    /// Receives (true, User) after a save or copy, (false, User) after a cancel, (true, null) after
    /// a delete and (false, null) when a failed delete is abandoned.
    /// </summary>
    public Action<bool?, User> Callback { get; set; }

    [RelayCommand]
    private async Task Cancel()
    {
        // The service returns the user with its changes cancelled, and that user replaces User
        // before the dialog closes.
        await CallApiAsync(
            () => UserService.CancelChangesUserApiAsync(User),
            nameof(Cancel),
            async (data) =>
            {
                User = data;
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(false, User);
            },
            (errorMessage, error) => ConfirmRetryAbord(
                AppRes.ConfirmRetry,
                errorMessage,
                error,
                async (result) =>
                {
                    // True reruns the whole cancel call, and false closes the dialog and reports
                    // the current User unchanged. Any other result leaves the dialog open.
                    if (result == true)
                    {
                        await Cancel();
                    } else if (result == false)
                    {
                        await ViewModelService.CloseDialogAsync();
                        Callback?.Invoke(false, User);
                    }
                }
            ),
            isBusy: true,
            busyMessage: AppRes.Processing);
    }

    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private async Task Valid()
    {
        // The planning copy and the timestamp happen inside the API lambda, so each retry writes
        // the current entries and a fresh ModifiedDate. The returned data is ignored, and the
        // callback receives the local User.
        await CallApiAsync(
            () =>
            {
                User.UserPlanning.PlanningEntries = PlanningEntries.ToList();
                User.UserPlanning.ModifiedDate = DateTime.Now;

                return UserService.SaveUserApiAsync(User);

            }, nameof(Valid),
            async (data) =>
            {
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, User);
            },
            (errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry,
                errorMessage,
                error,
                autoRetry: false,
                async (result) =>
                {
                    // Only an explicit true retries. Otherwise the dialog stays open with its
                    // edits intact.
                    if (result == true)
                    {
                        await Valid();
                    }
                }),
                       
            isBusy: true,
            busyMessage: AppRes.Processing);
    }

    [RelayCommand]
    private async Task SelectPasswordKeyboard()
    {
        // The dialog opens on the current password. The value returned on confirm is stored
        // through ToString.
        await ViewModelService.ShowNumberInputDialog(
            "Entrez un nouveau mot de passe","", User.Password, false, false, false, (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                     User.Password = value.ToString() ?? "0";
            });
    }

    [RelayCommand]
    private async Task SelectIdSystemKeyboard()
    {
        // The current SystemId is shown as text, and the confirmed value is cast to int before it
        // is stored.
        await ViewModelService.ShowNumberInputDialog(
            "Identifiant systeme","", User.SystemId.ToString() ?? "0", false, false, false, (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                     User.SystemId = (int)(value.Value);
            });
    }

    [RelayCommand]
    private async Task SelectCodeKeyboard()
    {
        // The dialog opens empty rather than on the current AlternateId, so a confirmed entry
        // replaces the old code outright.
        await ViewModelService.ShowNumberInputDialog(
            "Entrez un code d'identification (Code barre ou Rfid)","", "", false, false, false, (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                     User.AlternateId = value.ToString() ?? "0";
            });
    }

    [RelayCommand]
    private async Task SelectKBC()
    {
        // Offers one choice per distinct PageType, tagged with the first page found for that type.
        // The enum name goes into Value so the callback can parse it back.
        var choices = ProductPageService.GetProductPages().DistinctBy(p => p.PageType).Select(productPage => new ChoiceItem()
        {
            Name = productPage.PageType.GetDisplayName(),
            Value = productPage.PageType.ToString(),
            Tag = productPage
        });


        string currentValue = null;
        if(User.Options.Kb != null)
        {
            // Kb is stored as an int and turned into the enum name so the dialog can preselect it.
            // An int with no matching member gives its number as text.
            currentValue = ((EProductPageType)User.Options.Kb).ToString();
        }
     
        await ViewModelService.ShowChoiceDialog("Choisir un clavier", "", currentValue, choices, 2,
            (dialogResult, choice) =>
        {
            if (dialogResult == true && choice != null && choice.Value != null)
            {
                // Value always comes from the same enum's ToString, so the parse round-trips back
                // to the stored int.
                var kbTypeValue = Enum.Parse<EProductPageType>(choice.Value);
                User.Options.Kb =  (int)kbTypeValue;
            }
        });
    }

    [RelayCommand]
    private async Task SelectMaxPendingSalesOrderCountKeyboard()
    {
        // The Tag carries the stored count. choice0 has a null Tag, which stores null, meaning
        // unlimited, while the others store their number, so "2 commandes" stores 2.
        ChoiceItem choice0 = new ChoiceItem() { Value = string.Empty, Name = "nombre de commande illimité", Tag = null };
        ChoiceItem choice1 = new ChoiceItem() { Value = "0", Name = "0 commande", Description="un code niveau 2 sera requis pour chaque nouvelle commande", Tag = 0 };
        ChoiceItem choice2 = new ChoiceItem() { Value = "1", Name = "1 commande ", Description = "un code niveau 2 sera requis à partir de la 2ième commande", Tag = 1 };
        ChoiceItem choice3 = new ChoiceItem() { Value = "2", Name = "2 commandes", Description = "un code niveau 2 sera requis à partir de la 3ième commande", Tag = 2 };
        ChoiceItem choice4 = new ChoiceItem() { Value = "3", Name = "3 commandes ", Description = "un code niveau 2 sera requis à partir de la 4ième commande", Tag = 3 };
        ChoiceItem choice5 = new ChoiceItem() { Value = "4", Name = "4 commandes", Description = "un code niveau 2 sera requis à partir de la 5ième commande", Tag = 4 };
        ChoiceItem choice7 = new ChoiceItem() { Value = "50", Name = "50 commandes", Description = "un code niveau 2 sera requis à partir de la 51ième commande", Tag = 50 };
        ChoiceItem choice8 = new ChoiceItem() { Value = "100", Name = "100 commandes", Description = "un code niveau 2 sera requis à partir de la 101ième commande", Tag = 100 };

        List<ChoiceItem> list = [ choice0, choice1, choice2, choice3, choice4, choice5, choice7, choice8 ];
        string currentValue = null;
        // When the count is null, currentValue stays null and no value is passed for preselection.
        if (User.Options.MaxPendingSalesOrderCount != null)
        {
            currentValue = User.Options.MaxPendingSalesOrderCount != null ? User.Options.MaxPendingSalesOrderCount.Value.ToString() : string.Empty;
        }

        await ViewModelService.ShowChoiceDialog("Choisir le nb max ", "", currentValue, list, 1,
            (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null )
                {
                    // The boxed int in the Tag, or null for choice0, unboxes through the nullable
                    // cast.
                    User.Options.MaxPendingSalesOrderCount = (int?)choice.Tag;
                }
            });
    }

    [RelayCommand]
    private async Task SelectRole()
    {
        // The preselected value is the first entry of UserRoles, not MainRoleId. It is null when
        // the user has no roles.
        var user_MainRoleId = User.UserRoles.FirstOrDefault();
        var choices = Roles.Select(role => new ChoiceItem()
        {
            Name = role.Name,
            Value = role.RoleId,
            Tag = role
        });

        // The Select is lazy, so Any builds at most one item. With no roles loaded, nothing is
        // shown.
        if (!choices.Any()) return;

        await ViewModelService.ShowChoiceDialog("Choisir un role", "", user_MainRoleId, choices, 1,
            (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null && choice.Value != null && choice.Tag!=null )
                {
                    // Clearing before adding leaves the user with exactly one role, the chosen
                    // RoleId. MainRoleId is not changed here.
                    User.UserRoles.Clear();
                    User.UserRoles.Add(choice.Value);
                    SelectedRole = (Role)choice.Tag;
                }
            });
    }

    [RelayCommand]
    private async Task SelectProfilImage()
    {
        // Builds twelve fixed avatars, user1 to user12, each shown through its .png image. Since
        // the range is fixed, the Any check below always passes.
        var choices = Enumerable.Range(1, 12).Select(i => new ChoiceItem()
        {
            Value = $"user{i}",
            ImageSource = $"user{i}.png"
        });

        if (!choices.Any()) return;

        await ViewModelService.ShowChoiceDialog("Choisir une image", "", choices.FirstOrDefault()?.ToString(), choices, 4,
            (dialogResult, choice) =>
            {
                if (dialogResult == true && choice?.ImageSource != null)
                {
                    // Stores the Value without its extension. For example, picking user3 stores
                    // "user3".
                    User.ImageSource = choice.Value;
                }
            });
    }

    [RelayCommand]
    private async Task DeleteUser()
    {
        await CallApiAsync(
            () => UserService.DeleteUserApiAsync(User),
            nameof(DeleteUser),
            async (data) =>
            {
                await ViewModelService.CloseDialogAsync();
                // A successful delete reports a null user, because the record no longer exists.
                Callback?.Invoke(true, null);
            },
            (errorMessage, error) => ConfirmRetryAbord(
                AppRes.ConfirmRetry,
                errorMessage,
                error,                
                async (result) =>
                {
                    if (result == true)
                    {
                        // True retries the delete, and false closes the dialog and reports
                        // failure. Any other result keeps the dialog open.
                        await DeleteUser();
                    } else if (result == false)
                    {
                        await ViewModelService.CloseDialogAsync();
                        Callback?.Invoke(false, null);
                    }
                }
            ),
            isBusy: true,
            busyMessage: AppRes.Processing);
    }

    [RelayCommand]
    private async Task DeleteService(PlanningEntry userPlanningModel)
    {
        // At least one planning entry must remain, so with a single entry the popup appears and no
        // confirmation is asked.
        if (PlanningEntries.Count == 1)
        {
            ViewModelService.ShowPopupAsync("Vous ne pouvez pas avoir 0 service", 2000, "#323232", "White");
            return;
        }
        await ViewModelService.ShowConfirmDialog(
            AppRes.Confirm,
            "Vous voulez supprimer ce service ?",
            null,
            AppRes.Cancel,
            AppRes.Ok,
            dialogResult =>
            {
                if (dialogResult == true)
                {
                    // Removes the entry from the working list only. The removal reaches the user
                    // when Valid copies the list back.
                    PlanningEntries.Remove(userPlanningModel);
                }
            });
        
    }

    [RelayCommand]
    private async Task AddService()
    {
        // Caps the list at four entries. With three entries a fourth is added, and at four the
        // popup refuses.
        if (PlanningEntries.Count >= 4)
        {
            ViewModelService.ShowPopupAsync("Vous ne pouvez pas avoir plus de 4 services", 2000, "#323232", "White");
            return;
        }
        PlanningEntries.Add(new PlanningEntry());
        ViewModelService.ShowPopupAsync("Service ajouté", 2000, "#323232", "White");
    }

    [RelayCommand]
    private void SelectMinHour(PlanningEntry planningEntries)
    {
        // Opens on the entry's current MinHour and writes the confirmed TimeSpan back into that
        // entry.
        ViewModelService.ShowTimeInputDialog(
          "Heure d'arrivée", string.Empty, planningEntries.MinHour, 1, (dialogResult, value) =>
          {
              if (dialogResult == true && value != null)
                  planningEntries.MinHour = (TimeSpan)value;
          }
      );
    }

    [RelayCommand]
    private async Task CopyUser() {
        // Creates a separate record with a new UserId and a suffixed Login, so "cashier" becomes
        // "cashier_COPY". UserRoles is copied into a new list, while UserApplications is assigned
        // as the same instance. Members not listed here, such as Options and UserPlanning, keep
        // what the User constructor gives them.
        User userCopy = new()
        {
            UserId = Guid.NewGuid(),
            Login = User.Login + "_COPY",
            AlternateId  = User.AlternateId ,
            SystemId  = User.SystemId ,
            Password  = User.Password ,
            Description  = User.Description ,
            GroupName  = User.GroupName ,
            ImageSource  = User.ImageSource ,
            IsSystem  = User.IsSystem ,
            IsActive  = User.IsActive ,
            UserRoles  = new(User.UserRoles) ,
            CreateDate  = DateTime.Now,
            ModifiedDate  = DateTime.Now,
            xModifiedDate  = DateTime.Now,
            UserApplications  = User.UserApplications,
            xUserApplicationFlag = User.xUserApplicationFlag ,
	        xUserApplicationRoleFlag = User.xUserApplicationRoleFlag ,
	        xRoleFlag1  =  User.xRoleFlag1 ,
	        xOther_RoleFlag  = User.xOther_RoleFlag ,
	        xSP_RoleFlag  = User.xSP_RoleFlag ,
	        PlanningValue = User.PlanningValue

        };
        await CallApiAsync(
            () => UserService.SaveUserApiAsync(userCopy),
            nameof(CopyUser),
            async (data) =>
            {
                await ViewModelService.CloseDialogAsync();
                // The callback receives the original User, not the copy.
                Callback?.Invoke(true, User);
            },
            (errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry,
                errorMessage,
                error,
                autoRetry: false,
                async (result) =>
                {
                    if (result == true)
                    {
                        // A retry reruns CopyUser from the start, so each attempt builds a copy
                        // with a new UserId and new dates.
                        await CopyUser();
                    }
                }),
            isBusy: true,
            busyMessage: AppRes.Processing);
    }

    [RelayCommand]
    private void SelectMaxHour(PlanningEntry planningEntries)
    {
        // Works like SelectMinHour but edits the entry's MaxHour.
        ViewModelService.ShowTimeInputDialog(
          "Heure de départ", string.Empty, planningEntries.MaxHour, 1, (dialogResult, value) =>
          {
              if (dialogResult == true && value != null)
                  planningEntries.MaxHour = (TimeSpan)value;
          }
      );
    }

    [RelayCommand]
    private void SelectHourlyRate(PlanningEntry planningEntries)
    {
        // The current rate is shown as text, and the confirmed value is cast to decimal.
        ViewModelService.ShowNumberInputDialog(
          "Taux horaire", string.Empty, planningEntries.HourlyRate.ToString(), false, false, false, (dialogResult, value) =>
          {
              if (dialogResult == true && value != null)
                  planningEntries.HourlyRate =  (decimal)value;
          }
      );
    }

    [RelayCommand]
    private void ToggleDay1(PlanningEntry planningEntries)
    {
        // Each day flag has its own command so every toggle can bind separately. Each call flips
        // that one flag on the given entry.
        planningEntries.Day1 = !planningEntries.Day1;
    }

    [RelayCommand]
    private void ToggleDay2(PlanningEntry planningEntries)
    {
        // Flips Day2 on the given entry.
        planningEntries.Day2 = !planningEntries.Day2;
    }

    [RelayCommand]
    private void ToggleDay3(PlanningEntry planningEntries)
    {
        // Flips Day3 on the given entry.
        planningEntries.Day3 = !planningEntries.Day3;
    }

    [RelayCommand]
    private void ToggleDay4(PlanningEntry planningEntries)
    {
        // Flips Day4 on the given entry.
        planningEntries.Day4 = !planningEntries.Day4;
    }

    [RelayCommand]
    private void ToggleDay5(PlanningEntry planningEntries)
    {
        // Flips Day5 on the given entry.
        planningEntries.Day5 = !planningEntries.Day5;
    }

    [RelayCommand]
    private void ToggleDay6(PlanningEntry planningEntries)
    {
        // Flips Day6 on the given entry.
        planningEntries.Day6 = !planningEntries.Day6;
    }

    [RelayCommand]
    private void ToggleDay7(PlanningEntry planningEntries)
    {
        // Flips Day7 on the given entry.
        planningEntries.Day7 = !planningEntries.Day7;
    }
}
