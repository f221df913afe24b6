/*
 * Drives the user and role forms inside the app through the shared fixture. Each test builds a
 * form model from the fixture's ViewModelService, acts through a command or a control of its
 * dialog, and reads the outcome from the same User or Role instance the form edits. The keyboard
 * tests start a command without awaiting it, poll the till host until its keyboard is open, then
 * close the keyboard with typed text so the command can finish.
 */
using Brimera.Objects;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.App.Jobs;

/// <summary>
/// The user form of the configuration's Utilisateurs: a badge code or a system identifier typed for a user, and
/// the schedule entries of its hourly tab; the role form: a right granted on a tab other than General and Sale.
/// </summary>
[Collection(AppCollection.Name)]
public class UserFormTests(AppFixture app)
{
    [Fact]
    public async Task IdentificationCode_Typed_IsKeptAsTheCode_AndLeavesThePassword()
    {
        // Bounds the polling loop: if the keyboard never opens, Task.Delay throws on cancellation
        // after 30 seconds instead of hanging.
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var host = app.ShowTill();
        // A password is set so the asserts can show the typed code goes to AlternateId and leaves
        // Password as it was.
        var user = new User { Login = "SERVEUR", Password = "1234" };
        var form = app.Run(s =>
        {
            var service = s.GetRequiredService<ViewModelService>();
            return new UserFormDialogModel(service, service.UserService, service.RoleService, service.ProductPageService, "Utilisateur", user);
        });

        // Discarded, not awaited: the command stays pending on the open keyboard until
        // CloseKeyboard answers it.
        _ = app.Run(_ => form.SelectCodeKeyboardCommand.ExecuteAsync(null));
        while (app.Run(_ => host.Keyboard) is null)
            await Task.Delay(20, cancel.Token);
        // Closes the keyboard with the flag true and the text 4711, which the asserts then find
        // stored as AlternateId.
        app.Run(_ => { host.CloseKeyboard(true, "4711"); return 0; });

        Assert.Equal("4711", user.AlternateId);
        Assert.Equal("1234", user.Password);
    }

    [Fact]
    public async Task SystemIdentifier_Typed_IsShownInItsField()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var host = app.ShowTill();
        var user = new User { Login = "SERVEUR", AlternateId = "4711" };
        var (form, page) = app.Run(s =>
        {
            var service = s.GetRequiredService<ViewModelService>();
            var model = new UserFormDialogModel(service, service.UserService, service.RoleService, service.ProductPageService, "Utilisateur", user);
            // The dialog binds its Entry fields to the model, so the typed value can be looked for
            // in its visual tree; the callback is left empty.
            return (model, new UserFormDialog(model, (_, _) => { }));
        });

        _ = app.Run(_ => form.SelectIdSystemKeyboardCommand.ExecuteAsync(null));
        while (app.Run(_ => host.Keyboard) is null)
            await Task.Delay(20, cancel.Token);
        app.Run(_ => { host.CloseKeyboard(true, "42"); return 0; });

        // The typed text must land twice: parsed as the number 42 in SystemId, and as the text 42
        // in one of the dialog's Entry fields.
        var texts = app.Run(_ => page.GetVisualTreeDescendants().OfType<Entry>().Select(entry => entry.Text).ToList());
        Assert.Equal(42, user.SystemId);
        Assert.Contains("42", texts);
    }

    [Fact]
    public void HourlyTab_ShowsEachScheduleEntryWithItsEditingControls()
    {
        var user = new User { Login = "SERVEUR" };
        var row = app.Run(s =>
        {
            var service = s.GetRequiredService<ViewModelService>();
            var form = new UserFormDialogModel(service, service.UserService, service.RoleService, service.ProductPageService, "Utilisateur", user);
            // Added before the dialog is built, so its list starts with this one entry.
            form.PlanningEntries.Add(new PlanningEntry { Name = "Midi" });
            var page = new UserFormDialog(form, (_, _) => { });
            var list = page.GetVisualTreeDescendants().OfType<CollectionView>().Single();
            // No rendered list creates rows here, so one row is built from the item template by
            // hand and bound to the entry; with no template the row list is empty and both asserts
            // fail.
            var view = list.ItemTemplate?.CreateContent() as View;
            if (view != null)
                view.BindingContext = form.PlanningEntries[0];
            return view?.GetVisualTreeDescendants().ToList() ?? [];
        });

        Assert.Contains(row.OfType<Entry>(), entry => entry.Text == "Midi");
        // The entry has only its Name set, yet its row shows 09:00 on a Button.
        Assert.Contains(row.OfType<Button>(), button => button.Text == "09:00");
    }

    [Fact]
    public void RoleForm_ProductsTab_GrantsProductManagement()
    {
        var role = new Role();
        var granted = app.Run(s =>
        {
            var service = s.GetRequiredService<ViewModelService>();
            var model = new RoleFormDialogModel(service, service.RoleService, "Profil", role);
            var dialog = new RoleFormDialog(model, (_, _) => { });
            model.SelectTab("Products");
            // The tab's switch is the one switch whose section and rows are all shown.
            var toggle = dialog.GetVisualTreeDescendants().OfType<Switch>().Single(IsShown);
            toggle.IsToggled = true;
            // Toggling the switch writes through to the role, so this read shows whether the right
            // was granted.
            return role.UserApplicationRole.ProductManagement;
        });

        Assert.True(granted);
    }

    /// <summary>
    /// Walks up from the element through its parents; any VisualElement on the way with IsVisible
    /// false hides it. An element without a hidden ancestor counts as shown.
    /// </summary>
    private static bool IsShown(Element element)
    {
        for (var e = element; e != null; e = e.Parent)
            if (e is VisualElement { IsVisible: false })
                return false;
        return true;
    }
}
