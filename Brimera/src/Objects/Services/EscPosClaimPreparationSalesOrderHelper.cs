/*
 * Writes the sections of a preparation ticket into an EscPos command builder, and most methods
 * return the same builder so calls can be chained. The pieces are an optional boxed message, a
 * title with the planned or current time, a duplicate mark, a header with the table and guest
 * count, one block per order line with nested details, and a footer that ends with a partial cut.
 * Font size, alignment, italic, strike and reverse modes stay set on the shared builder from one
 * call to the next, so each method sets the modes it needs. WritePreparationSalesOrderDetail
 * resets the font to Normal before it returns. Display settings come from cps.Options, which is
 * only read here.
 */
using Brimera.Common;
using Newtonsoft.Json;
using System;

namespace Brimera.Objects.Services
{
	public static class EscPosClaimPreparationSalesOrderHelper
	{
		/// <summary>
		/// A null or empty message writes nothing. Otherwise the message is centred in the enlarged
		/// font between two star rules, and the builder is left in Normal, left-aligned.
		/// </summary>
		public static EscPos WriteAdditionnalMessage(EscPos escPos, string additionnalMessage)
		{
			if (!string.IsNullOrEmpty(additionnalMessage))
			{
				escPos
					.Normal()
					.Left()
					.LineWithStars();

				escPos
					.Center()
					.NormalPlus()
					.Write(additionnalMessage)
					.CrLf();

				escPos
					.Normal()
					.Left()
					.LineWithStars()
					.CrLf();
			}

			// Retour
			return escPos;
		}

		public static EscPos WriteTitle(EscPos escPos, ClaimPreparationSalesOrder cps)
		{
			// Three layouts are possible. An order planned for today prints a large "POUR 14:30".
			// An order planned for another day prints the day and date, then the time on its own
			// line. An unplanned order prints "RECLAME" with the options name and the current
			// time. "Today" compares local calendar dates only.
			if (cps.SalesOrder.PlanificationDate.HasValue)
			{
				if (cps.SalesOrder.PlanificationDate.Value.Date == DateTime.Now.Date)
				{
					escPos
						.Center()
						.DoubleWidthHeigth()
						.BoldOn()
						.Write("POUR {0}", cps.SalesOrder.PlanificationDate.Value.ToString("HH:mm"))
						.BoldOff()
						.CrLf();
				}
				else
				{
					// Day and month names for "ddd dd MMM" come from the current culture.
					escPos
						.Center()
						.NormalPlus()
						.WriteWithReplaceSpecialChars("Pour {0}", cps.SalesOrder.PlanificationDate.Value.ToString("ddd dd MMM yyyy"))
						.Normal()
						.CrLf();

					escPos
						.NormalPlus()
						.BoldOn()
						.Write("{0}", cps.SalesOrder.PlanificationDate.Value.ToString("HH:mm"))
						.BoldOff()
						.CrLf();
				}
			}
			else
			{
				escPos
					.Center()
					.NormalPlus()
					.BoldOn()
					.Write("RECLAME {0}", cps.Options.Name)
					.BoldOff()
					.CrLf();

				escPos
					.Center()
					.NormalPlus()
					.BoldOn()
					.Write("{0}", DateTime.Now.ToString("HH:mm"))
					.BoldOff()
					.CrLf();
			}

			// Retour
			return escPos;
		}

		public static EscPos WriteDuplicataIndication(EscPos escPos, bool isCopy)
		{
			// A copy gets one centred "DUPLICATA" line; otherwise the builder is returned
			// untouched.
			if (isCopy)
			{
				escPos
					.Center()
					.NormalPlus()
					.Write("DUPLICATA")
					.CrLf();
			}
			return escPos;
		}

