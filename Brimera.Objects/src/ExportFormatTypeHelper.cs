/*
 * Maps an optional export format to a file extension; null and every format other than CSV and XLS
 * fall back to "txt", and XLS maps to "xlsx".
 */
namespace Brimera.Objects
{
    public class ExportFormatTypeHelper
    {
        public static string GetFileExtension(EExportFormatType? type)
        {
            switch (type)
            {
                case null: return "txt";
                case EExportFormatType.CSV: return "csv";
                case EExportFormatType.XLS: return "xlsx";
                default: return "txt";
            }
        }
    }
}
