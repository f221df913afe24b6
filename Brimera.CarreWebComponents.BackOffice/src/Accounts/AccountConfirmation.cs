using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice.Accounts;

internal static class AccountConfirmation {
    public static MarkupString Lines(params string[] lines) {
        // Each line is encoded before joining, so only the inserted breaks are live markup;
        // ["a<b", "c"] gives "a&lt;b<br />c".
        string html = string.Join("<br />", lines.Select(System.Net.WebUtility.HtmlEncode));
        return new MarkupString(html);
    }
}