		/// <summary>
		/// The name and guest line always prints. The customer block prints only when CustomerId is
		/// set, and the login line inside it only when the login is not null. The closing
		/// underscore rule always prints.
		/// </summary>
		public static EscPos WritePreparationHeader(EscPos escPos, ClaimPreparationSalesOrder cps)
		{
			// Ecrit le contenu titre
			PrintPreparation_Name_Guest(escPos, cps);

			// Ecrit le contenu du client
			if (cps.SalesOrder.CustomerId != null)
			{
				escPos
					.Normal()
					.Left();

				escPos.LineWithUnderscore();

				escPos.WriteLine("CLIENT : ");
				if (cps.SalesOrder.CustomerLogin != null)
				{
					escPos
						.Center()
						.NormalPlus()
						.Write("{0}", cps.SalesOrder.CustomerLogin)
						.CrLf();
				}
			}

			escPos
					.Normal()
					.Left();

			escPos.LineWithUnderscore();

			// Retour
			return escPos;
		}

		/// <summary>
		/// Sales type code "SP" is labelled "TABLE"; any other type uses its SalesTypeName. For
		/// example, order "12" of type SP with 4 guests gives "TABLE : 12" padded to
		/// CharCountPerLine - 7 columns, followed by "CV : 4" right-aligned in the last 7.
		/// </summary>
		public static EscPos PrintPreparation_Name_Guest(EscPos escPos, ClaimPreparationSalesOrder cps)
		{
			// Formatage du titre (table ou positionnement)
			string sTableName = null;
			if (cps.SalesOrder.SalesTypeCode == "SP")
				sTableName = "TABLE";
			else
				sTableName = cps.SalesOrder.SalesTypeName;
			string sContentName = sTableName + " : " + cps.SalesOrder.Name;

			// Formatage du nb de personnes
			string sGuestCount = string.Empty;
			// A null or zero guest count leaves the 7-column slot blank.
			if (cps.SalesOrder.GuestCount != null && cps.SalesOrder.GuestCount != 0)
			{
				sGuestCount = "CV : " + cps.SalesOrder.GuestCount;
			}

			escPos.Left().NormalPlus();
			escPos.WritePadRight(escPos.CharCountPerLine - 7, sContentName);
			escPos.WritePadLeft(7, sGuestCount).CrLf();

			// Retour
			return escPos;
		}

		/// <summary>
		/// The footer writes the user login, the current date and time, and the options name on one
		/// line in the reduced font. Column widths depend on line width.
		/// </summary>
		public static EscPos WritePreparationFooter(EscPos escPos, ClaimPreparationSalesOrder cps)
		{
			escPos.Normal();
			escPos.Left();

			escPos.LineWithUnderscore();

			escPos.NormalMinus();

			// A 52-column printer uses fixed widths of 18, 22 and 16 and a full date. Other widths
			// use 8 and 11, with the rest going to the options name: a 32-column line gives 32 - 8
			// - 11 = 13.
			if (escPos.CharCountPerLine == 52)
			{
				// A null SalesOrder prints a blank in the login column.
				if (cps.SalesOrder != null)
					escPos.WritePadRight(18, "PAR : {0}", cps.SalesOrder.ActualUserLogin);
				else escPos.WritePadRight(18, " ");
				escPos.WritePadLeft(22, EscPos.ReplaceSpecialChars("Le {0:dd/MM/yyyy HH:mm}", DateTime.Now));
				escPos.WritePadLeft(16, cps.Options.Name).CrLf();
			}
			else
			{
				if (cps.SalesOrder != null)
					escPos.WritePadRight(8, "{0}", cps.SalesOrder.ActualUserLogin);
				else escPos.WritePadRight(8, " ");
				escPos.WritePadLeft(11, EscPos.ReplaceSpecialChars("{0:dd/MM HH:mm}", DateTime.Now));
				escPos.WritePadLeft(escPos.CharCountPerLine - 8 - 11, cps.Options.Name).CrLf();
			}

			escPos.Normal();

			// The Code 93 barcode of the order name prints only when the option is set and a sales
			// order is present, with the name repeated as text below it.
			if (cps.Options.PrintNameBarCode && cps.SalesOrder != null)
			{
				escPos.CrLf();
				escPos.Center().WriteCode93Barcode(cps.SalesOrder.Name);
				escPos.Center().Write(cps.SalesOrder.Name).CrLf();
				escPos.Left().Normal();
			}

			if (!string.IsNullOrEmpty(cps.Options.PrintPreparation_Footer))
				escPos
					.Center()
					.WriteLine(cps.Options.PrintPreparation_Footer)
					.Left();

			escPos.CrLf();
			escPos.CrLf();

			// The partial cut ends the ticket, so footer content must be written before it.
			escPos.PartialCut();

			// Retour
			return escPos;
		}

