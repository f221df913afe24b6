using Brimera.CarreWebComponents.BackOffice.Components;
using System;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking;

/// <summary>
/// Service applicatif de génération du PDF des pointages : composition du formulaire avec l'en-tête
/// d'établissement (voir <see cref="IPdfGenerator"/>).
/// </summary>
public sealed class TimeTrackingPdf {

	private readonly IPdfGenerator PdfGenerator;
	private readonly ConfigApiService ConfigApiService;
	private readonly IFileDelivery FileDelivery;

	public TimeTrackingPdf(IPdfGenerator pdfGenerator, ConfigApiService configApiService, IFileDelivery fileDelivery) {
		PdfGenerator = pdfGenerator;
		ConfigApiService = configApiService;
		FileDelivery = fileDelivery;
	}

	/// <summary>
	/// Génère le PDF via <paramref name="write"/> (qui reçoit le service prêt côté entité et le chemin
	/// du fichier), puis le livre sous <paramref name="fileName"/>.
	/// Renvoie <c>null</c> en cas de succès, sinon un message d'erreur.
	/// </summary>
	public async Task<String?> ExportAsync(String fileName, Action<PdfServiceForTimeTrackingManager, String> write,
			System.Threading.CancellationToken cancellationToken = default) {
		// Unique temp name keeps concurrent exports from sharing a file.
		String filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"{Guid.NewGuid():N}.pdf");
		try {
			ApiResult<ConfigObject?> configResult = await ConfigApiService.GetConfigObjectAsync(new ConfigObjectFilter {
				Flags = ETransferConfigDataFlag.OnlyBusinessEntity,
			});
			if (!configResult.IsSuccess) {
				return configResult.ErrorMessage;
			}
			// Only the first business entity is used; a missing header stops the export before any
			// file is written.
			BusinessEntity? businessEntity = configResult.Data?.BusinessEntities?.FirstOrDefault();
			if (businessEntity?.BusinessEntityHeader is null) {
				return "Établissement introuvable dans la configuration.";
			}

			PdfServiceForTimeTrackingManager pdfService = new(PdfGenerator, businessEntity);
			// write must create the file at filePath synchronously; the read below expects it
			// there.
			write(pdfService, filePath);
			Byte[] content = await System.IO.File.ReadAllBytesAsync(filePath, cancellationToken);
			await FileDelivery.DeliverAsync(fileName, content, "application/pdf", cancellationToken);
			return default;
		} catch (Exception exception) when (exception is not OperationCanceledException) {
			return exception.Message;
		} finally {
			// Runs on every path, including early returns before the file exists; File.Delete does
			// not throw for a missing file.
			System.IO.File.Delete(filePath);
		}
	}

}
