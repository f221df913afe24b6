/*
 * Renders the order-entry screen by building its render tree by hand. The root is a CSS grid
 * holding a header bar, the renamed-keyboard label and the cart list. Below the cart come either
 * the category tabs, product keyboard and quantity bar or, when the cart fills the screen, a
 * footer of action buttons. All data comes from the PosOrderViewModel parameter, and taps either
 * run its commands or raise the parent's callbacks. The only local state is the quantity bar's
 * visibility, read from and written back to the settings service. The root's class list picks
 * which grid-template-rows rule of the embedded stylesheet applies.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pad;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Components.Pending;
using SelvoLio.Views.PosHost.Theming;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost
{
	/// <summary>
	/// L'écran de vente (clavier de saisie), la « page A » du Pad : en-tête couleur table/total, panier,
	/// rangée d'onglets de catégories à la couleur des pages, puis clavier des produits.
	/// </summary>
	public class PadSaisie : ComponentBase
	{
		/// <summary>
		/// Read on every render for totals, tabs, product items and busy state, and handed on
		/// unchanged to PadCartList and PadQtyBar, so those children see the same view model.
		/// </summary>
		[Parameter][EditorRequired] public PosOrderViewModel Vm { get; set; } = null!;
		/// <summary>Ouvre le menu.</summary>
		[Parameter] public EventCallback OnMenu { get; set; }
		/// <summary>Ouvre la recherche d'article.</summary>
		[Parameter] public EventCallback OnSearch { get; set; }
		/// <summary>Appui long sur une ligne du panier.</summary>
		[Parameter] public EventCallback<PosSalesOrderItemModel> OnLongPress { get; set; }
		/// <summary>Le panier occupe tout l'écran : onglets et clavier laissent la place à la barre du bas.</summary>
		[Parameter] public bool IsCartFull { get; set; }
		/// <summary>
		/// Raised by a tap on the total cell, by the f+/f- swipes and by nothing else here; the
		/// parent is expected to flip IsCartFull, which this component never changes itself.
		/// </summary>
		[Parameter] public EventCallback OnToggleFull { get; set; }

		/// <summary>
		/// Passed to PadProductKeyboard as Columns, separately from the view model's own
		/// ProductColumns, which goes in as FlowColumns.
		/// </summary>
		[Parameter] public int KeyboardColumns { get; set; } = 5;
		/// <summary>
		/// Besides being passed as Style, this decides Dense: any value other than the enum's zero
		/// value makes the keyboard dense.
		/// </summary>
		[Parameter] public EPadKeyboardStyle GridStyle { get; set; } = EPadKeyboardStyle.Pad;
		/// <summary>
		/// Written as the root's inline style, where the stylesheet reads --pad-cart-fr,
		/// --pad-page-h and --pad-grid-fr with fallbacks of 1fr, 38px and 2fr. An empty string
		/// leaves every fallback in force, so the cart gets one third of the shared height.
		/// </summary>
		[Parameter] public string LayoutVariables { get; set; } = string.Empty;

		/// <summary>
		/// Whether the quantity bar row is shown. It only takes effect while the cart is not full,
		/// through the psa-qty root class.
		/// </summary>
		private bool _QtyBar;

		[Inject] private Brimera.Objects.Services.BusinessServices.ISettingsService Settings { get; set; } = null!;
		/// <summary>
		/// The setting is read once at initialisation; after that the component keeps its own copy
		/// and only writes the setting back.
		/// </summary>
		protected override void OnInitialized() => _QtyBar = Settings.ShowNumPad;
		/// <summary>
		/// Flips the local flag and stores the new value in the setting in one assignment, so the
		/// choice outlives this component.
		/// </summary>
		private void ToggleQtyBar() => Settings.ShowNumPad = _QtyBar = !_QtyBar;

		/// <summary>
		/// Balayage du clavier, relayé par le champ caché <c>data-kb-sync</c> : « p+ » / « p- » changent de page
		/// de produits, « f+ » passe le panier en plein écran et « f- » le rabat.
		/// </summary>
		private void KeyboardSwipe(ChangeEventArgs e)
		{
			// A null value or any string other than the four codes falls through and does nothing.
			switch (e.Value?.ToString())
			{
				// Page swipes only act when PadGestures.SwipePages allows them; the view model
				// moves one product page forward (+1) or back (-1).
				case "p+": if (PadGestures.SwipePages) Vm.SwipeProductPage(1); break;
				case "p-": if (PadGestures.SwipePages) Vm.SwipeProductPage(-1); break;
				// The IsCartFull checks make the swipes directional: f+ only opens the full cart
				// and f- only closes it, so a repeated swipe never toggles back.
				case "f+": if (PadGestures.SwipeFull && !IsCartFull) OnToggleFull.InvokeAsync(); break;
				case "f-": if (PadGestures.SwipeFull && IsCartFull) OnToggleFull.InvokeAsync(); break;
			}
		}

		/// <summary>
		/// Forwarded to the product keyboard as HideImages.
		/// </summary>
		[Parameter] public bool HideKeyboardImages { get; set; }

		/// <summary>Le bouton « RECL. » (réclamation du niveau suivant) n'est pas proposé.</summary>
		private bool ClaimLevel => false;
		/// <summary>
		/// Built from the next level to request; it is only used where ClaimLevel is true.
		/// </summary>
		private string ClaimLabel
			=> "RECL. " + SalesOrderDetailLevel.GetLevelDisplayName(Vm.NextLevelToRequest, true);

		/// <summary>
		/// Vente immédiate (codes de type de vente « LIM » et « DIR ») : l'en-tête propose « Régler » à la place
		/// d'« Envoyer ».
		/// </summary>
		private bool IsImmediateSale
		{
			get
			{
				// A null sales type yields a null code and so counts as not immediate.
				switch (Vm.CurrentSalesType?.Code)
				{
					case "LIM":
					case "DIR":
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>« 2 cv » quand le nombre de couverts est affiché (Vm.IsGuestCountVisible), « cv » sans couvert, vide sinon.</summary>
		private string Guests
			=> Vm.IsGuestCountVisible
				? (Vm.OpSalesOrder?.SalesOrder?.GuestCount is int count && count > 0 ? $"{count} cv" : "cv")
				: string.Empty;

		/// <summary>Style (couleur de fond et, si définie, de texte) d'un onglet de catégorie.</summary>
		private static string TabStyle(PosProductPageModel tab)
		{
			// Both colours go through PadStyle.Color. A null result, or a nine-character value
			// ending in "00", is treated as no colour.
			var fond = PadStyle.Color(tab.BackColor);
			var texte = PadStyle.Color(tab.TextColor);
			// A missing text colour only drops the color rule, but a missing background drops the
			// whole style, text colour included. The tab then keeps the stylesheet's paper
			// background and ink colour.
			var couleurTexte = texte is null || (texte.Length == 9 && texte.EndsWith("00"))
				? string.Empty : $"color:{texte};";
			return fond is null || (fond.Length == 9 && fond.EndsWith("00")) ? string.Empty
				: $"background:{fond};{couleurTexte}";
		}

		/// <summary>Un bouton de barre (quatre numéros de séquence à partir de <paramref name="seq"/>).</summary>
		private static void BarButton(RenderTreeBuilder builder, int seq, PadBarButton.EKind kind, string label, EventCallback onClick)
		{
			// Uses exactly seq to seq+3, so callers space their BarButton calls four apart (43,
			// 47, 51 and 99, 104, 109, 113, 117) to keep sequence numbers unique.
			builder.OpenComponent<PadBarButton>(seq);
			builder.AddComponentParameter(seq + 1, "Kind", kind);
			builder.AddComponentParameter(seq + 2, "Label", label);
			builder.AddComponentParameter(seq + 3, "OnClick", onClick);
			builder.CloseComponent();
		}

		/// <summary>Un onglet de catégorie (cinq numéros de séquence à partir de <paramref name="seq"/>).</summary>
		private void CategoryTab(RenderTreeBuilder builder, int seq, PosProductPageModel tab)
		{
			// Takes seq to seq+4. Within a loop every tab reuses the same numbers, which suits
			// sibling elements of one repeated template.
			builder.OpenElement(seq, "button");
			// Concatenating null gives "psa-cat " for an unselected tab and "psa-cat on" for the
			// selected one; the .on rule adds bold text and a blue bottom border.
			builder.AddAttribute(seq + 1, "class", "psa-cat " + (tab.IsSelected ? "on" : null));
			builder.AddAttribute(seq + 2, "style", TabStyle(tab));
			// The closure captures this tab, and the command receives the tab itself as its
			// parameter.
			builder.AddAttribute(seq + 3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => tab.ItemTouchCommand.Execute(tab)));
			builder.AddContent(seq + 4, tab.Name);
			builder.CloseElement();
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// The root grid. Its children must stay in the order header, keyboard label, cart,
			// tabs, sub-tabs, keyboard and quantity bar (or header, keyboard label, cart, footer),
			// because the grid rows are assigned by position.
			builder.OpenElement(0, "div");
			// Each missing class contributes null, so the list can hold extra spaces. For example,
			// a cart that is not full, with the quantity bar on and sub-pages present, gives "psa
			// psa-qty psa-sub"; a full cart gives "psa psa-full  ".
			builder.AddAttribute(1, "class", "psa " + (IsCartFull ? "psa-full" : null)
				+ " " + (!IsCartFull && _QtyBar ? "psa-qty" : null)
				+ " " + (!IsCartFull && Vm.SubProductPageModels.Count > 0 ? "psa-sub" : null));
			builder.AddAttribute(2, "style", LayoutVariables);

			// Being type hidden, this input is not rendered as a box and takes no grid row. It
			// exists only so that swipe codes put into it reach KeyboardSwipe through its change
			// event.
			builder.OpenElement(3, "input");
			builder.AddAttribute(4, "type", "hidden");
			builder.AddAttribute(5, "data-kb-sync");
			builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, KeyboardSwipe));
			builder.CloseElement();
			builder.AddMarkupContent(7, "\r\n\r\n    ");

			// En-tête : menu, table et couverts, total, envoi ou règlement.
			builder.OpenElement(8, "header");
			// The stylesheet splits this bar into four equal columns (menu, table, total and one
			// action button), so exactly one BarButton is emitted below.
			builder.AddAttribute(9, "class", "psa-bar");

			builder.OpenElement(10, "button");
			builder.AddAttribute(11, "class", "psa-menu");
			builder.AddAttribute(12, "aria-label", PadRes.Menu);
			builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnMenu));
			builder.AddMarkupContent(14, "<svg width=\"28\" height=\"28\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M3 6h18v2H3zM3 11h18v2H3zM3 16h18v2H3z\"></path></svg>");
			builder.CloseElement();
			builder.AddMarkupContent(15, "\r\n\r\n        ");

			builder.OpenElement(16, "div");
			builder.AddAttribute(17, "class", "psa-table");
			builder.AddAttribute(18, "role", "button");
			// The table cell's background follows the order's status colour; the sales order may
			// be null here, since the access uses ?.
			builder.AddAttribute(19, "style", "background:" + PadPendingColors.Status(Vm.OpSalesOrder?.SalesOrder));
			// Tapping the table name or guest count runs the guest-count command with no
			// parameter.
			builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ChangeGuestCountCommand.Execute(null)));
			builder.OpenElement(21, "b");
			builder.AddContent(22, PadSalesTypeLabel.OrderName(Vm.OpSalesOrder?.SalesOrder?.DisplayName));
			builder.CloseElement();
			builder.AddMarkupContent(23, "\r\n            ");
			builder.OpenElement(24, "span");
			builder.AddContent(25, Guests);
			builder.AddContent(26, " ");
			builder.OpenElement(27, "i");
			builder.AddAttribute(28, "class", "psa-tarif");
			// A new converter is created on each render. It maps the current price type's Id to a
			// colour string using the invariant culture, and the price type's Code is shown in
			// that colour.
			builder.AddAttribute(29, "style", "color:" + new SelvoLio.Converters.PriceTypeToColorConverter().Convert(Vm.CurrentPriceType.Id, typeof(string), null!, System.Globalization.CultureInfo.InvariantCulture));
			builder.AddAttribute(30, "title", Vm.CurrentPriceType.Name);
			builder.AddContent(31, Vm.CurrentPriceType.Code);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(32, "\r\n\r\n        ");

			builder.OpenElement(33, "div");
			builder.AddAttribute(34, "class", "psa-total");
			builder.AddAttribute(35, "role", "button");
			// Tapping the total toggles the full-screen cart through the parent.
			builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnToggleFull));
			builder.OpenElement(37, "span");
			builder.AddContent(38, "TOTAL ");
			builder.AddContent(39, SystemConfig.CurrencySign);
			builder.CloseElement();
			builder.AddMarkupContent(40, "\r\n            ");
			builder.OpenElement(41, "strong");
			// The "N2" format uses the current culture: two decimals with group separators, so
			// 1234.5 shows as "1,234.50" under an English culture.
			builder.AddContent(42, Vm.TotalDue.ToString("N2"));
			builder.CloseElement();
			builder.CloseElement();

			// Immediate sales (LIM, DIR), and any sale when no preparation is set up, offer
			// Settle; otherwise the header offers Send, which sends the order and leaves the
			// screen.
			if (IsImmediateSale || !AppHost.HasPreparation)
				BarButton(builder, 43, PadBarButton.EKind.Settle, PadRes.Settle.ToUpperInvariant(),
					EventCallback.Factory.Create(this, () => Vm.PayCommand.Execute(null)));
			else if (ClaimLevel)
				BarButton(builder, 47, PadBarButton.EKind.Send, ClaimLabel,
					EventCallback.Factory.Create(this, () => Vm.ClaimLevelCommand.ExecuteAsync(Vm.NextLevelToRequest)));
			else
				BarButton(builder, 51, PadBarButton.EKind.Send, PadRes.Send.ToUpperInvariant(),
					EventCallback.Factory.Create(this, () => Vm.SendAndExitCommand.ExecuteAsync(null)));
			// Closes the header. Only one of the three BarButton branches ran, so the numbers 43
			// to 54 are partly unused on each render.
			builder.CloseElement();
			builder.AddMarkupContent(55, "\r\n\r\n    ");

			builder.OpenElement(56, "div");
			builder.AddAttribute(57, "class", "psa-kb");
			// An empty name leaves this div empty, and its auto-height grid row collapses to zero.
			builder.AddContent(58, Vm.RenamedKeyboardName);
			builder.CloseElement();
			builder.AddMarkupContent(59, "\r\n\r\n    ");

			// The cart always renders, in compact mode; search and long-press taps inside it
			// bubble straight up to the parent's callbacks.
			builder.OpenComponent<PadCartList>(60);
			builder.AddComponentParameter(61, "Vm", Vm);
			builder.AddComponentParameter(62, "Compact", true);
			builder.AddComponentParameter(63, "OnSearch", EventCallback.Factory.Create(this, OnSearch));
			builder.AddComponentParameter(64, "OnLongPress", EventCallback.Factory.Create<PosSalesOrderItemModel>(this, OnLongPress));
			builder.CloseComponent();

			// With a full cart, the whole block numbered 65 to 95 is left out of the tree and the
			// footer numbered 96 to 120 takes its place.
			if (!IsCartFull)
			{
				// Onglets de catégories, sous-pages, clavier des produits et barre de quantité.
				builder.OpenElement(65, "nav");
				builder.AddAttribute(66, "class", "psa-cats");
				builder.OpenElement(67, "button");
				builder.AddAttribute(68, "class", "psa-find");
				builder.AddAttribute(69, "aria-label", PadRes.Search);
				builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSearch));
				builder.AddMarkupContent(71, "<svg width=\"18\" height=\"18\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2.5\" aria-hidden=\"true\"><circle cx=\"10.5\" cy=\"10.5\" r=\"6.5\"></circle>\r\n                    <path d=\"M15.5 15.5 L21 21\"></path></svg>");
				builder.CloseElement();
				// The search button is always the first item of the tab row, followed by one
				// CategoryTab per product page.
				foreach (var tab in Vm.ProductPageModels)
					CategoryTab(builder, 72, tab);
				builder.CloseElement();

				// This condition matches the psa-sub root class above, which adds a second
				// tab-height grid row only when this nav exists.
				if (Vm.SubProductPageModels.Count > 0)
				{
					builder.OpenElement(77, "nav");
					builder.AddAttribute(78, "class", "psa-cats psa-subs");
					foreach (var sub in Vm.SubProductPageModels)
						CategoryTab(builder, 79, sub);
					builder.CloseElement();
				}

				builder.OpenComponent<PadProductKeyboard>(84);
				builder.AddComponentParameter(85, "Items", Vm.ProductItemModels);
				builder.AddComponentParameter(86, "SwipeKinds", PadGestures.Kinds);
				builder.AddComponentParameter(87, "Style", GridStyle);
				builder.AddComponentParameter(88, "Columns", KeyboardColumns);
				builder.AddComponentParameter(89, "FlowColumns", Vm.ProductColumns);
				// Dense tracks GridStyle instead of a separate parameter, so changing GridStyle
				// also changes density.
				builder.AddComponentParameter(90, "Dense", GridStyle != default(EPadKeyboardStyle));
				builder.AddComponentParameter(91, "HideImages", HideKeyboardImages);
				builder.CloseComponent();

				// The quantity bar is always rendered in this branch; Visible carries the flag,
				// and its grid row height comes from the psa-qty class.
				builder.OpenComponent<PadQtyBar>(92);
				builder.AddComponentParameter(93, "Vm", Vm);
				builder.AddComponentParameter(94, "Visible", _QtyBar);
				builder.AddComponentParameter(95, "OnToggle", EventCallback.Factory.Create(this, ToggleQtyBar));
				builder.CloseComponent();
			}
			else
			{
				// Panier plein écran : retour, note, régler et envoyer.
				builder.OpenElement(96, "footer");
				builder.AddAttribute(97, "class", "pos-foot pos-foot4");
				// A null value makes Blazor omit the attribute, so the downward-swipe marker is
				// only present when full-screen swipes are enabled.
				builder.AddAttribute(98, "data-kb-swipe-down", PadGestures.SwipeFull ? "1" : null);
				BarButton(builder, 99, PadBarButton.EKind.Back, PadRes.Back.ToUpperInvariant(),
					EventCallback.Factory.Create(this, () => Vm.GoBackwardToActionsCommand.Execute(null)));
				builder.AddMarkupContent(103, "\r\n            ");
				BarButton(builder, 104, PadBarButton.EKind.Note, "NOTE",
					EventCallback.Factory.Create(this, () => Vm.PrintNoteCommand.ExecuteAsync(null)));
				builder.AddMarkupContent(108, "\r\n            ");
				// In the footer, Settle is offered for every sale type, unlike the header.
				BarButton(builder, 109, PadBarButton.EKind.Settle, PadRes.Settle.ToUpperInvariant(),
					EventCallback.Factory.Create(this, () => Vm.PayCommand.Execute(null)));
				if (ClaimLevel)
					BarButton(builder, 113, PadBarButton.EKind.Send, ClaimLabel,
						EventCallback.Factory.Create(this, () => Vm.ClaimLevelCommand.ExecuteAsync(Vm.NextLevelToRequest)));
				else if (AppHost.HasPreparation)
					BarButton(builder, 117, PadBarButton.EKind.Send, PadRes.Send.ToUpperInvariant(),
						EventCallback.Factory.Create(this, () => Vm.SendAndExitCommand.ExecuteAsync(null)));
				builder.CloseElement();
			}

			// The busy overlay is the last child of the root and appears only while the view model
			// reports it is busy.
			if (Vm.IsBusy)
			{
				builder.OpenComponent<PadBusy>(121);
				builder.AddComponentParameter(122, "Message", Vm.BusyMessage);
				builder.CloseComponent();
			}
			builder.CloseElement();
			builder.AddMarkupContent(123, "\r\n\r\n");
			// The stylesheet is emitted as markup after the root on every render. Its class rules
			// are not scoped to this component, so other elements using the same class names also
			// pick them up.
			builder.AddMarkupContent(124, Css);
		}

		private const string Css = "<style>\r\n"
			+ "    /* Quatre rangées : en-tête | panier | onglets | grille. Les trois dernières se règlent par PadAppearanceConfig\r\n"
			+ "       (--pad-cart-fr, --pad-page-h, --pad-grid-fr), posées en ligne sur la racine par LayoutVariables ; sans réglage,\r\n"
			+ "       le panier prend un tiers de l'espace partagé. --pad-tile-h : 56 px, la hauteur de touche de l'ancien CarrePAD. */\r\n"
			+ "    .psa {\r\n"
			+ "        --pad-tile-h: 56px;\r\n"
			+ "        position: relative;\r\n"
			+ "\r\n"
			+ "        /* Contexte d'empilement propre : sans lui, le z-index de l'onglet de la barre de quantité (PadQtyBar) l'élève au-dessus de tous les écrans posés sur la saisie (plan de salle, ventes terminées…). */\r\n"
			+ "        z-index: 0;\r\n"
			+ "        display: grid;\r\n"
			+ "        grid-template-rows: 50px auto var(--pad-cart-fr, 1fr) var(--pad-page-h, 38px) var(--pad-grid-fr, 2fr) var(--psa-qty-h, 0px);\r\n"
			+ "        height: 100%;\r\n"
			+ "        background: var(--pad-paper, #fff);\r\n"
			+ "    }\r\n"
			+ "\r\n"
			+ "    .psa-full { grid-template-rows: 50px auto 1fr auto; }\r\n"
			+ "\r\n"
			+ "    /* Quatre zones à 25 % : retour, note, régler, envoyer — boutons francs de même hauteur. Le SVG et le libellé sont en ligne, pas en flex (button, Chromium 80). */\r\n"
			+ "    /* Boutons arrondis (12 px, comme les menus du Pad), séparés par des marges et non un gap (Chromium 80) ; la barre dans une teinte claire pour qu'on les voie. */\r\n"
			+ "    /* Marges de la barre : 8 px de chaque côté, 6 px entre les boutons, et en bas au moins 8 px — davantage si l'appareil réserve une zone de sécurité (barre de gestes) :\r\n"
			+ "       rien n'est collé au bord de l'écran. Hauteur des boutons fixe (48 px). */\r\n"
			+ "    .pos-foot4 { box-sizing: border-box; align-items: stretch; padding: 6px 8px max(8px, env(safe-area-inset-bottom, 0px)); background: var(--pad-paper-2, #ececf0); }\r\n"
			+ "\r\n"
			+ "    .pos-foot4 .pb { flex: 1 1 0; width: auto; min-width: 0; height: 48px; margin: 0 3px; padding: 0 2px; }\r\n"
			+ "\r\n"
			+ "    .pos-foot4 .pb:first-child { margin-left: 0; }\r\n"
			+ "\r\n"
			+ "    .pos-foot4 .pb:last-child { margin-right: 0; }\r\n"
			+ "\r\n"
			+ "\r\n"
			+ "\r\n"
			+ "    /* Une rangée de plus, de la hauteur des onglets, pour la barre de sous-pages. */\r\n"
			+ "    .psa-sub { grid-template-rows: 50px auto var(--pad-cart-fr, 1fr) var(--pad-page-h, 38px) var(--pad-page-h, 38px) var(--pad-grid-fr, 2fr) var(--psa-qty-h, 0px); }\r\n"
			+ "\r\n"
			+ "    /* Barre de quantité affichée : une rangée de 40 px sous la grille. */\r\n"
			+ "    .psa-qty { --psa-qty-h: 40px; }\r\n"
			+ "\r\n"
			+ "    /* ── En-tête : quatre cases égales, comme la source ── */\r\n"
			+ "    /* Cellules arrondies (--pad-radius) et séparées par des marges, comme la barre du bas : tous les boutons de l'écran ont la même allure. */\r\n"
			+ "    .psa-bar {\r\n"
			+ "        height: 46px;\r\n"
			+ "        display: grid;\r\n"
			+ "        grid-template-columns: repeat(4, 1fr);\r\n"
			+ "        background: var(--pad-paper-2, #ececf0);\r\n"
			+ "        color: #fff;\r\n"
			+ "    }\r\n"
			+ "\r\n"
			+ "    .psa-bar > button, .psa-bar > div {\r\n"
			+ "        min-width: 0;\r\n"
			+ "        margin: 4px 2px;\r\n"
			+ "        padding: 0;\r\n"
			+ "        border: 0;\r\n"
			+ "        border-radius: var(--pad-radius, 12px);\r\n"
			+ "        font: inherit;\r\n"
			+ "        cursor: pointer;\r\n"
			+ "        touch-action: manipulation;\r\n"
			+ "    }\r\n"
			+ "\r\n"
			+ "    /* Le clavier renommé : sans texte, l'élément est vide et sa rangée mesure 0. Il tient sur une ligne, coupée par « … ». */\r\n"
			+ "    .psa-kb { padding: 0 8px; color: var(--pad-ink, #1e1e2e); font-size: 13px; font-weight: bold; line-height: 20px; }\r\n"
			+ "    .psa-kb { overflow: hidden; background: var(--pad-paper-2, #ececf0); white-space: nowrap; text-overflow: ellipsis; }\r\n"
			+ "\r\n"
			+ "    .psa-menu { background: #7f7f7f; color: #fff; }\r\n"
			+ "    .psa-menu svg { display: block; margin: 0 auto; fill: #fff; }\r\n"
			+ "\r\n"
			+ "    .psa-bar > :first-child { margin-left: 4px; }\r\n"
			+ "\r\n"
			+ "    .psa-bar > :last-child { margin-right: 4px; }\r\n"
			+ "\r\n"
			+ "    /* Table et couverts : la couleur de statut de la source, un bleu clair. */\r\n"
			+ "    .psa-table {\r\n"
			+ "        display: flex;\r\n"
			+ "        flex-direction: column;\r\n"
			+ "        align-items: center;\r\n"
			+ "        justify-content: space-between;\r\n"
			+ "        padding: 4px 2px !important;\r\n"
			+ "        color: #1e1e2e;\r\n"
			+ "        font-size: 15px;\r\n"
			+ "    }\r\n"
			+ "\r\n"
			+ "    .psa-tarif { font-style: normal; font-weight: bold; }\r\n"
			+ "\r\n"
			+ "    .psa-table b { max-width: 100%; overflow: hidden; font-weight: normal; white-space: nowrap; text-overflow: ellipsis; }\r\n"
			+ "\r\n"
			+ "    .psa-total {\r\n"
			+ "        display: flex;\r\n"
			+ "        flex-direction: column;\r\n"
			+ "        align-items: center;\r\n"
			+ "        justify-content: space-between;\r\n"
			+ "        padding: 4px 2px !important;\r\n"
			+ "        background: #000;\r\n"
			+ "        color: #00e000;\r\n"
			+ "    }\r\n"
			+ "\r\n"
			+ "    .psa-total span { font-size: 15px; }\r\n"
			+ "    .psa-total strong { font-size: 17px; font-weight: normal; }\r\n"
			+ "\r\n"
			+ "    /* ── Onglets de catégories : une ligne, défilante, colorée par page ── */\r\n"
			+ "    .psa-cats {\r\n"
			+ "        display: flex;\r\n"
			+ "        align-items: stretch;\r\n"
			+ "        overflow-x: auto;\r\n"
			+ "        background: var(--pad-paper-3, #e4e4ea);\r\n"
			+ "        white-space: nowrap;\r\n"
			+ "    }\r\n"
			+ "\r\n"
			+ "    .psa-cat, .psa-find {\r\n"
			+ "        flex: 0 0 auto;\r\n"
			+ "        margin: 2px 2px 2px 0;\r\n"
			+ "        padding: 0 12px;\r\n"
			+ "        border: 0;\r\n"
			+ "        border-bottom: 4px solid transparent;\r\n"
			+ "        border-radius: var(--pad-radius, 12px);\r\n"
			+ "        background: var(--pad-paper, #fff);\r\n"
			+ "        color: var(--pad-ink, #1e1e2e);\r\n"
			+ "        font: inherit;\r\n"
			+ "        font-size: 14px;\r\n"
			+ "        text-transform: uppercase;\r\n"
			+ "        cursor: pointer;\r\n"
			+ "        touch-action: manipulation;\r\n"
			+ "    }\r\n"
			+ "\r\n"
			+ "    .psa-cat { width: var(--pad-page-w, auto); }\r\n"
			+ "    .psa-cat.on { font-weight: bold; border-bottom-color: #4aa3df; }\r\n"
			+ "\r\n"
			+ "    /* Loupe : première case de la ligne, largeur fixe — --pad-page-w est celle d'un onglet. */\r\n"
			+ "    .psa-find { width: 40px; padding: 0; }\r\n"
			+ "    .psa-find svg { display: block; margin: 0 auto; }\r\n"
			+ "</style>";
	}
}