		/// <summary>
		/// Prints one order line and its nested details, either as a sync notice (isSyncItem) or as
		/// a normal send. The strike and reverse modes switched on at the start are switched back
		/// at the end under the same conditions, so every pair matches.
		/// </summary>
		public static EscPos WritePreparationSalesOrderDetail(EscPos escPos, SalesOrderDetail sod, bool isSyncItem, bool isFirstSyncItem, ClaimPreparationSalesOrder cps)
		{
			// Check Strike
			if (sod.IsCancelled && sod.SendStatus < 1)
				escPos.StrikeOn();

			// A negative quantity not yet at SendStatus 2 is highlighted. With
			// Behaviour_ReverseBlock, reverse is turned off here and back on at the end. Otherwise
			// it is on for this line and off afterwards.
			if (sod.Qty < 0 && sod.SendStatus < 2)
			{
				if (cps.Options.Behaviour_ReverseBlock)
					escPos.WhiteBlackReverseOff().CrLf();
				else
				{
					escPos.WhiteBlackReverseOn();
				}
			}

			// Gestion des Signalement/Synchro
			if (isSyncItem)
			{
				// Set default charge TabChar
				int TabChar = 8;

				// Ecrit l'entete des synchros en italique
				if (cps.Options.PrintPreparation_IsSyncItemFontSizeEqualRoot)
				{
					if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
					{
						escPos.NormalPlus();

						escPos.Left().ItalicOn();

						TabChar = 5;
						// The SYNCHRO banner prints only before the first sync item, and only when
						// sync details are enabled.
						if (isFirstSyncItem && cps.Options.Behaviour_PrintSyncDetails)
						{
							escPos.CrLf();
							escPos.WritePadRight(escPos.CharCountPerLine, "****************** SYNCHRO *").CrLf();
						}

					}
					else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
					{
						escPos.DoubleWidthHeigth();

						escPos.Left().ItalicOn();

						TabChar = 5;
						if (isFirstSyncItem && cps.Options.Behaviour_PrintSyncDetails)
						{
							escPos.CrLf();
							escPos.WritePadRight(escPos.CharCountPerLine, "*********** SYNCHRO *").CrLf();
						}

					}
					else  // Normal
					{
						escPos.Normal();

						escPos.Left().ItalicOn();

						if (isFirstSyncItem && cps.Options.Behaviour_PrintSyncDetails)
						{
							escPos.CrLf();
							escPos.WritePadRight(escPos.CharCountPerLine, "******************************** SYNCHRO *").CrLf();
						}
					}
				}
				else // Write Normal
				{
					escPos.Left().Normal().ItalicOn();

					if (isFirstSyncItem && cps.Options.Behaviour_PrintSyncDetails)
					{
						escPos.CrLf();
						escPos.WritePadRight(escPos.CharCountPerLine, "******************************** SYNCHRO *").CrLf();
					}
				}

				if (cps.Options.Behaviour_PrintSyncDetails)
				{
					escPos.Left();
					// The quantity is right-aligned in 3 columns and followed by a space, and the
					// name fills the remaining CharCountPerLine - 4. "0.###" prints 2.50 as "2.5"
					// and 3 as "3".
					escPos.WritePadLeft(3, sod.Qty.ToString("0.###"));
					escPos.Write(" ");
					escPos.WritePadRight(escPos.CharCountPerLine - 4, GetSalesOrderDetailPreparationName(sod, cps)).CrLf();

					// Ecrit les stocks optionnels ou les demandes d'ingredient
					foreach (object o in sod.Details)
						if (o is SalesOrderDetailAdjective)
						{
							// Text wraps at nContentTabChar - 2 to leave room for the "# " prefix.
							// For example, 42 columns with TabChar 8 gives 34 content columns and
							// wraps at 32.
							int nContentTabChar = escPos.CharCountPerLine - TabChar; // Effective space 
							foreach (string line in StringServices.SplitTextInLines((o as SalesOrderDetailAdjective).Name, nContentTabChar - 2, 0, 0))
							{
								escPos.WritePadRight(TabChar, " ");
								escPos.WritePadRight(nContentTabChar, "# " + line).CrLf();
							}
						}

						// Ecrit les sous titre
						else if (o is SalesOrderSeparator)
						{
							// The dash rule is CharCountPerLine - TabChar long and right-aligned,
							// so it starts under the detail indent.
							escPos.WritePadLeft(escPos.CharCountPerLine, new string('-', (escPos.CharCountPerLine - TabChar))).CrLf();
						}

						// Ecrit les stocks optionnels ou les demandes d'ingredient
						else if (o is SalesOrderDetailSalesOrderDetailAdjective)
						{
							int nContentTabChar = escPos.CharCountPerLine - TabChar; // Effective space 
							foreach (string line in StringServices.SplitTextInLines((o as SalesOrderDetailSalesOrderDetailAdjective).Name, nContentTabChar - 2, 0, 0))
							{
								escPos.WritePadRight(TabChar, " ");
								escPos.WritePadRight(nContentTabChar, "# " + line).CrLf();
							}
						}

						// Ecrit les stocks optionnels ou les demandes d'ingredient
						else if (o is SalesOrderDetailItem)
						{
							// Ecrit l'article non retiré "Ajouter un Toping"...
							escPos.WritePadRight(TabChar, " ");
							escPos.WritePadRight(escPos.CharCountPerLine - (TabChar), GetDetailPreparationName(o as SalesOrderDetailItem, cps)).CrLf();

							// Ecrit les details du sous produit "Ajouter un Toping"...
							foreach (object o_sub in (o as SalesOrderDetailItem).Details)
								if (o_sub is SalesOrderDetailAdjective)
								{
									// Second-level details are indented by TabChar + 2, and their
									// own adjectives by TabChar + 4.
									int nSubItemTab = TabChar + 2;
									int nContentTabChar = escPos.CharCountPerLine - nSubItemTab; // Effective space 
									foreach (string line in StringServices.SplitTextInLines((o_sub as SalesOrderDetailAdjective).Name, nContentTabChar - 2, 0, 0))
									{
										escPos.WritePadRight(nSubItemTab, " ");
										escPos.WritePadRight(nContentTabChar, "# " + line).CrLf();
									}
								}
								else if (o_sub is SalesOrderDetailItem) // SalesOrderDetailItem
								{
									int nSubItemTab = TabChar + 2;
									escPos.WritePadRight(nSubItemTab, " ");
									escPos.WritePadRight(escPos.CharCountPerLine - (TabChar + 2), GetDetailPreparationName(o_sub as SalesOrderDetailItem, cps)).CrLf();

									// Ecrit les details du sous produit "Ajouter un Toping"...
									foreach (object o_sub_sub in (o_sub as SalesOrderDetailItem).Details)
									{
										// The font and TabChar set here stay in effect for the
										// rest of this order line's details, including later
										// siblings.
										if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
										{
											if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
											{
												escPos.NormalPlus();
												TabChar = 5;
												nSubItemTab = TabChar + 2;
											}
											else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
											{
												escPos.DoubleWidthHeigth();
												TabChar = 5;
												nSubItemTab = TabChar + 2;
											}
											else
											{
												escPos.Normal();
												nSubItemTab = TabChar + 2;
											}
										}
										else
										{
											escPos.Normal();
											nSubItemTab = TabChar + 2;
										}

										int nContentTabChar;
										// Ecrit les stocks optionnels ou les demandes d'ingredient
										if (o_sub_sub is SalesOrderDetailAdjective)
										{
											nContentTabChar = escPos.CharCountPerLine - (nSubItemTab + 2); // Effective space 
											foreach (string line in StringServices.SplitTextInLines((o_sub_sub as SalesOrderDetailAdjective).Name, nContentTabChar - 2, 0, 0))
											{
												escPos.WritePadRight(nSubItemTab + 2, " ");
												escPos.WritePadRight((nContentTabChar), "# " + line).CrLf();
											}
										}
										// Ecrit les stocks optionnels ou les demandes d'ingredient
										else if (o_sub_sub is SalesOrderDetailItem) // SalesOrderDetailItem
										{
											escPos.WritePadRight(nSubItemTab + 2, " ");
											escPos.WritePadRight(escPos.CharCountPerLine - (nSubItemTab + 2), GetDetailPreparationName(o_sub_sub as SalesOrderDetailItem, cps)).CrLf();
										}
									}
								}
						}
				}
				else if (escPos.CharCountPerLine > 40)
				{
					// Without sync details, one right-aligned line such as "* 2 Burger *" is
					// printed. At 40 columns or fewer the spaces inside the stars are dropped.
					escPos.WritePadLeft(escPos.CharCountPerLine, "* {0} {1} *", sod.Qty, sod.Name).CrLf();
				}
				else
				{
					escPos.WritePadLeft(escPos.CharCountPerLine, "*{0} {1}*", sod.Qty, sod.Name).CrLf();
				}

				escPos.ItalicOff();
			}

			else // OnSend
			{
				// Gestion des fontes
				SetPrintPreparationFontSizeNormalSelectionLine(ref cps, ref escPos);

				escPos.Left();
				escPos.WritePadLeft(3, sod.Qty.ToString("0.###"));
				escPos.Write(" ");
				escPos.WritePadRight(escPos.CharCountPerLine - 4, GetSalesOrderDetailPreparationName(sod, cps)).CrLf();

				// Ecrit les stocks optionnels ou les demandes d'ingredient
				foreach (object o in sod.Details)
				{
					int TabChar = 8;
					int nMaxCharCount = escPos.CharCountPerLine;

					// Gestion des fontes
					SetPrintPreparationFontSizeNormalDetail(out TabChar, out nMaxCharCount, ref cps, ref escPos); // For Root & Sub 1, 2 items

					// Ecrit les stocks optionnels ou les demandes d'ingredient
					if (o is SalesOrderDetailAdjective)
					{
						// The content width is taken once, after the detail font is set. The
						// options do not change in between, so re-applying the font before each
						// wrapped line selects the same mode.
						int nContentTabChar = escPos.CharCountPerLine - TabChar; // Effective space 

						foreach (string line in StringServices.SplitTextInLines((o as SalesOrderDetailAdjective).Name, nContentTabChar - 2, 0, 0))
						{
							// Gestion des fontes
							SetPrintPreparationFontSizeNormalDetail(out TabChar, out nMaxCharCount, ref cps, ref escPos);

							// Write line
							escPos.WritePadRight(TabChar, " ");
							escPos.WritePadRight(nContentTabChar, "# " + line).CrLf();
						}
					}

					// Ecrit les sous titre
					else if (o is SalesOrderSeparator)
					{
						// The rule width uses nMaxCharCount, which the helper reads after applying
						// the detail font.
						escPos.WritePadLeft(nMaxCharCount, new string('-', (nMaxCharCount - TabChar))).CrLf();
					}

					// Ecrit les stocks optionnels ou les demandes d'ingredient
					else if (o is SalesOrderDetailSalesOrderDetailAdjective)
					{
						int nContentTabChar = escPos.CharCountPerLine - TabChar; // Effective space 

						foreach (string line in StringServices.SplitTextInLines((o as SalesOrderDetailSalesOrderDetailAdjective).Name, nContentTabChar - 2, 0, 0))
						{
							// Gestion des fontes
							SetPrintPreparationFontSizeNormalDetail(out TabChar, out nMaxCharCount, ref cps, ref escPos);

							// Write line
							escPos.WritePadRight(TabChar, " ");
							escPos.WritePadRight(nContentTabChar, "# " + line).CrLf();
						}
					}

					// Ecrit les stocks optionnels ou les demandes d'ingredient
					else if (o is SalesOrderDetailItem)
					{
						// Ecrit l'article non retiré "Ajouter un Toping"...
						escPos.WritePadRight(TabChar, " ");
						escPos.WritePadRight(escPos.CharCountPerLine - (TabChar), GetDetailPreparationName(o as SalesOrderDetailItem, cps)).CrLf();

						// Ecrit les details du sous produit "Ajouter un Toping"...
						foreach (object o_sub in (o as SalesOrderDetailItem).Details)
						{
							// Gestion des fontes
							SetPrintPreparationFontSizeNormalDetail(out TabChar, out nMaxCharCount, ref cps, ref escPos); // For Root & Sub 1, 2 items

							if (o_sub is SalesOrderDetailAdjective)
							{
								int nSubItemTab = TabChar + 2;
								int nContentTabChar = escPos.CharCountPerLine - nSubItemTab; // Effective space 

								foreach (string line in StringServices.SplitTextInLines((o_sub as SalesOrderDetailAdjective).Name, nContentTabChar - 2, 0, 0))
								{
									// Gestion des fontes
									SetPrintPreparationFontSizeNormalDetail(out TabChar, out nMaxCharCount, ref cps, ref escPos); // For Root & Sub 1, 2 items

									// Write line
									escPos.WritePadRight(nSubItemTab, " ");
									escPos.WritePadRight(nContentTabChar, "# " + line).CrLf();
								}
							}
							else if (o_sub is SalesOrderDetailItem) // SalesOrderDetailItem
							{
								int nSubItemTab = TabChar + 2;

								// Write header
								escPos.WritePadRight(nSubItemTab, " ");
								escPos.WritePadRight(escPos.CharCountPerLine - (TabChar + 2), GetDetailPreparationName(o_sub as SalesOrderDetailItem, cps)).CrLf();

								// Ecrit les details du sous produit "Ajouter un Toping"...
								foreach (object o_sub_sub in (o_sub as SalesOrderDetailItem).Details)
								{
									// Gestion des fontes
									SetPrintPreparationFontSizeNormalDetail(out TabChar, out nMaxCharCount, ref cps, ref escPos); // For Root & Sub 1, 2 items

									int nContentTabChar;
									// Ecrit les stocks optionnels ou les demandes d'ingredient
									if (o_sub_sub is SalesOrderDetailAdjective)
									{
										nContentTabChar = escPos.CharCountPerLine - (nSubItemTab + 2); // Effective space 

										foreach (string line in StringServices.SplitTextInLines((o_sub_sub as SalesOrderDetailAdjective).Name, nContentTabChar - 2, 0, 0))
										{
											// Gestion des fontes
											SetPrintPreparationFontSizeNormalDetail(out TabChar, out nMaxCharCount, ref cps, ref escPos); // For Root & Sub 1, 2 items

											// Write line
											escPos.WritePadRight(nSubItemTab + 2, " ");
											escPos.WritePadRight((nContentTabChar), "# " + line).CrLf();
										}
									}
									// Ecrit les stocks optionnels ou les demandes d'ingredient
									else if (o_sub_sub is SalesOrderDetailItem) // SalesOrderDetailItem
									{
										// Write line
										escPos.WritePadRight(nSubItemTab + 2, " ");
										escPos.WritePadRight(escPos.CharCountPerLine - (nSubItemTab + 2), GetDetailPreparationName(o_sub_sub as SalesOrderDetailItem, cps)).CrLf();
									}
								}
							}
						}
					}
				}
			}

			//  Unset IsNormalPlus_PrintPreparation_FontSize or IsDoubleWidthAndHeight_PrintPreparation_FontSize 
			escPos.Normal();

			if (sod.Qty < 0 && sod.SendStatus < 2)
			{
				if (cps.Options.Behaviour_ReverseBlock)
					escPos.WhiteBlackReverseOn();
				else
				{
					escPos.WhiteBlackReverseOff();
				}
			}

			// Uncheck Strike
			if (sod.IsCancelled && sod.SendStatus < 1)
				escPos.StrikeOff();

			// Retour
			return escPos;
		}

