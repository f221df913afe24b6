/*
 * Kiosk step order, a flags enum of change kinds, and stock refresh reasons.
 */
using System;

namespace SelvoLio.Views.KioskBlazor.State;

public enum EKioskBlazorStep
{
    Welcome,
    Loyalty,
    OrderMode,
    Order,
    PaymentMode,
    Payment,
    Completed,
}

/// <summary>
/// Each member is a distinct power of two, so changes combine with | and are tested with &amp; or
/// HasFlag; for example, Step | Cart is 2 + 512 = 514.
/// </summary>
[Flags]
public enum EKioskChange
{
    None = 0,
    Theme = 1,
    Step = 2,
    Language = 4,
    Accessibility = 8,
    Carousel = 16,
    Catalog = 32,
    Tiles = 64,
    Stock = 128,
    Filters = 256,
    Cart = 512,
    Overlay = 1024,
    Toast = 2048,
    Busy = 4096,
    Countdown = 8192,
    Payment = 16384,
}

internal enum EStockRefreshReason
{
    PageShown,
    OrderStarted,
    CartChanged,
    Periodic,
}
