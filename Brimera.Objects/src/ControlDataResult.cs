/*
 * Holds one batch of fiscal control data in array form, with one array per record kind. These
 * cover note, justif and ticket headers, lines and totals, payments, invoice extras, treasury
 * operations split by kind, duplicates, grand totals and cumulations, tax rates, transmission
 * channels and daily archives. Alongside the records it carries fault details, archive period and
 * signing data, POS events, and the identity of the business and software. ControlDataResultX
 * fills the same shape with lists and converts into this class. HasData then reports whether any
 * of a chosen set of record arrays holds entries.
 */
using System;
using System.Runtime.Serialization;


namespace Brimera.Objects;


[DataContract]
public class ControlDataResult
{
	/// <summary>
	/// Every record array starts empty rather than null, so a newly constructed result can be
	/// enumerated without null checks. A setter can still assign null.
	/// </summary>
	[DataMember]
	public EnteteNote[] EnteteNotes { get; set; } = Array.Empty<EnteteNote>();

	[DataMember]
	public LigneNote[] LigneNotes { get; set; } = Array.Empty<LigneNote>();

	[DataMember]
	public MontantTotalNote[] MontantTotalNotes { get; set; } = Array.Empty<MontantTotalNote>();

	[DataMember]
	public EnteteJustif[] EnteteJustifs { get; set; } = Array.Empty<EnteteJustif>();

	[DataMember]
	public LigneJustif[] LigneJustifs { get; set; } = Array.Empty<LigneJustif>();

	[DataMember]
	public TotalJustif[] TotalJustifs { get; set; } = Array.Empty<TotalJustif>();

	[DataMember]
	public MontantTotalJustif[] MontantTotalJustifs { get; set; } = Array.Empty<MontantTotalJustif>();

	[DataMember]
	public ReglementJustif[] ReglementJustifs { get; set; } = Array.Empty<ReglementJustif>();

	[DataMember]
	public EnteteTicket[] EnteteTickets { get; set; } = Array.Empty<EnteteTicket>();

	[DataMember]
	public LigneTicket[] LigneTickets { get; set; } = Array.Empty<LigneTicket>();

	[DataMember]
	public TotalTicket[] TotalTickets { get; set; } = Array.Empty<TotalTicket>();

	[DataMember]
	public MontantTotalTicket[] MontantTotalTickets { get; set; } = Array.Empty<MontantTotalTicket>();

	[DataMember]
	public CompteClientTicket[] CompteClientTickets { get; set; } = Array.Empty<CompteClientTicket>();

	[DataMember]
	public ReglementTicket[] ReglementTickets { get; set; } = Array.Empty<ReglementTicket>();

	[DataMember]
	public ComplementFactureTicket[] ComplementFactureTickets { get; set; } = Array.Empty<ComplementFactureTicket>();

	[DataMember]
	public AdvanceInvoice[] AdvanceInvoices { get; set; } = Array.Empty<AdvanceInvoice>();

	[DataMember]
	public TypeFacture[] TypeFactures { get; set; } = Array.Empty<TypeFacture>();

	/// <summary>
	/// Treasury operations share one type but are kept in six separate arrays, one per kind named
	/// by the suffix, and each is tested on its own by HasData.
	/// </summary>
	[DataMember]
	public OperationTresorerie[] OperationTresoreries_Avoir { get; set; } = Array.Empty<OperationTresorerie>();

	[DataMember]
	public OperationTresorerie[] OperationTresoreries_Avance { get; set; } = Array.Empty<OperationTresorerie>();

	[DataMember]
	public OperationTresorerie[] OperationTresoreries_CarteCadeau { get; set; } = Array.Empty<OperationTresorerie>();

	[DataMember]
	public OperationTresorerie[] OperationTresoreries_CarteKdo { get; set; } = Array.Empty<OperationTresorerie>();

	[DataMember]
	public OperationTresorerie[] OperationTresoreries_CompteClient { get; set; } = Array.Empty<OperationTresorerie>();

	[DataMember]
	public OperationTresorerie[] OperationTresoreries_AFacturer { get; set; } = Array.Empty<OperationTresorerie>();

	[DataMember]
	public DocumentDuplicata[] DuplicataList { get; set; } = Array.Empty<DocumentDuplicata>();

	[DataMember]
	public GrandTotalTicket[] GrandTotalTickets { get; set; } = Array.Empty<GrandTotalTicket>();

	[DataMember]
	public GrandTotalService[] GrandTotalServices { get; set; } = Array.Empty<GrandTotalService>();

	[DataMember]
	public GrandTotalPeriode[] GrandTotalPeriodes { get; set; } = Array.Empty<GrandTotalPeriode>();

	[DataMember]
	public GrandTotalMensuel[] GrandTotalPeriodesMensuels { get; set; } = Array.Empty<GrandTotalMensuel>();

	[DataMember]
	public GrandTotalExercice[] GrandTotalExcercices { get; set; } = Array.Empty<GrandTotalExercice>();

	[DataMember]
	public GrandCumulTransaction[] GrandCumulTransactions { get; set; } = Array.Empty<GrandCumulTransaction>();