		/// <summary>
		/// With PrintInternalCode off, the preparation name is returned. With it on and PrintName
		/// on, the result is "Burger:B12". With PrintName off, only the code is printed, falling
		/// back to the name when the code is null or whitespace.
		/// </summary>
		public static string GetSalesOrderDetailPreparationName(SalesOrderDetail salesOrderDetail, ClaimPreparationSalesOrder cps)
		{
			string printName = salesOrderDetail.PreparationName;
			if (cps.Options.PrintInternalCode)
			{
				if (cps.Options.PrintName)
					printName = string.Format("{0}:{1}", printName, salesOrderDetail.InternalCode);
				else
					printName = string.IsNullOrWhiteSpace(salesOrderDetail.InternalCode) ? printName : salesOrderDetail.InternalCode;
			}
			return printName;
		}

		/// <summary>
		/// Same choices as GetSalesOrderDetailPreparationName but joined with "-", as in
		/// "Frites-F1". When the name is hidden, the name is used only if the code is null, so an
		/// empty code prints as empty.
		/// </summary>
		public static string GetDetailPreparationName(SalesOrderDetailItem salesOrderDetailItem, ClaimPreparationSalesOrder cps)
		{
			string printName = salesOrderDetailItem.DisplayPreparationName;

			if (cps.Options.PrintInternalCode)
			{
				if (cps.Options.PrintName)
					printName = string.Format("{0}-{1}", printName, salesOrderDetailItem.InternalCode);
				else
					printName = string.Format("{0}", salesOrderDetailItem.InternalCode ?? printName);
			}
			return printName;
		}

