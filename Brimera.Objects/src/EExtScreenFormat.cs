/*
 * External screen formats, numbered 0 (Default) to 4 (SplitCashAutomate) in order.
 */
namespace Brimera.Objects;

public enum EExtScreenFormat
{
    Default,
    NormalHP,
    WideP,
    NormalOnlyP,
    SplitCashAutomate
}
