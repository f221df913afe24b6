/*
 * CashDroData is a JSON data model of a cash operation: one Operation record, a list of Device
 * entries each holding its Piece counts, and two error fields. Deserialize and Serialize both go
 * through ObjectHelper with the same flag. ToString reuses Serialize, so printing an instance
 * yields its JSON text. Most counts and amounts are typed as strings; only some Operation totals,
 * progress values and the rounding value are nullable ints.
 */
namespace Brimera.Objects.CashDro;

public class CashDroData
{
    public static CashDroData Deserialize(string dataInJson)
    {
        // A null or empty input skips the helper and returns a fresh instance whose properties are
        // all null or false, so this path never hands back null.
        if (string.IsNullOrEmpty(dataInJson))
        {
            return new CashDroData();
        }

        return ObjectHelper.DeserializeObject<CashDroData>(dataInJson, true);
    }

    public static string Serialize(CashDroData result)
    {
        return ObjectHelper.SerializeObject(result, true);
    }

    /// <summary>
    /// Returns the JSON form rather than the type name, so logging an instance writes out all of
    /// its contents.
    /// </summary>
    public override string ToString()
    {
        return Serialize(this);
    }

    public Operation operation { get; set; }
    public List<Device> devices { get; set; }

    public string withError { get; set; }

    public bool withErrorMRX { get; set; }
}

public class Operation
{
    public string operationid { get; set; }
    public string batchid { get; set; }
    public string state { get; set; }
    public string payInProgress { get; set; }
    public string payOutProgress { get; set; }
    public int? total { get; set; }
    public int? totalin { get; set; }
    public int? totalout { get; set; }
    public string type { get; set; }
    public string datefinish { get; set; }
    public string hourfinish { get; set; }
    public string amountchangenotavailable { get; set; }
    public string totalrounded { get; set; }
    public string error { get; set; }
    public string posuser { get; set; }
    public string posid { get; set; }
    public int? progressPartial { get; set; }
    public int? progressTotal { get; set; }
    public string aliasid { get; set; }
    public string canceled { get; set; }
    public string userId { get; set; }
    public string userName { get; set; }
    public int? roundValue { get; set; }
    public string finalStatus { get; set; }
}

public class Piece
{
    public string value { get; set; }
    public string currencyid { get; set; }
    public string unitsincassette { get; set; }
    public string unitsinrecycler { get; set; }
    public string unitsoutcassette { get; set; }
    public string unitsoutrecycler { get; set; }
    public string unitstransferred { get; set; }
    public string exchangerate { get; set; }
    public string startlevelrecycler { get; set; }
    public string startlevelcassette { get; set; }
    public string finishlevelrecycler { get; set; }
    public string finishlevelcassette { get; set; }
    public string initials { get; set; }
    public string initialsfront { get; set; }
    public string status { get; set; }
    public string Image { get; set; }
}

public class Device
{
    public string type { get; set; }
    public string state { get; set; }
    /// <summary>
    /// Device totals are strings while the matching Operation totals are nullable ints, so
    /// comparing them requires parsing first.
    /// </summary>
    public string totalin { get; set; }
    public string totalout { get; set; }
    public List<Piece> pieces { get; set; }
}
