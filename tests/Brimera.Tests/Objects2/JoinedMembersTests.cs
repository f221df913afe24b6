/*
 * Checks several members on business objects: a switch stored as one bit of Product.xFlags,
 * Supplier's parsed config following its string, trimming of a free line's name, and
 * ObjectHelper's serialization options.
 */
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.Objects2;

public class JoinedMembersTests
{
    [Fact]
    public void SendStatusToReadyIsItsOwnBitOfTheProductFlags()
    {
        // xFlags starts at 1 so the test can check that the other bits are left alone.
        var product = new Product { xFlags = 1 };

        product.IsSendStatusToReady = true;
        Assert.True(product.IsSendStatusToReady);
        Assert.Equal(1 | (int)EProductFlags.IsSendStatusToReady, product.xFlags);

        product.IsSendStatusToReady = false;
        Assert.False(product.IsSendStatusToReady);
        // Clearing removes only that bit, leaving the original 1.
        Assert.Equal(1, product.xFlags);
    }

    [Fact]
    public void ASupplierListenerReadsTheNewMilaNorConfigWhenItsStringChanges()
    {
        // The config object is parsed from the serialized string.
        var supplier = new Supplier { MilaNorConfigString = MilaNorConfig.Serialize(new MilaNorConfig { Customer = "OLD" }) };
        Assert.Equal("OLD", supplier.MilaNorConfig.Customer);
        string seen = null;
        // The handler reads MilaNorConfig while the "MilaNorConfig" change is being raised, so the
        // property must already reflect the new string by then.
        supplier.PropertyChanged += (_, e) => { if (e.PropertyName == "MilaNorConfig") seen = supplier.MilaNorConfig.Customer; };

        supplier.MilaNorConfigString = MilaNorConfig.Serialize(new MilaNorConfig { Customer = "NEW" });

        Assert.Equal("NEW", seen);
    }

    [Fact]
    public void FreeLineNameIsTrimmedAndABlankOneRefused()
    {
        // Spaces are trimmed at both ends; whitespace-only and null both give null.
        Assert.Equal("Café", AddSalesOrderDetailInfo.FreeLineName("  Café "));
        Assert.Null(AddSalesOrderDetailInfo.FreeLineName("   "));
        Assert.Null(AddSalesOrderDetailInfo.FreeLineName(null));
    }

    [Fact]
    public void SerializeObjectOnOneLineWithoutNullsOrTypeNames()
    {
        var options = new CustomerDisplayOptions { WelcomeMsg = "BONJOUR" };

        // Single-line output, with null members and type names left out.
        string json = ObjectHelper.SerializeObject(options, indented: false, excludeNull: true, isFullObjectForced: false);

        Assert.DoesNotContain("\n", json);
        // ExitMsg is never set, so it is null and omitted.
        Assert.DoesNotContain("ExitMsg", json);
        Assert.DoesNotContain("$type", json);
        Assert.Equal("BONJOUR", ObjectHelper.DeserializeObject<CustomerDisplayOptions>(json, isFullObjectForced: false).WelcomeMsg);
        // The default overload writes indented output that includes null members.
        Assert.Contains("\"ExitMsg\": null", ObjectHelper.SerializeObject(options));
    }
}
