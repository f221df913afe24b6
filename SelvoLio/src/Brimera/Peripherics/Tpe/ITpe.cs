namespace Brimera.Peripherics.Tpe;

/// <summary>
/// A payment terminal the till drives: connect, send an amount, and follow the exchange's status.
/// </summary>
public interface ITpe
{
    ETpeTransactionStatus TransactionStatus { get; }

    void Connect();

    string GetTransactionStatusLabel();
}
