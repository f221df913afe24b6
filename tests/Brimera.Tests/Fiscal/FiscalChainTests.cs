/*
 * Builds a short chain of signed records, each record's data carrying the previous signature, and
 * checks that the verifier accepts it whole and reports the index of a changed record.
 */
using System.Security.Cryptography;
using Brimera.Fiscal;
using Xunit;

namespace Brimera.Tests.Fiscal;

public class FiscalChainTests
{
    /// <summary>
    /// Packs a fresh P-256 key into a 104-byte blob: an 8-byte header (a 4-byte tag then 32),
    /// followed by X, Y and the private D as 32-byte fields at offsets 8, 40 and 72.
    /// </summary>
    static EcdsaFiscalSigner NewSigner()
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var p = key.ExportParameters(true);
        var blob = new byte[104];
        BitConverter.GetBytes(0x32534345u).CopyTo(blob, 0);
        BitConverter.GetBytes(32).CopyTo(blob, 4);
        p.Q.X!.CopyTo(blob, 8);
        p.Q.Y!.CopyTo(blob, 40);
        p.D!.CopyTo(blob, 72);
        return EcdsaFiscalSigner.FromPrivateBlob("K1", blob);
    }

    static List<FiscalRecord> SignedChain(EcdsaFiscalSigner signer, int count)
    {
        var records = new List<FiscalRecord>();
        // The first record has no predecessor, and it is marked ",N," and IsFirst instead of
        // carrying a signature.
        string previous = null;
        for (var i = 1; i <= count; i++)
        {
            // Later records write ",O," and the previous signature into their signed data, so
            // changing one record breaks its own signature.
            var data = $"T{i},12.50" + (previous == null ? ",N," : ",O," + previous);
            var record = new FiscalRecord
            {
                Number = "T" + i, KeyId = "K1", DataToSign = data, IsFirst = previous == null,
                PreviousSignature = previous, Signature = signer.Sign("K1", data),
            };
            records.Add(record);
            previous = record.Signature;
        }
        return records;
    }

    [Fact]
    public void A_signed_chain_verifies_and_a_changed_record_is_refused()
    {
        using var signer = NewSigner();
        var records = SignedChain(signer, 3);
        Assert.Null(FiscalChainVerifier.Verify(records, signer));

        // Changing the amount after signing must make the second record, index 1, fail.
        records[1].DataToSign = records[1].DataToSign.Replace("12.50", "1.50");
        var fault = FiscalChainVerifier.Verify(records, signer);
        Assert.NotNull(fault);
        Assert.Equal(1, fault.Index);
    }
}
