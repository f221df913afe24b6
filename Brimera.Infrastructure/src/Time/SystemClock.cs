/*
 * SystemClock reads the machine clock; ConfigurableClock returns the time given to SetFixedTime,
 * with UtcNow converting it through ToUniversalTime, and uses the machine clock again after Reset.
 */
namespace Brimera.Infrastructure.Time;

public class SystemClock : Brimera.TechnicalServices.IClock
{
    public DateTime UtcNow => DateTime.UtcNow;

    public DateTime Now => DateTime.Now;
}

public class ConfigurableClock : Brimera.TechnicalServices.IClock
{
    private DateTime? _FixedTime;

    public DateTime UtcNow => _FixedTime?.ToUniversalTime() ?? DateTime.UtcNow;

    public DateTime Now => _FixedTime ?? DateTime.Now;

    public void SetFixedTime(DateTime time) => _FixedTime = time;

    public void Reset() => _FixedTime = null;
}
