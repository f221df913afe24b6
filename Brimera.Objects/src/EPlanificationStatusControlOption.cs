/*
 * Status control options: ReadyBeforeShipped is 0 and the default, and NoControl is 1.
 */
namespace Brimera.Objects;

public enum EPlanificationStatusControlOption
{
    ReadyBeforeShipped ,
    NoControl
}
