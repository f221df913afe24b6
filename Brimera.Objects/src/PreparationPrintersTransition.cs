/*
 * Compares the local and server configuration snapshots for the twelve kitchen, bar and
 * preparation printer codes. It returns one readable French line for each printer whose output
 * will change. Where renders a peripheral as a short destination label, and DescribeChanges
 * compares those labels to detect a move.
 */
namespace Brimera.Objects;

using System.Collections.Generic;
using System.Linq;

public static class PreparationPrintersTransition
{
	public static readonly string[] PrinterCodes =
	{
		SystemConfigurationItem.KitchenPrinter1.Code, SystemConfigurationItem.KitchenPrinter2.Code,
		SystemConfigurationItem.KitchenPrinter3.Code, SystemConfigurationItem.KitchenPrinter4.Code,
		SystemConfigurationItem.BarPrinter1.Code, SystemConfigurationItem.BarPrinter2.Code,
		SystemConfigurationItem.BarPrinter3.Code, SystemConfigurationItem.BarPrinter4.Code,
		SystemConfigurationItem.PrepaPrinter1.Code, SystemConfigurationItem.PrepaPrinter2.Code,
		SystemConfigurationItem.PrepaPrinter3.Code, SystemConfigurationItem.PrepaPrinter4.Code
	};

	// Local vs server snapshots of the kitchen printer definitions (preparation printers) for diff.
	public static List<string> DescribeChanges(IEnumerable<SystemConfigurationState> local, IEnumerable<SystemConfigurationState> server)
	{
		List<string> changes = new List<string>();

		foreach (string code in PrinterCodes)
		{
			SystemConfigurationState l = local.FirstOrDefault(it => it.SystemConfigurationItemCode == code);
			SystemConfigurationState s = server.FirstOrDefault(it => it.SystemConfigurationItemCode == code);
			bool localActive = l != null && l.IsActive;
			bool serverActive = s != null && s.IsActive;

			if (!localActive && !serverActive)
				continue;

			// The manager built from the server state is named localManager, and the one built
			// from the local state is named terminalManager. The messages below follow this
			// pairing.
			KitchenPrinterSystemConfigurationStateManager localManager = serverActive ? new KitchenPrinterSystemConfigurationStateManager(s) : null;
			KitchenPrinterSystemConfigurationStateManager terminalManager = localActive ? new KitchenPrinterSystemConfigurationStateManager(l) : null;

			// Active only locally gives a "will no longer print" line. Active only on the server
			// gives a line naming the server-side destination. A code inactive on both sides
			// produces nothing.
			if (!serverActive)
			{
				changes.Add($"{terminalManager.Name} : ne sortira plus, elle n'est pas définie sur la caisse principale");
			}
			else if (!localActive)
			{
				changes.Add($"{localManager.Name} : sortira sur {Where(localManager.Peripheric)}");
			}
			else
			{
				// A line is added only when the local peripheral's IsPrintedByServer is false and
				// the two destination labels differ.
				bool serverPrinting = !terminalManager.Peripheric.IsPrintedByServer;
				bool changed = Where(terminalManager.Peripheric) != Where(localManager.Peripheric);
				if (serverPrinting && changed)
					changes.Add($"{localManager.Name} : {Where(terminalManager.Peripheric)} -> {Where(localManager.Peripheric)}");
			}
		}

		return changes;
	}

	/// <summary>
	/// Checks app, then USB, then TCP/IP, then serial port, and the first match wins. A TCP/IP
	/// printer with a fallback reads "IP {Ip}:{TcpIpPort} (SECOURS {FallBackIp})".
	/// </summary>
	public static string Where(PosComPeripheric printer)
	{
		string where;
		if (printer.IsApp)
			where = "ECRAN";
		else if (printer.IsUSBPrinter)
			where = "USB " + printer.USBPrinterName;
		else if (printer.IsTcpIpPeripheric)
			where = $"IP {printer.Ip}:{printer.TcpIpPort}";
		else
			where = "PORT " + printer.PortName;

		if (!string.IsNullOrWhiteSpace(printer.FallBackIp))
			where += " (SECOURS " + printer.FallBackIp + ")";

		return where;
	}
}
