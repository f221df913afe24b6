/*
 * Checks ActionCatalog lookups on a two-gesture catalog: a suggestion offers a gesture when it
 * begins with its title, a redirect takes the text after the title as the term, and Find looks up
 * by tool.
 */
using Brimera.CarreWebComponents.Agent.Components;
using Brimera.ZalneRex.Agent.Contracts;
using Xunit;

namespace Brimera.Tests.KioskAgent;

public class ActionCatalogTests
{
    /// <summary>
    /// Only the tool and title differ between gestures, and every other field is fixed.
    /// </summary>
    private static ActionDeclaration Gesture(string tool, string title) =>
        new(tool, title, "Produits", "", ActionEntity.Product, [new ActionParameter("produit_id")], "Quel produit ?", "", []);

    private static readonly IReadOnlyList<ActionDeclaration> S_Catalog =
        [Gesture("prix", "Modifier un prix"), Gesture("stock", "Modifier le stock")];

    [Fact]
    public void A_suggestion_that_begins_with_a_title_offers_that_gesture()
    {
        // Case and trailing punctuation are ignored, but the text must begin with the title; a
        // question that only contains it offers nothing.
        Assert.Equal("stock", ActionCatalog.Offered(S_Catalog, "modifier LE STOCK !")?.Tool);
        Assert.Null(ActionCatalog.Offered(S_Catalog, "Comment modifier un prix ?"));
    }

    [Fact]
    public void A_redirect_carries_the_words_after_the_title_as_the_term()
    {
        // The words after the title and colon, trimmed, become the term.
        var (gesture, term) = ActionCatalog.RedirectFor(S_Catalog, "Modifier un prix : Café crème")!.Value;

        Assert.Equal("prix", gesture.Tool);
        Assert.Equal("Café crème", term);
    }

    [Fact]
    public void Find_takes_the_gesture_by_its_tool_and_nothing_for_an_unknown_one()
    {
        Assert.Equal("Modifier le stock", ActionCatalog.Find(S_Catalog, "stock")?.Title);
        Assert.Null(ActionCatalog.Find(S_Catalog, "cloture"));
        Assert.Null(ActionCatalog.Find(S_Catalog, null));
    }
}
