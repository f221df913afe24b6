/*
 * Label print methods: MultiLabelInCmds is 0 and the default, and SingleLabelInCmds is 1.
 */
namespace Brimera.Objects;

public enum ELabelPrintMethod
{
    MultiLabelInCmds,
    SingleLabelInCmds
}
