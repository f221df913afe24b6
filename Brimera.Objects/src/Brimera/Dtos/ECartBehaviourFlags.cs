/*
 * Cart behaviour flags: None is 0, and SetOnHold is bit value 1.
 */
using System;

namespace Brimera.Dtos
{
    [Flags]
    public enum ECartBehaviourFlags
    {
        None = 0,
        SetOnHold = (1 << 0),                  // 0000 0001
    }
}
