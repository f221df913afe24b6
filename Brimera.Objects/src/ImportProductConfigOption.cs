/*
 * Carries a single EImportProductConfigAction value as its only state.
 */
using System;

namespace Brimera.Objects
{
    public class ImportProductConfigOption
    {
        public EImportProductConfigAction Action;
    }
}
