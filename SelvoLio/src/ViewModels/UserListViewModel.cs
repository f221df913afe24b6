/*
 * Backs a user list page. RefreshUsers rebuilds Users from UserService by applying the active,
 * name and role filters and hiding system users. Changes to ActiveOnly and NameFilter reload the
 * list through the generated change hooks. RoleFilter has no such hook, so SelectRoleFilter calls
 * RefreshUsers itself. The commands open keyboard, choice and user-form dialogs through
 * ViewModelService and set IsEnabled to false while a dialog is open.
 */
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class UserListViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// RefreshUsers clears and refills this same instance, so bindings on the collection see
        /// each reload without the property being reassigned.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<UserModel> _Users = new();

        [ObservableProperty]
        private bool _ActiveOnly = true;     
        /// <summary>
        /// A change from the dialog or from a binding reloads the list with the new value.
        /// </summary>
        partial void OnActiveOnlyChanged(bool oldValue, bool newValue)
        {
            RefreshUsers(newValue);
        }

        [ObservableProperty]
        private bool _IsAllSelected = false;
        /// <summary>
        /// This only reaches rows that exist now. RefreshUsers creates new UserModel objects, and
        /// those do not get this value from here.
        /// </summary>
        partial void OnIsAllSelectedChanged(bool value)
        {
            foreach (var userModel in Users)
            {
                userModel.IsSelected = value; // Set IsSelected to the value of the checkbox
            }
        }

        /// <summary>The user cards carry a selection box (IsAllSelected checks them all).</summary>
        public bool CanSelectUser => true;

        [ObservableProperty]
        private string _NameFilter = string.Empty;

        /// <summary>
        /// Every change to the text, such as each keystroke, triggers a full reload from
        /// UserService.
        /// </summary>
        partial void OnNameFilterChanged(string oldValue, string newValue)
        {
            RefreshUsers(ActiveOnly);
        }

        /// <summary>
        /// "Aucun" means no role filter. RefreshUsers and SelectRoleFilter compare against this
        /// exact literal, so a rename must change all three places.
        /// </summary>
        [ObservableProperty]
        private string _RoleFilter = "Aucun";

        [ObservableProperty]
        private decimal _TotalUser;

        [ObservableProperty]
        private Brimera.Objects.User _SelectedUser;

        [ObservableProperty]
        private bool _OptionsVisible = false;  

        // Constructor
        public UserListViewModel(ViewModelService viewModelService)
           : base(viewModelService)
        {
            
        }

        // ** Events
        public override void Loaded()
        {
            base.Loaded();
            RefreshUsers(ActiveOnly);
        }

        // ** Methods
        private void RefreshUsers(bool activeOnly)
        {            
            // The name filter is a case-insensitive substring match on Login, so "ad" matches
            // "Admin" and "cadre". The role filter needs a case-insensitive exact match with one
            // of the user's roles.
            Users.Clear();
            List<Brimera.Objects.User> selectedUsers = ViewModelService.UserService.GetUsers(activeOnly);
            if(!string.IsNullOrWhiteSpace(NameFilter))
            {
                selectedUsers = selectedUsers.Where(u => u.Login.Contains(NameFilter, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            if (RoleFilter != "Aucun")
            {
                selectedUsers = selectedUsers.Where(u => u.UserRoles.Any(r => string.Equals(r, RoleFilter, StringComparison.OrdinalIgnoreCase))).ToList();
            }
            foreach(var user in selectedUsers)
            {
                // System users are removed after filtering, so they never appear and are not
                // counted.
                if(user.IsSystem == false)
                {
                    UserModel uModel = new UserModel(user);
                    Users.Add(uModel);
                }
               
            }
            // The total is taken after every filter, so it counts the rows shown, not the stored
            // users.
            TotalUser = Users.Count;
        }

        [RelayCommand]
        async Task ExportPDF(Action<bool?>? callback)
        {
            try
            {
                // Create filename 
                string filename = $"CarreTAB_HistoriquePointage_{DateTime.Now:ddddMMMMyyyy}_{DateTime.Now:HHmmss}.pdf";

                // The filename uses the current culture's day and month names plus a time stamp,
                // so two exports in the same second get the same name.
                string appDataPath = System.IO.Path.Combine(FileSystem.Current.AppDataDirectory, filename);
                List<Brimera.Objects.User> usersLog= new List<Brimera.Objects.User>();
                foreach(UserModel user in Users)
                {
                    usersLog.Add(user.User);
                }
                // The callback gets true once OpenPdfAsync returns and false if an exception
                // escapes. OpenPdfAsync catches its own errors, though, so a failed launch still
                // reports true.
                await OpenPdfAsync(appDataPath);
                callback?.Invoke(true);

            }
            catch (Exception ex)
            {
                callback?.Invoke(false);
            }
        }
        /// <summary>
        /// Exceptions from Launcher are swallowed, so a caller cannot tell whether the file opened.
        /// </summary>
        public async Task OpenPdfAsync(string filePath)
        {
            try
            {
                await Launcher.OpenAsync(new OpenFileRequest
                {
                    File = new ReadOnlyFile(filePath)
                });
            }
            catch (Exception ex)
            {
                
            }
        }

        [RelayCommand]
        async Task AddUser()
        {
            IsEnabled = false;
            await ViewModelService.ShowKeyboard("Entrer nouvel utilisateur", string.Empty, string.Empty, async  (dialogResult, value) =>
            {
                // Cancelling the keyboard re-enables the page and adds nothing.
                if (dialogResult != true)
                {
                    IsEnabled = true;
                    return;
                }
               
                // Duplicates are looked for among the rows shown now and among all stored users,
                // whatever the active or role filter shows.
                if (Users.Any(u => u.User.Login == value) || ViewModelService.UserService.GetUsers(false).Any(u => u.Login == value))
                {
                    await ViewModelService.DisplayInformationAsync("Attention nom déjà utilisé");
                    IsEnabled = true;
                }
                else
                {
                    // The login "ADMIN" gets a fixed Guid and every other login gets a new one.
                    // The password is a random non-negative integer below int.MaxValue, written as
                    // text.
                    UserModel uModel = new UserModel(
                        new User() { UserId = value == "ADMIN"? Guid.Parse("00000000-0000-0000-0000-000000000001"): Guid.NewGuid(), Login = value, IsSystem = false, IsActive = true, Password = System.Security.Cryptography.RandomNumberGenerator.GetInt32(int.MaxValue).ToString(), ImageSource = "User3",UserApplications = EUserApplication.SalesManagement ,UserRoles = { Role.User } });
                    Users.Add(uModel);
                    // The row is added before the form opens. The form's callback then rebuilds
                    // Users from UserService, so the row shown afterwards depends on what the
                    // store returns.
                    await EditUser(uModel);
                    TotalUser = Users.Count;
                    // IsEnabled is restored on this branch and after the duplicate message.
                    IsEnabled = true;
                }
            });
        }



        [RelayCommand]
        async Task SelectRoleFilter()
        {
            // Roles are offered under their Name, and "Aucun" is appended last so the filter can
            // be cleared.
            IEnumerable<ChoiceItem> choices = ViewModelService.RoleService.GetRoles().Select(role => new ChoiceItem
            {
                Name = role.Name,
                Value = role.Name,
                Tag = role,
            });
            // Add "Aucun" option at the end
            choices = choices.Append(new ChoiceItem { Name = "Aucun", Value = "Aucun", Tag = RoleFilter });

            if (!choices.Any())
                return;
            await ViewModelService.ShowChoiceDialog("Choisir un role", "", RoleFilter, choices, 1,
                (dialogResult, choice) =>
                {
                    if (dialogResult == true && choice != null && choice.Value != null && choice.Tag != null)
                    {
                        // The display names "Administrateur" and "Utilisateur" are mapped to the
                        // role strings "Admin" and "User", which RefreshUsers compares against.
                        // Any other value, including "Aucun", is stored as it is.
                        if(choice.Value == "Administrateur")
                        {
                            RoleFilter = "Admin";
                        }
                        else if (choice.Value == "Utilisateur")
                        {
                            RoleFilter = "User";
                        }
                        else
                        {
                            RoleFilter = choice.Value;
                        }
                        // This call is needed because setting RoleFilter does not reload the list
                        // by itself.
                        RefreshUsers(ActiveOnly);
                    }
                }
            );
        }

        [RelayCommand]
        async Task SelectActiveDialog()
        {
            IsEnabled = false;
            List<ChoiceItem> choices = new List<ChoiceItem>
            {
                new ChoiceItem { Value = "true", Name = "OUI" },
                new ChoiceItem { Value = "false", Name = "NON" }
            };
            // The current value is lowercased because bool.ToString gives "True", while the choice
            // Values are "true" and "false"; this lets the dialog preselect the current setting.
            await ViewModelService.ShowChoiceDialog("Afficher seulement actif ", string.Empty, ActiveOnly.ToString().ToLower(), choices, 1,
                    (dialogResult, value) =>
                    {
                        // IsEnabled is restored whether the dialog is confirmed or cancelled.
                        IsEnabled = true;
                        if (dialogResult == true && value != null)
                        {
                            if (value.Value == "true")
                            {
                                // Setting ActiveOnly reloads the list through OnActiveOnlyChanged.
                                // Picking the value it already has raises no change, so nothing is
                                // reloaded.
                                ActiveOnly = true;
                            }
                            else
                            {
                                ActiveOnly = false;
                            }
                        }
                    }
                );
        }
        
        [RelayCommand]
        async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        [RelayCommand]
        void ShowOptions()
        {
            // Each call flips the options panel between shown and hidden.
            OptionsVisible = OptionsVisible ? false : true;
        }

        [RelayCommand]
        async Task EditUser(UserModel selectedUserModel)
        {
            IsEnabled = false;
            if(selectedUserModel == null)
            {
                return;
            }

            // The callback reloads the list whatever dialogResult is, so the list is also reloaded
            // when the form is closed without saving.
            await ViewModelService.ShowUserFormDialog("Paramètre : " + selectedUserModel.User.Login,selectedUserModel.User,            
                (dialogResult, value) =>
                {
                    
                    RefreshUsers(ActiveOnly);
                    IsEnabled = true;
                }
            );
            
        }
       

        [RelayCommand]
        async Task GoToRoleList()
        {
            // Navigation goes to the route named "RoleListView".
            await ViewModelService.GotoAsync("RoleListView", true);
        }

    }
}
