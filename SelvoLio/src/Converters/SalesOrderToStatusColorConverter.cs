/*
 * Chooses a background color name for a sales order. It checks cancellation first, then the lost
 * flag, then the status and cash-in value, and the first rule that matches decides the color. Null
 * falls back to Transparent.
 */
using Brimera.Objects;

using System.Globalization;

namespace SelvoLio.Converters;


public class SalesOrderToStatusColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not null)
        {
            // A non-null value that is not a SalesOrder throws InvalidCastException here.
            var o = (SalesOrder)value;
            var status = o.Status;

            // Cancellation and the lost flag override status, so a canceled order is Tomato
            // whatever its status.
            if (o.CanceledDate != null)
                return "Tomato";
            if (o.IsLost)
                return "Silver";
            if (status == ESalesStatus.OPEN)
                return "WhiteSmoke";
            if (status == ESalesStatus.VALIDATED)
                return "LightBlue";
            if (status == ESalesStatus.SELLED)
                return "Red";
            if (status == ESalesStatus.TOSEND)
            {
                if (o.NextLevelToSend != null)
                    return "Pink";
                else
                    return "Yellow";
            }
            // CashInStatusValue below 3 applies to any status not matched above. For example,
            // ANSWEREDON with a value of 1 shows Orange, not LimeGreen, because this check runs
            // first.
            if (status == ESalesStatus.WAITINGFORPAYMENT || o.CashInStatusValue < 3)
                return "Orange";

            if (status == ESalesStatus.TOSENDED && status < ESalesStatus.TOPAY)
                return "Orange";

            if (status == ESalesStatus.ANSWEREDON || status == ESalesStatus.TOPAY)
                return "LimeGreen";

            return "Transparent";
        }
        else
            return "Transparent";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
