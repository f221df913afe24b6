// Stand-in for the Brimera API server, which is not in this code: the routes the back office's tools call (the
// manager's time tracking, the keyboards a user may be given, the establishment's settings, the Z report list),
// answered from what is kept.
using Brimera.Objects.Api.Universal;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private void MapBackOffice()
    {
        Crud("UserTask", "/UserTask/UserTask/");
        Map("/UserTask/UserTasks/", call => call.Ok(new JArray(UserTasks(call.Object))));
        Map("/ProductPage/ProductPages", call => call.Ok(new JArray(_Store.All("ProductPage")
            .Where(page => (int)Number(page["PageType"]) == (int)Number(call.Object["ProductPageTypeValue"])))));
        Map("/SystemConfigurationState/BusinessEntitySystemConfigurationState", call => call.Ok(EntityStates()
            .FirstOrDefault(state => Is(Text(state, "SystemConfigurationItemCode"), call.Id("SystemConfigurationState")))));
        Map("/SystemConfigurationState/BusinessEntitySystemConfigurationStates", call => call.Ok(new JArray(EntityStates())));
        Map("/SystemConfigurationState/SystemConfigurationState", SaveState);
        Map("/ZReport/CashDrawerReports", call => call.Ok(new JArray(CashDrawerReports(call.Object))));
    }

    /// <summary>The tasks of a user (all users when none is named) begun in the window, of the status asked.</summary>
    private IEnumerable<JObject> UserTasks(JObject filter)
    {
        DateTime? from = Date(filter["BeginDateMin"]), to = Date(filter["BeginDateMax"]);
        return _Store.All("UserTask").Where(task =>
            (string.IsNullOrEmpty(Text(filter, "AffectedUserLogin")) || Is(Text(task, "AffectedUserLogin"), Text(filter, "AffectedUserLogin")))
            && (from is not { Year: > 1 } || Date(task["BeginDate"]) >= from)
            && (to is not { Year: > 1 } || Date(task["BeginDate"]) <= to)
            && (filter["TaskStatus"] is not { Type: JTokenType.Integer } status || Number(task["TaskStatusValue"]) == (int)status)
            && (filter["ValidationStatus"] is not { Type: JTokenType.Integer } validation || Number(task["ValidationStatusValue"]) == (int)validation))
            .OrderBy(task => Date(task["BeginDate"]));
    }

    /// <summary>The establishment's settings: those kept for no machine in particular.</summary>
    private IEnumerable<JObject> EntityStates() => _Store.All("SystemConfigurationState")
        .Where(state => !Guid.TryParse(Text(state, "PosMachineId"), out Guid machine) || machine == Guid.Empty);

    /// <summary>One setting per machine (or establishment) and item: a save replaces the one kept.</summary>
    private ApiResponse SaveState(Call call)
    {
        JObject state = call.Object;
        state["SystemConfigurationStateId"] = _Store.All("SystemConfigurationState")
            .FirstOrDefault(kept => Is(Text(kept, "SystemConfigurationItemCode"), Text(state, "SystemConfigurationItemCode"))
                && Is(Text(kept, "PosMachineId"), Text(state, "PosMachineId")))?["SystemConfigurationStateId"];
        JObject saved = _Store.Put("SystemConfigurationState", state);
        saved.Remove("SystemConfigurationStateId");
        return call.Ok(saved);
    }

    /// <summary>
    /// The Z reports kept, of a month (or the whole year when Month is -1) and of a drawer (all when none is
    /// named), dated as the back office dates them: archived, else closed, else last changed.
    /// </summary>
    private IEnumerable<JObject> CashDrawerReports(JObject filter)
    {
        int year = (int)Number(filter["Year"]), month = (int)Number(filter["Month"]);
        return _Store.All("CashDrawerReport").Where(report =>
            (Date(report["ArchivedDate"]) ?? Date(report["ClosedDate"]) ?? Date(report["xModifiedDate"])) is { } date
            && date.Year == year && (month == -1 || date.Month == month)
            && (string.IsNullOrEmpty(Text(filter, "CashDrawerCode")) || Is(Text(report, "CashDrawerCode"), Text(filter, "CashDrawerCode"))));
    }
}
