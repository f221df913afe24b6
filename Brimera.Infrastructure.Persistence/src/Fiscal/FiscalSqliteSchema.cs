using SQLite;

namespace Brimera.Infrastructure.Persistence.Sqlite.Fiscal;

/// <summary>
/// Schéma de la base fiscale, versionné par <c>PRAGMA user_version</c> :
/// le schéma versionné dans ce code est la seule source de vérité.
/// </summary>
public static class FiscalSqliteSchema
{
    /// <summary>
    /// Append-only list of migration groups. CurrentVersion is their count, so reordering or
    /// editing a shipped group leaves files already past it out of step with this code.
    /// </summary>
    private static readonly string[][] S_Migrations =
    [
        [
            // Tête de chaîne de signature : une seule ligne par périmètre (appareil, type de document)
            """
            CREATE TABLE FiscalChainHeads (
                DeviceId TEXT NOT NULL,
                Kind     TEXT NOT NULL,
                Head     TEXT NOT NULL,
                PRIMARY KEY (DeviceId, Kind)
            ) WITHOUT ROWID
            """,
            // Compteur de numérotation des documents
            """
            CREATE TABLE FiscalSequences (
                Code            TEXT NOT NULL,
                DeviceId        TEXT NOT NULL,
                FinancialPeriod TEXT NOT NULL,
                Last            INTEGER NOT NULL,
                PRIMARY KEY (Code, DeviceId, FinancialPeriod)
            ) WITHOUT ROWID
            """,
            // Un compteur ne décroît jamais : invariant encodé au niveau SQL
            """
            CREATE TRIGGER FiscalSequences_Increase
            BEFORE UPDATE ON FiscalSequences
            WHEN NEW.Last <= OLD.Last
            BEGIN
                SELECT RAISE(ABORT, 'Un compteur fiscal ne decroit pas');
            END
            """,
            // Documents signés. Id fixe l'ordre de la chaîne.
            """
            CREATE TABLE FiscalRecords (
                Id                INTEGER PRIMARY KEY AUTOINCREMENT,
                DeviceId          TEXT NOT NULL,
                Kind              TEXT NOT NULL,
                Number            TEXT NOT NULL,
                OperationDate     TEXT NOT NULL,
                DataToSign        TEXT NOT NULL,
                Signature         TEXT NOT NULL,
                KeyId             TEXT NOT NULL,
                IsFirst           INTEGER NOT NULL,
                PreviousSignature TEXT,
                Payload           TEXT,
                IsFlushed         INTEGER NOT NULL DEFAULT 0,
                UNIQUE (DeviceId, Kind, Number)
            )
            """,
            """
            CREATE INDEX IX_FiscalRecords_Period
                ON FiscalRecords (DeviceId, Kind, OperationDate)
            """,
            // Un document signé est définitif : ni sa chaîne, ni son contenu fiscal
            """
            CREATE TRIGGER FiscalRecords_Immutable
            BEFORE UPDATE OF DeviceId, Kind, Number, OperationDate, DataToSign,
                             Signature, KeyId, IsFirst, PreviousSignature, Payload
            ON FiscalRecords
            BEGIN
                SELECT RAISE(ABORT, 'Un document fiscal signe ne se modifie pas');
            END
            """,
            // Un document ne se supprime qu'une fois purgé
            """
            CREATE TRIGGER FiscalRecords_NoDeleteBeforeFlush
            BEFORE DELETE ON FiscalRecords
            WHEN OLD.IsFlushed = 0
            BEGIN
                SELECT RAISE(ABORT, 'Un document fiscal ne se supprime qu apres sa purge');
            END
            """,
            // Totaux d'autocontrôle (un par périmètre)
            """
            CREATE TABLE FiscalGrandTotalHeads (
                Kind            TEXT NOT NULL,
                DeviceId        TEXT NOT NULL,
                Signature       TEXT NOT NULL,
                InfiniteSum     TEXT NOT NULL,
                InfiniteSumAbs  TEXT NOT NULL,
                PeriodIndex     INTEGER NOT NULL,
                PeriodLastEndDate TEXT,
                PRIMARY KEY (Kind, DeviceId)
            ) WITHOUT ROWID
            """,
            // Journal des événements
            """
            CREATE TABLE FiscalJetEvents (
                DeviceId                  TEXT NOT NULL,
                IsPurgeable               INTEGER NOT NULL,
                Position                  INTEGER NOT NULL,
                OperationCode             TEXT NOT NULL,
                Description               TEXT,
                ContextualData            TEXT,
                OperationDate             TEXT NOT NULL,
                UserLogin                 TEXT NOT NULL,
                PosMachineName            TEXT NOT NULL,
                IsFirstDigitalSignature   INTEGER NOT NULL,
                PreviousDigitalSignature  TEXT,
                DigitalSignature          TEXT NOT NULL,
                PRIMARY KEY (DeviceId, IsPurgeable, Position)
            ) WITHOUT ROWID
            """,
            """
            CREATE INDEX IX_FiscalJetEvents_Date
                ON FiscalJetEvents (OperationDate)
            """,
            // Le contenu du JET est signé : il ne se modifie pas
            """
            CREATE TRIGGER FiscalJetEvents_Immutable
            BEFORE UPDATE ON FiscalJetEvents
            BEGIN
                SELECT RAISE(ABORT, 'Une ligne du JET ne se modifie pas');
            END
            """,
            // Le JET non purgeable ne se supprime jamais
            """
            CREATE TRIGGER FiscalJetEvents_NoDelete
            BEFORE DELETE ON FiscalJetEvents
            WHEN OLD.IsPurgeable = 0
            BEGIN
                SELECT RAISE(ABORT, 'Le JET non purgeable ne se supprime pas');
            END
            """,
            // File de transmission des documents en attente d'acquittement
            """
            CREATE TABLE FiscalOutbox (
                DeviceId       TEXT NOT NULL,
                Kind           TEXT NOT NULL,
                Number         TEXT NOT NULL,
                IsAcknowledged INTEGER NOT NULL DEFAULT 0,
                PRIMARY KEY (DeviceId, Kind, Number)
            ) WITHOUT ROWID
            """,
            """
            CREATE INDEX IX_FiscalOutbox_Pending
                ON FiscalOutbox (IsAcknowledged, DeviceId)
            """,
            // Totaux par taux de TVA d'un ticket
            """
            CREATE TABLE FiscalTaxTotals (
                Id               INTEGER PRIMARY KEY AUTOINCREMENT,
                DeviceId         TEXT NOT NULL,
                OperationDate    TEXT NOT NULL,
                TaxRate          REAL NOT NULL,
                TotalTaxIncluding TEXT NOT NULL,
                TotalTaxExcluding TEXT NOT NULL
            )
            """,
            """
            CREATE INDEX IX_FiscalTaxTotals_Period
                ON FiscalTaxTotals (DeviceId, OperationDate)
            """,
            """
            CREATE TRIGGER FiscalTaxTotals_Immutable
            BEFORE UPDATE ON FiscalTaxTotals
            BEGIN
                SELECT RAISE(ABORT, 'Les totaux de TVA d un ticket ne se modifient pas');
            END
            """,
            // Identité fiscale de l'assujetti, conservée par appareil
            """
            CREATE TABLE FiscalTaxpayerIdentity (
                DeviceId        TEXT NOT NULL PRIMARY KEY,
                Siren           TEXT,
                Siret           TEXT,
                VatNumber       TEXT,
                NafCode         TEXT,
                Address         TEXT,
                SoftwareVersion TEXT
            ) WITHOUT ROWID
            """,
            // Ancrage horaire : heure serveur et horloge monotone capturées,
            // une ligne par démarrage
            """
            CREATE TABLE FiscalClockAnchor (
                BootId                TEXT NOT NULL PRIMARY KEY,
                ServerTime            TEXT NOT NULL,
                MonotonicMilliseconds INTEGER NOT NULL
            ) WITHOUT ROWID
            """,
        ],
        [
            // Base des grands cumuls par taux de TVA
            """
            CREATE TABLE FiscalGcrTransactionBasis (
                Id           INTEGER PRIMARY KEY AUTOINCREMENT,
                DeviceId     TEXT NOT NULL,
                TicketNumber TEXT NOT NULL,
                ClosedDate   TEXT NOT NULL,
                Currency     TEXT NOT NULL,
                Category     INTEGER NOT NULL,
                RatePercent  TEXT NOT NULL,
                BaseAmount   TEXT NOT NULL,
                TaxAmount    TEXT NOT NULL
            )
            """,
            """
            CREATE INDEX IX_FiscalGcrTransactionBasis_Period
                ON FiscalGcrTransactionBasis (DeviceId, ClosedDate)
            """,
            """
            CREATE TRIGGER FiscalGcrTransactionBasis_Immutable
            BEFORE UPDATE ON FiscalGcrTransactionBasis
            BEGIN
                SELECT RAISE(ABORT, 'La base des grands cumuls ne se modifie pas');
            END
            """,
            // Base des grands cumuls par moyen de paiement
            """
            CREATE TABLE FiscalGcrPaymentBasis (
                Id           INTEGER PRIMARY KEY AUTOINCREMENT,
                DeviceId     TEXT NOT NULL,
                TicketNumber TEXT NOT NULL,
                ClosedDate   TEXT NOT NULL,
                Currency     TEXT NOT NULL,
                RatePercent  TEXT NOT NULL,
                Amount       TEXT NOT NULL
            )
            """,
            """
            CREATE INDEX IX_FiscalGcrPaymentBasis_Period
                ON FiscalGcrPaymentBasis (DeviceId, ClosedDate)
            """,
            """
            CREATE TRIGGER FiscalGcrPaymentBasis_Immutable
            BEFORE UPDATE ON FiscalGcrPaymentBasis
            BEGIN
                SELECT RAISE(ABORT, 'La base des grands cumuls ne se modifie pas');
            END
            """,
        ],
        [
            // Décalage horaire mesuré, en millisecondes signées
            "ALTER TABLE FiscalClockAnchor ADD COLUMN OffsetMilliseconds INTEGER NOT NULL DEFAULT 0",
        ],
        [
            // Repère relationnel ticket ↔ commande d'origine, distinct de la signature.
            // Aucune clé étrangère vers la table des commandes.
            """
            CREATE TABLE FiscalReceiptOrders (
                SalesOrderId TEXT NOT NULL PRIMARY KEY,
                DeviceId     TEXT NOT NULL,
                Number       TEXT NOT NULL
            ) WITHOUT ROWID
            """,
            """
            CREATE TRIGGER FiscalReceiptOrders_Immutable
            BEFORE UPDATE ON FiscalReceiptOrders
            BEGIN
                SELECT RAISE(ABORT, 'Le repere d une commande signee ne se modifie pas');
            END
            """,
            """
            CREATE TRIGGER FiscalReceiptOrders_NoDeleteBeforePurge
            BEFORE DELETE ON FiscalReceiptOrders
            WHEN EXISTS (SELECT 1 FROM FiscalRecords
                         WHERE DeviceId = OLD.DeviceId AND Kind = 'Receipt' AND Number = OLD.Number)
            BEGIN
                SELECT RAISE(ABORT, 'Le repere d une commande signee ne se supprime qu apres la purge de son ticket');
            END
            """,
            // Reprise rétroactive des tickets déjà signés, extraite de leur Payload stocké.
            // La commande est référencée par son Guid en minuscules.
            // DeviceId = l'appareil qui a signé le ticket.
            "INSERT OR IGNORE INTO FiscalReceiptOrders (SalesOrderId, DeviceId, Number) " +
            "SELECT SalesOrderId, DeviceId, Number FROM ( " +
                "SELECT Id, DeviceId, Number, CASE WHEN json_valid(Payload) " +
                    "THEN lower(json_extract(Payload, '$.Entete.Identifiant')) END AS SalesOrderId " +
                "FROM FiscalRecords WHERE Kind = 'Receipt') " +
            "WHERE SalesOrderId IS NOT NULL ORDER BY Id",
        ],
    ];

