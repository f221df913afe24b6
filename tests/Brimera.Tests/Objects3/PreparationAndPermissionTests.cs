/*
 * Covers permission resolution under role security, reading and building ESC/POS text, reversing a
 * ticket's content, and turning a planned document into a preparation holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services;
using Xunit;

namespace Brimera.Tests.Objects3;

public class PreparationAndPermissionTests
{
    [Fact]
    public void OpeningTheDrawerUnderRoleSecurityReadsTheCashDrawerApplicationFlag()
    {
        var context = new UserPermissionContext("store", useRoleSecurity: true);
        var user = new User { Login = "anna", UserRoles = new List<string>() };
        // Under role security, a user with no roles cannot open the drawer.
        Assert.False(UserPermissionResolver.Can(user, UserPermission.CanOpenCashDrawer, context));

        // The CashDrawer application bit alone grants the permission, with the role list still
        // empty.
        user.xUserApplicationRoleFlag = (int)EUserApplication.CashDrawer;
        Assert.True(UserPermissionResolver.Can(user, UserPermission.CanOpenCashDrawer, context));
    }

    [Fact]
    public void EscPosTextReadsBackTheDoubleSizeAndBoldOfALine()
    {
        // The line break splits the text into items, and each item takes its size and weight from
        // the sequences before its text.
        var items = EscPosText.ToTextItems("\u001B!\u0030\u001BE\u0001TABLE 4\n\u001B!\u0000Pizza");

        Assert.Equal(2, items.Count);
        Assert.Equal("TABLE 4", items[0].Text);
        Assert.Equal(EFontSize.DoubleWidthHeight, items[0].FontSize);
        Assert.Equal(EFontWeight.Bold, items[0].FontWeight);
        // The second line's own prefix sets its size back to Normal; its weight is not checked.
        Assert.Equal(EFontSize.Normal, items[1].FontSize);
    }

    [Fact]
    public void ItalicOnSendsEsc4WithOneAndItalicOffWithZeroAsBoldDoes()
    {
        // Each call returns the builder, so the calls chain; ToString gives the raw output.
        Assert.Equal("\u001B4\u0001Note\u001B4\u0000", new EscPos().ItalicOn().WriteRawText("Note").ItalicOff().ToString());
    }

    [Fact]
    public void AReversedTicketPrintsItsLinesBottomUpWithoutBlankLinesAndEndsWithAPartialCut()
    {
        var escPos = new EscPos().WriteRawText("TABLE 4").CrLf().WriteRawText("Pizza").CrLf().FeedAndPartialCut();

        escPos.ReverseAllContent();

        // Expected output: the INIT and charset prefix, then the lines in reverse order inside the
        // reverse block, then the partial cut last, outside the block.
        Assert.Equal(EscPos.INIT + EscPos.CHARSET_CP858 + EscPos.START_REVERSE_BLOCK + "Pizza\nTABLE 4\n\n\n\n" + EscPos.STOP_REVERSE_BLOCK + "\n\n\n\u001Bd\u0001\u001DV\u0001", escPos.ToString());
    }

    [Fact]
    public void APlannedDocumentBecomesOneOrderWithALevelPerLineLevel()
    {
        // The details are listed out of level order: level 1 first, then two at level 0.
        var document = new PlanifiedSalesOrderDocument
        {
            DocumentId = "doc-1",
            SalesOrder = new SalesOrder { CreateDate = new DateTime(2026, 12, 13, 11, 0, 0) },
            SalesOrderDetails = new List<SalesOrderDetail>
            {
                new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Level = 1, Name = "Tiramisu" },
                new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Level = 0, Name = "Pizza" },
                new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Level = 0, Name = "Salade" },
            }
        };

        // Default screen options.
        var holder = OrderPreparationSalesOrderHolderService.ConvertToOrderPreparationSalesOrderHolder(document, new PreparationPrinterOrderScreenOptions());

        // The document yields a single order, and its root is the document's own SalesOrder
        // instance.
        var order = Assert.Single(holder.OrderPreparationSalesOrders);
        Assert.Same(document.SalesOrder, holder.RootSalesOrder);
        // Levels come out ascending even though the level 1 detail was listed first.
        Assert.Equal(new[] { 0, 1 }, order.OrderPreparationSalesOrderLevels.Select(l => l.Level));
        // Level 0 holds both Pizza and Salade.
        Assert.Equal(2, order.OrderPreparationSalesOrderLevels[0].SalesOrderDetails.Count);
        // The document id is attached to the level 1 entry.
        Assert.Contains("doc-1", order.OrderPreparationSalesOrderLevels[1].OrderPreparationPrinterDocumentIds);
    }
}