		public static void WriteLevelName(EscPos escPos, ClaimPreparationSalesOrder cps)
		{
			// A null or zero level is shown as the root level 0. The builder is left in the Normal
			// font but still centred.
			if (cps.Level == null || cps.Level.Value == 0) // --Root
			{
				escPos
					.Center()
					.NormalPlus()
					.Underline2()
					.Write("{0}", SalesOrderDetailLevel.GetLevelDisplayName(0, true))
					.UnderlineOff()
					.CrLf()
					.CrLf()
					.Normal();
			}
			else
			{
				escPos
					.Center()
					.NormalPlus()
					.Underline2()
					.Write("{0}", SalesOrderDetailLevel.GetLevelDisplayName(cps.Level.Value, true))
					.UnderlineOff()
					.CrLf()
					.CrLf()
					.Normal();
			}
		}

		/// <summary>
		/// When both enlarged options are set, NormalPlus takes precedence over double width and
		/// height.
		/// </summary>
		static void SetPrintPreparationFontSizeNormalSelectionLine(ref ClaimPreparationSalesOrder cps, ref EscPos escPos)
		{
			if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
				escPos.NormalPlus();
			else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
				escPos.DoubleWidthHeigth();
			else
				escPos.Normal();
		}

		/// <summary>
		/// Sets the detail font and returns the indent: 5 for the enlarged modes and 8 for Normal.
		/// Normal is also used when the detail font does not follow the root. maxCharCount is read
		/// after the font is applied.
		/// </summary>
		static void SetPrintPreparationFontSizeNormalDetail(out int tab, out int maxCharCount, ref ClaimPreparationSalesOrder cps, ref EscPos escPos)
		{
			if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
			{
				if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
				{
					escPos.NormalPlus();
					tab = 5;
					maxCharCount = escPos.CharCountPerLine;
				}
				else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
				{
					escPos.DoubleWidthHeigth();
					tab = 5;
					maxCharCount = escPos.CharCountPerLine;
				}
				else
				{
					escPos.Normal();
					tab = 8;
					maxCharCount = escPos.CharCountPerLine;
				}
			}
			else
			{
				escPos.Normal();
				tab = 8;
				maxCharCount = escPos.CharCountPerLine;
			}
		}
	}
}
