using System;

namespace Brimera.Objects.Accounting
{
    // Informations d'un fichier comptable : profil, version, empreinte et date de validation.
    public class AccountingFileInfo
    {
        public string Profil { get; set; }
        public int Version { get; set; }
        public string Empreinte { get; set; }
        public DateTime? ValidationDate { get; set; }
    }
}
