/*
 * Accumulates the same fiscal control data as ControlDataResult but in growable lists, so records
 * can be appended one at a time, and converts to the array form through ToControlDataResult. Both
 * classes share the record collections, fault fields, archive signing fields and business identity
 * fields, and both start FaultIndex at -1. This class also carries IsFirstArchiveSignature and
 * initialises its event lists. It lacks ArchiveJournalieres, Notices, the legacy flags and
 * ComplementFactureColumnCount. The conversion reflects the lists exactly as they are at the
 * moment it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace Brimera.Objects;


[DataContract]
public class ControlDataResultX
{
	/// <summary>
	/// Every list starts empty so records can be added directly. Each list must stay non-null,
	/// because ToControlDataResult calls ToArray on all of them.
	/// </summary>
	[DataMember]
	public List<EnteteJustif> EnteteJustifs { get; set; } = new List<EnteteJustif>();
	[DataMember]
	public List<LigneJustif> LigneJustifs { get; set; } = new List<LigneJustif>();
	[DataMember]
	public List<TotalJustif> TotalJustifs { get; set; } = new List<TotalJustif>();
	[DataMember]
	public List<MontantTotalJustif> MontantTotalJustifs { get; set; } = new List<MontantTotalJustif>();
	[DataMember]
	public List<ReglementJustif> ReglementJustifs { get; set; } = new List<ReglementJustif>();

	[DataMember]
	public List<EnteteNote> EnteteNotes { get; set; } = new List<EnteteNote>();
	[DataMember]
	public List<LigneNote> LigneNotes { get; set; } = new List<LigneNote>();
	[DataMember]
	public List<MontantTotalNote> MontantTotalNotes { get; set; } = new List<MontantTotalNote>();

	[DataMember]
	public List<EnteteTicket> EnteteTickets { get; set; } = new List<EnteteTicket>();
	[DataMember]
	public List<LigneTicket> LigneTickets { get; set; } = new List<LigneTicket>();
	[DataMember]
	public List<TotalTicket> TotalTickets { get; set; } = new List<TotalTicket>();
	[DataMember]
	public List<MontantTotalTicket> MontantTotalTickets { get; set; } = new List<MontantTotalTicket>();
	[DataMember]
	public List<CompteClientTicket> CompteClientTickets { get; set; } = new List<CompteClientTicket>();
	[DataMember]
	public List<ReglementTicket> ReglementTickets { get; set; } = new List<ReglementTicket>();
	[DataMember]
	public List<ComplementFactureTicket> ComplementFactureTickets { get; set; } = new List<ComplementFactureTicket>();
	[DataMember]
	public List<AdvanceInvoice> AdvanceInvoices { get; set; } = new List<AdvanceInvoice>();
	[DataMember]
	public List<TypeFacture> TypeFactures { get; set; } = new List<TypeFacture>();
	[DataMember]
	public List<OperationTresorerie> OperationTresoreries_Avoir { get; set; } = new List<OperationTresorerie>();
	[DataMember]
	public List<OperationTresorerie> OperationTresoreries_Avance { get; set; } = new List<OperationTresorerie>();
	[DataMember]
	public List<OperationTresorerie> OperationTresoreries_CarteCadeau { get; set; } = new List<OperationTresorerie>();
	[DataMember]
	public List<OperationTresorerie> OperationTresoreries_CarteKdo { get; set; } = new List<OperationTresorerie>();
	[DataMember]
	public List<OperationTresorerie> OperationTresoreries_CompteClient { get; set; } = new List<OperationTresorerie>();
	[DataMember]
	public List<OperationTresorerie> OperationTresoreries_AFacturer { get; set; } = new List<OperationTresorerie>();
	[DataMember]
	public List<DocumentDuplicata> DuplicataList { get; set; } = new List<DocumentDuplicata>();
	[DataMember]
	public List<GrandTotalTicket> GrandTotalTickets { get; set; } = new List<GrandTotalTicket>();
	[DataMember]
	public List<GrandTotalService> GrandTotalServices { get; set; } = new List<GrandTotalService>();
	[DataMember]
	public List<GrandTotalPeriode> GrandTotalPeriodes { get; set; } = new List<GrandTotalPeriode>();
	[DataMember]
	public List<GrandTotalMensuel> GrandTotalPeriodesMensuels { get; set; } = new List<GrandTotalMensuel>();
	[DataMember]
	public List<GrandTotalExercice> GrandTotalExcercices { get; set; } = new List<GrandTotalExercice>();
	[DataMember]
	public List<GrandCumulTransaction> GrandCumulTransactions { get; set; } = new List<GrandCumulTransaction>();
	[DataMember]
	public List<GrandCumulPaiement> GrandCumulPaiements { get; set; } = new List<GrandCumulPaiement>();
	[DataMember]
	public List<EncaissementTaux> EncaissementTaux { get; set; } = new List<EncaissementTaux>();
	[DataMember]
	public List<CanalTransmission> CanauxTransmission { get; set; } = new List<CanalTransmission>();

	/// <summary>
	/// Both event lists are initialised here, whereas ControlDataResult leaves its event arrays
	/// null.
	/// </summary>
	[DataMember]
	public List<PosMachineEvent> PosMachineEvents { get; set; } = new List<PosMachineEvent>();
	[DataMember]
	public List<PosMachineEvent> FlushablePosMachineEvents { get; set; } = new List<PosMachineEvent>();

	public ControlDataResultX()
	{
		// Same -1 starting value as ControlDataResult; the conversion passes it through unchanged.
		FaultIndex = -1;
	}

	[DataMember]
	public EControlDataType Types { get; set; }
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
	/// ControlDataResult has no matching property, so ToControlDataResult does not carry this flag.
	/// </summary>
	[DataMember]
	public bool IsFirstArchiveSignature { get; set; }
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
	/// Builds a new ControlDataResult by copying each scalar and taking a snapshot of each list
	/// with ToArray. The arrays are new, so later Adds to these lists do not show up in the result.
	/// The elements are the same object references, though, so editing a record after conversion
	/// changes both objects. A list set to null makes the call throw NullReferenceException. On the
	/// result, ArchiveJournalieres and Notices keep their empty defaults, the legacy flags stay
	/// false and ComplementFactureColumnCount stays 0.
	/// </summary>
	public ControlDataResult ToControlDataResult()
	{
		// The object initializer runs after the ControlDataResult constructor, so FaultIndex is
		// first -1 and is then overwritten with this instance's value.
		return new ControlDataResult {
			BrimeraCode = BrimeraCode,
			ArchiveBeginDate = ArchiveBeginDate,
			ArchiveDataToSign = ArchiveDataToSign,
			ArchiveEndDate = ArchiveEndDate,
			ArchivePeriodNumber = ArchivePeriodNumber,
			ArchiveSignature = ArchiveSignature,
			BusinessEntityName = BusinessEntityName,
			SoftwareIdentity = SoftwareIdentity,
			SoftwareVersion = SoftwareVersion,
			ComplementFactureTickets = ComplementFactureTickets.ToArray(),
			AdvanceInvoices = AdvanceInvoices.ToArray(),
			TypeFactures = TypeFactures.ToArray(),
			CompteClientTickets = CompteClientTickets.ToArray(),
			CreateDate = CreateDate,
			Documentation = Documentation,
			LegalForm = LegalForm,
			RcsInfo = RcsInfo,
			TaxOption = TaxOption,
			DuplicataList = DuplicataList.ToArray(),
			EnteteNotes = EnteteNotes.ToArray(),
			EnteteTickets = EnteteTickets.ToArray(),
			FaultCode = FaultCode,
			SignaturesToTheSecond = SignaturesToTheSecond,
			FaultDataToSign = FaultDataToSign,
			FaultIndex = FaultIndex,
			FaultReason = FaultReason,
			FaultTargetDigitalSignature = FaultTargetDigitalSignature,
			GrandTotalExcercices = GrandTotalExcercices.ToArray(),
			GrandCumulTransactions = GrandCumulTransactions.ToArray(),
			GrandCumulPaiements = GrandCumulPaiements.ToArray(),
			EncaissementTaux = EncaissementTaux.ToArray(),
			CanauxTransmission = CanauxTransmission.ToArray(),
			GrandTotalPeriodes = GrandTotalPeriodes.ToArray(),
			GrandTotalPeriodesMensuels = GrandTotalPeriodesMensuels.ToArray(),
			GrandTotalServices = GrandTotalServices.ToArray(),
			GrandTotalTickets = GrandTotalTickets.ToArray(),
			LigneNotes = LigneNotes.ToArray(),
			LigneTickets = LigneTickets.ToArray(),
			MontantTotalNotes = MontantTotalNotes.ToArray(),
			MontantTotalTickets = MontantTotalTickets.ToArray(),
			PosMachineEvents = PosMachineEvents.ToArray(),
			FlushablePosMachineEvents = FlushablePosMachineEvents.ToArray(),
			PosMachineName = PosMachineName,
			ReglementTickets = ReglementTickets.ToArray(),
			TotalTickets = TotalTickets.ToArray(),
			EnteteJustifs = EnteteJustifs.ToArray(),
			LigneJustifs = LigneJustifs.ToArray(),
			MontantTotalJustifs = MontantTotalJustifs.ToArray(),
			TotalJustifs = TotalJustifs.ToArray(),
			ReglementJustifs = ReglementJustifs.ToArray(),
			OperationTresoreries_AFacturer = OperationTresoreries_AFacturer.ToArray(),
			OperationTresoreries_Avance = OperationTresoreries_Avance.ToArray(),
			OperationTresoreries_Avoir = OperationTresoreries_Avoir.ToArray(),
			OperationTresoreries_CompteClient = OperationTresoreries_CompteClient.ToArray(),
			OperationTresoreries_CarteCadeau = OperationTresoreries_CarteCadeau.ToArray(),
			OperationTresoreries_CarteKdo = OperationTresoreries_CarteKdo.ToArray(),
			Types = Types,
		};
	}
}