    /// <summary>
    /// Version attendue du schéma, dérivée du nombre de migrations.
    /// </summary>
    public static int CurrentVersion => S_Migrations.Length;

    /// <summary>
    /// Applique les migrations manquantes depuis la version inscrite dans le
    /// fichier.
    /// </summary>
    public static void Migrate(SQLiteConnection connection)
    {
        // user_version is zero on a fresh file, so every migration runs from the first step; each
        // later step applies only the groups beyond the stored number.
        var version = connection.ExecuteScalar<int>("PRAGMA user_version");
        // A file written by newer code is refused rather than used with a schema this code cannot
        // read.
        if (version > CurrentVersion)
        {
            throw new InvalidOperationException(
                $"La base fiscale est en version {version}, ce code ne connaît que la version {CurrentVersion}.");
        }

        // Migration groups are applied strictly in order. Group index n takes the file from
        // version n to n+1, so a version-2 file runs only groups 2 and 3.
        for (var pending = version; pending < CurrentVersion; pending++)
        {
            foreach (var statement in S_Migrations[pending])
            {
                connection.Execute(statement);
            }

            // PRAGMA ne connaît pas les paramètres liés
            connection.Execute($"PRAGMA user_version = {pending + 1}");
        }
    }

    /// <summary>
    /// Installe le schéma : journalisation en écriture anticipée puis migration
    /// dans une transaction.
    /// </summary>
    public static async Task MigrateAsync(LocalDatabase database)
    {
        // Write-ahead logging is enabled before the transaction opens, because SQLite cannot
        // change the journal mode inside one.
        await database.Connection.EnableWriteAheadLoggingAsync();
        // Migrate runs as one transaction, so a partial failure leaves the file at its previous
        // version.
        await database.RunInTransactionAsync(Migrate);
    }
}