	[DataMember]
	public GrandCumulPaiement[] GrandCumulPaiements { get; set; } = Array.Empty<GrandCumulPaiement>();

	[DataMember]
	public EncaissementTaux[] EncaissementTaux { get; set; } = Array.Empty<EncaissementTaux>();

	[DataMember]
	public CanalTransmission[] CanauxTransmission { get; set; } = Array.Empty<CanalTransmission>();

	/// <summary>
	/// ArchiveJournalieres and Notices have no counterpart in ControlDataResultX, so a result built
	/// by its conversion leaves both empty.
	/// </summary>
	[DataMember]
	public ArchiveJournaliere[] ArchiveJournalieres { get; set; } = Array.Empty<ArchiveJournaliere>();

	[DataMember]
	public string[] Notices { get; set; } = Array.Empty<string>();

	public ControlDataResult()
	{
		// Starts at -1 so that "no fault index recorded" stays distinct from index 0, which the
		// default int would otherwise give.
		FaultIndex = -1;
	}

	[DataMember]
	public EControlDataType Types { get; set; }
	/// <summary>
	/// These six members carry no DataMember attribute, so data contract serialization skips them
	/// and they live in memory only. Unless set, the flags stay false and the column count stays 0.
	/// </summary>
	public bool ReglementTipAndExcessJoined { get; set; }
	public bool ComplementFactureLegacy { get; set; }
	public bool LegacyCanalTransmissionBlock { get; set; }
	public bool LegacyTypeFactureBlock { get; set; }
	public bool LegacyFactureAcompteBlock { get; set; }
	public int ComplementFactureColumnCount { get; set; }
	[DataMember]
	public int FaultIndex { get; set; }

	[DataMember]
	public string FaultReason { get; set; }
	[DataMember]
	public string FaultCode { get; set; }
	[DataMember]
	public int SignaturesToTheSecond { get; set; }
	[DataMember]
	public string FaultTargetDigitalSignature { get; set; }
	[DataMember]
	public string FaultDataToSign { get; set; }
	[DataMember]
	public DateTime CreateDate { get; set; }
	[DataMember]
	public string PosMachineName { get; set; }
	[DataMember]
	public string BrimeraCode { get; set; }
	[DataMember]
	public string BusinessEntityName { get; set; }
	[DataMember]
	public string SoftwareIdentity { get; set; }
	[DataMember]
	public string SoftwareVersion { get; set; }
	[DataMember]
	public string ArchivePeriodNumber { get; set; }
	[DataMember]
	public DateTime ArchiveBeginDate { get; set; }
	[DataMember]
	public DateTime ArchiveEndDate { get; set; }
	[DataMember]
	public string ArchiveDataToSign { get; set; }
	/// <summary>
	/// Unlike the record arrays, both event arrays have no initializer and stay null until
	/// assigned.
	/// </summary>
	[DataMember]
	public PosMachineEvent[] PosMachineEvents { get; set; }
	[DataMember]
	public PosMachineEvent[] FlushablePosMachineEvents { get; set; }
	[DataMember]
	public string ArchiveSignature { get; set; }
	[DataMember]
	public string Documentation { get; set; }
	[DataMember]
	public string LegalForm { get; set; }
	[DataMember]
	public string RcsInfo { get; set; }
	[DataMember]
	public string TaxOption { get; set; }

	/// <summary>
	/// True as soon as one of twelve arrays is non-null and non-empty: ticket headers, duplicates,
	/// invoice complements, customer-account tickets, note headers, justif headers and the six
	/// treasury arrays. Lines, totals, grand totals, events, archives, notices and the remaining
	/// arrays are never consulted. A result holding only three LigneTickets and one
	/// GrandTotalPeriode therefore gives false. An array set to null counts as empty.
	/// </summary>
	public bool HasData =>
		((EnteteTickets != null) && (EnteteTickets.Length != 0)) ||
		((DuplicataList != null) && (DuplicataList.Length != 0)) ||
		((ComplementFactureTickets != null) && (ComplementFactureTickets.Length != 0)) ||
		((CompteClientTickets != null) && (CompteClientTickets.Length != 0)) ||
		((EnteteNotes != null) && (EnteteNotes.Length != 0)) ||
		((EnteteJustifs != null) && (EnteteJustifs.Length != 0)) ||
		((OperationTresoreries_AFacturer != null) && (OperationTresoreries_AFacturer.Length != 0)) ||
		((OperationTresoreries_Avance != null) && (OperationTresoreries_Avance.Length != 0)) ||
		((OperationTresoreries_Avoir != null) && (OperationTresoreries_Avoir.Length != 0)) ||
		((OperationTresoreries_CarteCadeau != null) && (OperationTresoreries_CarteCadeau.Length != 0)) ||
		((OperationTresoreries_CarteKdo != null) && (OperationTresoreries_CarteKdo.Length != 0)) ||
		((OperationTresoreries_CompteClient != null) && (OperationTresoreries_CompteClient.Length != 0));
}
