/*
 * Turns a decimal amount into spelled-out words followed by a currency word and a cents fraction,
 * as in "Veinticinco Bolívares con 50/100" or "Twenty five dollars and 50 cts.".
 * CreateNumberInLetters picks a language from the upper-cased currency name and hands the amount
 * to a Spanish or English builder. Each builder formats the absolute value as a two-decimal string
 * and walks it left to right. On each pass it picks a branch by the remaining length (digits still
 * to read plus three characters for separator and cents), appends words from the units, tens and
 * hundreds helpers, and trims the digits it consumed. AfterHundreds lets a group of three zeros be
 * skipped. The last pass appends currency and cents, then the first letter is capitalized and
 * doubled spaces are collapsed.
 */
using System;

namespace TelneVan.Base
{
	/// <summary>
	/// Holds only static members; callers use CreateNumberInLetters, and every other method is a
	/// private step of one of the language paths.
	/// </summary>
	internal class LibNumberInLetters
	{
		/// <summary>
		/// Protected, so the class cannot be instantiated from outside its own hierarchy.
		/// </summary>
		protected LibNumberInLetters()
		{
		}

		/// <summary>
		/// Chooses the language by substring tests on the upper-cased currency name, in this order:
		/// BOLIVAR gives Spanish, then US or DOLAR gives English, then MARC gives the German path,
		/// and anything else falls back to Spanish. Because these are substring tests, a name such
		/// as "usd" also matches US. A name holding both BOLIVAR and US takes Spanish, since that
		/// test comes first. Cents are always requested.
		/// </summary>
		public static String CreateNumberInLetters(Decimal valNumber, bool valWithCoinName, String valCoinName)
		{
			String retval;
			valCoinName = LibString.UCase(valCoinName);
			// An InStr result of zero or more counts as found, so a match at the very start of the
			// name is accepted.
			if ((LibString.InStr(valCoinName, "BOLIVAR") >= 0))
			{
				retval = NumberInLettersInSpanish(valNumber, valWithCoinName, valCoinName, true);
			}
			else
			{
				if ((((LibString.InStr(valCoinName, "US") >= 0)) || (LibString.InStr(valCoinName, "DOLAR") >= 0)))
				{
					retval = NumberInLettersInEnglish(valNumber, valWithCoinName, valCoinName, true);
				}
				else
				{
					if ((LibString.InStr(valCoinName, "MARC") >= 0))
					{
						retval = NumberInLettersInGerman();
					}
					else
					{
						retval = NumberInLettersInSpanish(valNumber, valWithCoinName, valCoinName, true);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Each loop pass reads the leading digit or digits and decides from the current string
		/// length which place they hold. Length 4 is the units digit, 5 the tens and 6 the
		/// hundreds. Lengths 7 to 9 repeat those places for thousands, 10 to 12 for millions and 13
		/// to 15 for thousands of millions.
		/// </summary>
		private static String NumberInLettersInSpanish(Decimal valNumber, bool valWithCoinName, String valCoinName, bool valWithCents)
		{
			String retval = "";
			String myNumberTmpStr;
			// Zero takes a short path that writes "Cero" plus the currency and "00" cents, without
			// the capitalizing and space-collapsing done at the end of the other branch.
			if (((valNumber == 0) || (LibString.Len(valNumber.ToString()) == 0)))
			{
				myNumberTmpStr = "00";
				retval = "Cero";
				retval += CoinAndCentsInSpanish(valNumber, myNumberTmpStr, valWithCoinName, valCoinName, valWithCents);
			}
			else
			{
				// Math.Abs drops the sign, so -5 is spelled the same as 5.
				valNumber = Math.Abs(valNumber);
				// The custom format rounds to two decimals and writes no group separators, so the
				// length is the integer digit count plus three; 1234.5 becomes "1234.50", length
				// 7. The separator follows the current culture, but only positions are read, never
				// the separator character.
				myNumberTmpStr = valNumber.ToString("0.00;-0.00");
				myNumberTmpStr = LibText.CleanSpacesToBothSides(myNumberTmpStr);
				String myFirstNumberInStr, myPreviousNumberInStr;
				// Kept because the singular word for one million depends on the starting length,
				// not on the length at the current pass.
				int initialNumberOfDigits = LibString.Len(myNumberTmpStr);
				while ((myNumberTmpStr != ""))
				{
					myFirstNumberInStr = LibString.Mid(myNumberTmpStr, 0, 1);
					// Last integer digit: writes the unit word, keeps the two cents digits from
					// position 2 on, appends currency and cents and ends the loop; "5.50" gives
					// "cinco " and cents "50".
					if (LibString.Len(myNumberTmpStr) == 4)
					{ //De 0 a 9
						retval += UnitsInSpanish(valNumber, myNumberTmpStr); /*unidades*/
						myNumberTmpStr = LibString.Mid(myNumberTmpStr, 2, LibString.Len(myNumberTmpStr));
						retval += CoinAndCentsInSpanish(valNumber, myNumberTmpStr, valWithCoinName, valCoinName, valWithCents);
						myNumberTmpStr = "";
					}
					else
					{
						if (LibString.Len(myNumberTmpStr) == 5)
						{ //Entre 10 y 99
							// The digit after the tens digit, used to decide whether "y" joins the
							// tens and units words.
							myPreviousNumberInStr = LibString.Mid(myNumberTmpStr, 1, 1);
							retval += DozensInSpanish(valNumber, myNumberTmpStr);
							if (myFirstNumberInStr != "1")
							{
								// Tens from 30 to 90 followed by a nonzero digit need "y", as in
								// 35 "treinta y cinco". The twenties are left out because
								// DozensInSpanish returns the prefix "veinti", which fuses with
								// the unit word, as in 22 "veintidos".
								if ((((myFirstNumberInStr == "3") || (myFirstNumberInStr == "4")) || (myFirstNumberInStr == "5")) || (myFirstNumberInStr == "6")
									|| (myFirstNumberInStr == "7") || (myFirstNumberInStr == "8") || (myFirstNumberInStr == "9"))
								{
									if ((myPreviousNumberInStr != "0") && (myFirstNumberInStr != "1"))
									{
										retval += "y ";
									}
								}
								// Drops only the tens digit, so the next pass spells the units
								// digit at length 4.
								myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
							}
							else
							{
								// A 1 in the tens place makes a single word (diez to diecinueve)
								// covering both digits. The cents, characters 3 and 4 of a string
								// like "15.30", are therefore taken directly and the loop ends.
								myNumberTmpStr = LibString.Mid(myNumberTmpStr, 3, 2);
								retval += CoinAndCentsInSpanish(valNumber, myNumberTmpStr, valWithCoinName, valCoinName, valWithCents);
								myNumberTmpStr = "";
							}
						}
						else
						{
							if (LibString.Len(myNumberTmpStr) == 6)
							{ //Centenas
								retval += HundredsInSpanish(valNumber, myNumberTmpStr);
								// At length 6 AfterHundreds returns the string unchanged; the
								// following Mid drops the hundreds digit.
								myNumberTmpStr = AfterHundreds(myNumberTmpStr);
								myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
							}
							else
							{
								if (LibString.Len(myNumberTmpStr) == 7)
								{ //De 1.000 a 9.999
									// For the thousands digit the string is longer than 4, so
									// UnitsInSpanish gives "un" rather than "uno"; 1234 starts "un
									// mil ".
									retval += UnitsInSpanish(valNumber, myNumberTmpStr) + "mil ";
									myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr) - 1);
								}
								else
								{
									if (LibString.Len(myNumberTmpStr) == 8)
									{ //De 10.000 a 99.999
										myPreviousNumberInStr = LibString.Mid(myNumberTmpStr, 1, 1);
										retval += DozensInSpanish(valNumber, myNumberTmpStr);
										// A teen in the ten-thousands place writes "mil" and
										// consumes both digits, so "12000.00" gives "doce mil ".
										// For other tens only the tens digit goes, and the
										// length-7 pass adds the unit and "mil".
										if (myFirstNumberInStr != "1")
										{
											if ((((myFirstNumberInStr == "3") || (myFirstNumberInStr == "4"))
												|| (myFirstNumberInStr == "5")) || (myFirstNumberInStr == "6")
												|| (myFirstNumberInStr == "7")
												|| (myFirstNumberInStr == "8")
												|| (myFirstNumberInStr == "9"))
											{
												if ((myPreviousNumberInStr != "0") && (myFirstNumberInStr != "1"))
												{
													retval += "y ";
												}
											}
										}
										else
										{
											retval += "mil ";
											myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
										}
										myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
									}
									else
									{
										if (LibString.Len(myNumberTmpStr) == 9)
										{ //Centenas de mil 100.000
											retval += HundredsInSpanish(valNumber, myNumberTmpStr);
											// When the thousands group is "000", AfterHundreds and
											// the next Mid consume all three zeros. This skips the
											// length-7 pass and keeps a stray "mil" out, so
											// 100000000.00 reads "Cien millones".
											myNumberTmpStr = AfterHundreds(myNumberTmpStr);
											myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
										}
										else
										{
											if (LibString.Len(myNumberTmpStr) == 10)
											{ //1.000.000 a 9.999.999
												retval += UnitsInSpanish(valNumber, myNumberTmpStr);
												// The singular "millón" appears only when the number
												// started with exactly seven integer digits
												// beginning with 1, that is 1,000,000 to 1,999,999.
												// Any other count of millions takes "millones", for
												// example 21000000 reads "veintiun millones".
												if (((initialNumberOfDigits == 10) && (myFirstNumberInStr == "1")))
												{
													retval += "millón ";
												}
												else
												{
													retval += "millones ";
												}
												myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
											}
											else
											{
												if (LibString.Len(myNumberTmpStr) == 11)
												{ //entre 10.000.000 y 99.999.999
													myPreviousNumberInStr = LibString.Mid(myNumberTmpStr, 1, 1);
													retval += DozensInSpanish(valNumber, myNumberTmpStr);
													// A teen in the ten-millions place writes "millones"
													// at once and consumes both digits, so "15000000.00"
													// gives "quince millones ".
													if (myFirstNumberInStr != "1")
													{
														if ((((myFirstNumberInStr == "3") || (myFirstNumberInStr == "4"))
															|| (myFirstNumberInStr == "5")) || (myFirstNumberInStr == "6")
															|| (myFirstNumberInStr == "7")
															|| (myFirstNumberInStr == "8")
															|| (myFirstNumberInStr == "9"))
														{
															if ((myPreviousNumberInStr != "0") && (myFirstNumberInStr != "1"))
															{
																retval += "y ";
															}
														}
													}
													else
													{
														if ((((myPreviousNumberInStr == "0")
															|| (myPreviousNumberInStr == "1")) || (myPreviousNumberInStr == "2")
															|| (myPreviousNumberInStr == "3")
															|| (myPreviousNumberInStr == "4")
															|| (myPreviousNumberInStr == "5")
															|| (myPreviousNumberInStr == "6")
															|| (myPreviousNumberInStr == "7")
															|| (myPreviousNumberInStr == "8")
															|| (myPreviousNumberInStr == "9")))
														{
															retval += "millones ";
															myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
														}
													}
													myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
												}
												else
												{
													if (LibString.Len(myNumberTmpStr) == 12)
													{ // Centenas de millón 100.000.000
														retval += HundredsInSpanish(valNumber, myNumberTmpStr);
														myNumberTmpStr = AfterHundreds(myNumberTmpStr);
														// At length 12 a "000" millions group is skipped the
														// same way, so after "millones" is written by the
														// length-13 pass the walk moves straight to the
														// thousands group.
														myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
													}
													else
													{
														if (LibString.Len(myNumberTmpStr) == 13)
														{ //De 1.000.000.000 a 9.999.999.999
															retval += UnitsInSpanish(valNumber, myNumberTmpStr) + "mil ";
															// When the three millions digits that follow are all
															// zero, "millones" is written here because the
															// million passes will be skipped; 1000000000.00
															// reads "Un mil millones".
															if ((LibString.Mid(myNumberTmpStr, 1, 3) == "000"))
															{
																retval += "millones ";
															}
															myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr) - 1);
														}
														else
														{
															if (LibString.Len(myNumberTmpStr) == 14)
															{ //10.000.000.000 a 99.999.999.999
																myPreviousNumberInStr = LibString.Mid(myNumberTmpStr, 1, 1);
																retval += DozensInSpanish(valNumber, myNumberTmpStr);
																if (myFirstNumberInStr != "1")
																{
																	if ((((myFirstNumberInStr == "3") || (myFirstNumberInStr == "4"))
																		|| (myFirstNumberInStr == "5")) || (myFirstNumberInStr == "6")
																		|| (myFirstNumberInStr == "7")
																		|| (myFirstNumberInStr == "8")
																		|| (myFirstNumberInStr == "9"))
																	{
																		if ((myPreviousNumberInStr != "0") && (myFirstNumberInStr != "1"))
																		{
																			retval += "y ";
																		}
																	}
																}
																else
																{
																	retval += "mil ";
																	myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
																	// Same zero-millions check as in the length-13
																	// branch, made after the teen's second digit has
																	// been dropped.
																	if ((LibString.Mid(myNumberTmpStr, 1, 3) == "000"))
																	{
																		retval += "millones ";
																	}
																}
																myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
															}
															else
															{
																if (LibString.Len(myNumberTmpStr) == 15)
																{ // Centenas de miles de millones 100.000.000.000
																	retval += HundredsInSpanish(valNumber, myNumberTmpStr);
																	myNumberTmpStr = AfterHundreds(myNumberTmpStr);
																	myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
																}
																else
																{
																	// A string longer than 15, that is an integer part
																	// of 13 or more digits, ends the loop without adding
																	// words.
																	myNumberTmpStr = "";
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				// Capitalizes only the first letter. The Replace then merges the doubled space
				// left where a word ending in a space meets the " Bolívares" tail, as in
				// "veinticinco  Bolívares".
				retval = LibString.UCase(LibString.Mid(retval, 0, 1)) + LibString.Mid(retval, 1, LibString.Len(retval));
				retval = LibString.Replace(retval, "  ", " ");
			}
			return retval;
		}

		/// <summary>
		/// Builds the text that follows the number words: a leading space, the fixed word Bolívar
		/// or Bolívares when asked for, and " con NN/100" with the cents passed in. The word is
		/// singular only when the integer part from TruncToNDecimals is 1, so 1.50 gives "Bolívar",
		/// while 0.50 and 2.00 give "Bolívares".
		/// </summary>
		private static String CoinAndCentsInSpanish(Decimal valNumber, String valCentsStr, bool valWithCoinName, String valCoinName, bool valWithCents)
		{
			String retval = " ";
			if (valWithCoinName)
			{
				if (LibMath.TruncToNDecimals(valNumber, 0) == 1 && valNumber != LibConvert.ToDec(0.99) && valNumber != 0)
				{
					retval += "Bolívar";
				}
				else
				{
					retval += "Bolívares";
				}
			}
			if (valWithCents)
			{
				// The cents text is used as passed: the two cents digits of the formatted string,
				// or "00" from the zero path.
				retval = retval + " con " + valCentsStr + "/100";
			}
			return retval;
		}

		/// <summary>
		/// Spells only the first character of the string; the length just tells which place it
		/// holds. A zero integer part gives "cero" with no trailing space, so 0.50 reads "Cero
		/// Bolívares con 50/100". A "0" digit matches no case and yields an empty string.
		/// </summary>
		private static String UnitsInSpanish(Decimal valNumber, String valNumberStr)
		{
			String firstNumberInStr = LibString.Mid(valNumberStr, 0, 1);
			String retval = "";
			if (LibMath.TruncToNDecimals(valNumber, 0) == 0)
			{
				retval = "cero";
			}
			else
			{
				
				switch (firstNumberInStr)
				{
					case "1":
						// "uno" is used only for the final digit of an amount whose integer part
						// is not 1, as in 21 "veintiuno" or 31 "treinta y uno". An amount of
						// exactly 1, and a 1 in higher places, use "un" ("un Bolívar", "un mil").
						if (LibString.Len(valNumberStr) == 4 && LibMath.TruncToNDecimals(valNumber, 0) != 1)
						{
							retval = "uno ";
						}
						else
						{
							retval = "un ";
						}
						break;
					case "2":
						retval = "dos ";
						break;
					case "3":
						retval = "tres ";
						break;
					case "4":
						retval = "cuatro ";
						break;
					case "5":
						retval = "cinco ";
						break;
					case "6":
						retval = "seis ";
						break;
					case "7":
						retval = "siete ";
						break;
					case "8":
						retval = "ocho ";
						break;
					case "9":
						retval = "nueve ";
						break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Reads the first two characters as the tens and units digits. Teens return one complete
		/// word. The twenties return "veinte" for 20 and otherwise the bare prefix "veinti", so the
		/// caller's unit word attaches, as in 27 "veintisiete". A "0" tens digit matches no case
		/// and returns an empty string, which happens while the passes go through zero groups.
		/// </summary>
		private static String DozensInSpanish(Decimal valNumber, String valNumberStr)
		{
			String firstNumberInStr = LibString.Mid(valNumberStr, 0, 1);
			String lastNumberInStr = LibString.Mid(valNumberStr, 1, 1);
			String retval = "";
			switch (firstNumberInStr)
			{
				case "1":
					switch (lastNumberInStr)
						{
							case "0":
								retval = "diez ";
								break;
							case "1":
								retval = "once ";
								break;
							case "2":
								retval = "doce ";
								break;
							case "3":
								retval = "trece ";
								break;
							case "4":
								retval = "catorce ";
								break;
							case "5":
								retval = "quince ";
								break;
							case "6":
								retval = "dieciseis ";
								break;
							case "7":
								retval = "diecisiete ";
								break;
							case "8":
								retval = "dieciocho ";
								break;
							case "9":
								retval = "diecinueve ";
								break;
						}
					break;
				case "2":
					if (lastNumberInStr == "0")
					{
						retval = "veinte ";
					}
					else
					{
						retval = "veinti";
					}
					break;
				case "3":
					retval = "treinta ";
					break;
				case "4":
					retval = "cuarenta ";
					break;
				case "5":
					retval = "cincuenta ";
					break;
				case "6":
					retval = "sesenta ";
					break;
				case "7":
					retval = "setenta ";
					break;
				case "8":
					retval = "ochenta ";
					break;
				case "9":
					retval = "noventa ";
					break;
			}
			return retval;
		}

		/// <summary>
		/// Gives "cien" only for an exact hundred (next two digits 00) and "ciento" before anything
		/// else, so 100 reads "cien" and 150 reads "ciento cincuenta". A 0 digit gives nothing, so
		/// a zero hundreds place inside a longer number adds no word.
		/// </summary>
		private static String HundredsInSpanish(Decimal valNumber, String valNumberStr)
		{
			String firstNumberInStr = LibString.Mid(valNumberStr, 0, 1);
			String secondNumberInStr = LibString.Mid(valNumberStr, 1, 1);
			String thirdNumberInStr = LibString.Mid(valNumberStr, 2, 1);
			String retval = "";
			switch (firstNumberInStr)
			{
				case "1":
					if (secondNumberInStr == "0" && thirdNumberInStr == "0")
					{
						retval = "cien ";
					}
					else
					{
						retval = "ciento ";
					}
					break;
				case "2":
					retval = "doscientos ";
					break;
				case "3":
					retval = "trescientos ";
					break;
				case "4":
					retval = "cuatrocientos ";
					break;
				case "5":
					retval = "quinientos ";
					break;
				case "6":
					retval = "seiscientos ";
					break;
				case "7":
					retval = "setecientos ";
					break;
				case "8":
					retval = "ochocientos ";
					break;
				case "9":
					retval = "novecientos ";
					break;
				case "0":
					retval = "";
					break;
			}
			return retval;
		}

		/// <summary>
		/// Follows the same length-driven walk as the Spanish version, with English words. It
		/// handles lengths 3 to 12, so integer parts up to nine digits; longer strings end the loop
		/// without words. Tens and units are written as separate words, so 25.50 gives "Twenty five
		/// dollars and 50 cts.".
		/// </summary>
		private static String NumberInLettersInEnglish(Decimal valNumber, bool valWithCoinName, String valCoinName, bool valWithCents)
		{
			String retval = "";
			String myNumberTmpStr;
			if ((valNumber == 0))
			{
				myNumberTmpStr = "00";
				retval = "Zero";
				retval += CoinAndCents(valNumber, myNumberTmpStr, valWithCoinName, valCoinName, valWithCents);
			}
			else
			{
				valNumber = Math.Abs(valNumber);
				myNumberTmpStr = valNumber.ToString("0.00;-0.00");
				myNumberTmpStr = LibText.CleanSpacesToBothSides(myNumberTmpStr);
				String myFirstNumberInStr;
				int initialNumberOfDigits = LibString.Len(myNumberTmpStr);
				while ((myNumberTmpStr != ""))
				{
					// Reached after a teen has consumed both the tens and units digits, leaving
					// only the separator and cents. For "15.30" this is ".30" after "fifteen ";
					// the separator is dropped and the cents finish the text.
					if (LibString.Len(myNumberTmpStr) == 3)
					{ //Menor que 1
						myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
						retval += CoinAndCents(valNumber, myNumberTmpStr, valWithCoinName, valCoinName, valWithCents);
						myNumberTmpStr = "";
					}
					else
					{
						if (LibString.Len(myNumberTmpStr) == 4)
						{ //De 0 a 9
							retval += Units(valNumber, myNumberTmpStr); /*unidades*/
							myNumberTmpStr = LibString.Mid(myNumberTmpStr, 2, LibString.Len(myNumberTmpStr));
							retval += CoinAndCents(valNumber, myNumberTmpStr, valWithCoinName, valCoinName, valWithCents);
							myNumberTmpStr = "";
						}
						else
						{
							if (LibString.Len(myNumberTmpStr) == 5)
							{ //Entre 10 y 99
								myFirstNumberInStr = LibString.Mid(myNumberTmpStr, 0, 1);
								retval += Dozens(valNumber, myNumberTmpStr);
								// A teen covers both digits, so a second character is dropped
								// here. For other tens only the tens digit goes, and the units
								// pass follows.
								if (myFirstNumberInStr == "1")
								{
									if (LibString.Len(myNumberTmpStr) == 8)
									{
										retval += "thousand ";
									}
									if (LibString.Len(myNumberTmpStr) == 11)
									{
										retval += "millions ";
									}
									myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
								}
								myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
							}
							else
							{
								if (LibString.Len(myNumberTmpStr) == 6)
								{ //Centenas
									retval += Hundreds(valNumber, myNumberTmpStr);
									myNumberTmpStr = AfterHundreds(myNumberTmpStr);
									myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
								}
								else
								{
									if (LibString.Len(myNumberTmpStr) == 7)
									{ //De 1.000 a 9.999
										retval += Units(valNumber, myNumberTmpStr);
										retval += "thousand ";
										myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
									}
									else
									{
										if (LibString.Len(myNumberTmpStr) == 8)
										{ //De 10.000 a 99.999
											myFirstNumberInStr = LibString.Mid(myNumberTmpStr, 0, 1);
											retval += Dozens(valNumber, myNumberTmpStr);
											// A teen in the ten-thousands place writes "thousand"
											// and consumes both digits, so 12000.00 gives "twelve
											// thousand". For other tens, such as 25000.00, the
											// length-7 pass writes "five thousand".
											if (myFirstNumberInStr == "1")
											{
												if (LibString.Len(myNumberTmpStr) == 8)
												{
													retval += "thousand ";
												}
												if (LibString.Len(myNumberTmpStr) == 11)
												{
													retval += "millions ";
												}
												myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
											}
											myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
										}
										else
										{
											if (LibString.Len(myNumberTmpStr) == 9)
											{ //Centenas de mil 100.000
												retval += Hundreds(valNumber, myNumberTmpStr);
												// Skips an all-zero thousands group the same way as
												// the Spanish walk; 100000000.00 reads "One hundred
												// millions dollars and 00 cts.".
												myNumberTmpStr = AfterHundreds(myNumberTmpStr);
												myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
											}
											else
											{
												if (LibString.Len(myNumberTmpStr) == 10)
												{ //1.000.000 a 9.999.999
													myFirstNumberInStr = LibString.Mid(myNumberTmpStr, 0, 1);
													retval += Units(valNumber, myNumberTmpStr);
													// Singular "million" follows the same rule as in
													// Spanish: only for seven starting integer digits
													// with a leading 1.
													if (((initialNumberOfDigits == 10) && (myFirstNumberInStr == "1")))
													{
														retval += "million ";
													}
													else
													{
														retval += "millions ";
													}
													myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
												}
												else
												{
													if (LibString.Len(myNumberTmpStr) == 11)
													{ //entre 10.000.000 y 99.999.999
														myFirstNumberInStr = LibString.Mid(myNumberTmpStr, 0, 1);
														retval += Dozens(valNumber, myNumberTmpStr);
														// A teen in the ten-millions place writes "millions"
														// and consumes both digits, so 15000000.00 gives
														// "fifteen millions".
														if (myFirstNumberInStr == "1")
														{
															if (LibString.Len(myNumberTmpStr) == 8)
															{
																retval += "thousand ";
															}
															if (LibString.Len(myNumberTmpStr) == 11)
															{
																retval += "millions ";
															}
															myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
														}
														myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
													}
													else
													{
														if (LibString.Len(myNumberTmpStr) == 12)
														{ // Centenas de millón 100.000.000
															retval += Hundreds(valNumber, myNumberTmpStr);
															myNumberTmpStr = AfterHundreds(myNumberTmpStr);
															myNumberTmpStr = LibString.Mid(myNumberTmpStr, 1, LibString.Len(myNumberTmpStr));
														}
														else
														{
															// A string longer than 12, that is an integer part
															// of ten or more digits, ends the loop without
															// adding words.
															myNumberTmpStr = "";
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				retval = LibString.UCase(LibString.Mid(retval, 0, 1)) + LibString.Mid(retval, 1, LibString.Len(retval));
				retval = LibString.Replace(retval, "  ", " ");
			}
			return retval;
		}

		/// <summary>
		/// Works like the Spanish tail but writes "dollar" or "dollars" and " and NN cts.". The
		/// word is singular only when the integer part is 1.
		/// </summary>
		private static String CoinAndCents(Decimal valNumber, String valCentsStr, bool valWithCoinName, String valCoinName, bool valWithCents)
		{
			String retval = " ";
			if (valWithCoinName)
			{
				if (LibMath.TruncToNDecimals(valNumber, 0) == 1 && valNumber != LibConvert.ToDec(0.99) && valNumber != 0)
				{
					retval += "dollar";
				}
				else
				{
					retval += "dollars";
				}
			}
			if (valWithCents)
			{
				retval = retval + " and " + valCentsStr + " cts.";
			}
			return retval;
		}

		/// <summary>
		/// Spells the first character of the string. A zero integer part gives "zero " whatever the
		/// string holds; otherwise a "0" digit gives an empty string.
		/// </summary>
		private static String Units(Decimal valNumber, String valNumberStr)
		{
			String retval = "";
			String firstNumberInStr = LibString.Mid(valNumberStr, 0, 1);
			if (LibMath.TruncToNDecimals(valNumber, 0) == 0)
			{
				retval = "zero ";
			}
			else
			{
				switch (firstNumberInStr)
				{
					case "1":
						retval = "one ";
						break;
					case "2":
						retval = "two ";
						break;
					case "3":
						retval = "three ";
						break;
					case "4":
						retval = "four ";
						break;
					case "5":
						retval = "five ";
						break;
					case "6":
						retval = "six ";
						break;
					case "7":
						retval = "seven ";
						break;
					case "8":
						retval = "eight ";
						break;
					case "9":
						retval = "nine ";
						break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Teens return their full word. Other tens return the tens word alone, leaving the unit to
		/// the next pass, and "0" returns an empty string.
		/// </summary>
		private static String Dozens(Decimal valNumber, String valNumberStr)
		{
			String retval = "";
			String firstNumberInStr = LibString.Mid(valNumberStr, 0, 1);
			String lastNumberInStr = LibString.Mid(valNumberStr, 1, 1);
			switch (firstNumberInStr)
			{
				case "1":
					switch (lastNumberInStr)
					{
						case "0":
							retval = "ten ";
							break;
						case "1":
							retval = "eleven ";
							break;
						case "2":
							retval = "twelve ";
							break;
						case "3":
							retval = "thirteen ";
							break;
						case "4":
							retval = "fourteen ";
							break;
						case "5":
							retval = "fifteen ";
							break;
						case "6":
							retval = "sixteen ";
							break;
						case "7":
							retval = "seventeen ";
							break;
						case "8":
							retval = "eighteen ";
							break;
						case "9":
							retval = "nineteen ";
							break;
					}
					break;
				case "2":
					retval = "twenty ";
					break;
				case "3":
					retval = "thirty ";
					break;
				case "4":
					retval = "forty ";
					break;
				case "5":
					retval = "fifty ";
					break;
				case "6":
					retval = "sixty ";
					break;
				case "7":
					retval = "seventy ";
					break;
				case "8":
					retval = "eighty ";
					break;
				case "9":
					retval = "ninety ";
					break;
				case "0":
					retval = "";
					break;
			}
			return retval;
		}

		/// <summary>
		/// Reuses Units on the first digit and adds "hundred", so 300 gives "three hundred"; a 0
		/// hundreds digit adds nothing. Units cannot reach its zero case here, because a string of
		/// six or more characters means an integer part of at least 100.
		/// </summary>
		private static String Hundreds(Decimal valNumber, String valNumberStr)
		{
			String retval = "";
			String firstNumberInStr = LibString.Mid(valNumberStr, 0, 1);
			String secondNumberInStr = LibString.Mid(valNumberStr, 1, 1);
			String thirdNumberInStr = LibString.Mid(valNumberStr, 2, 1);
			if ((firstNumberInStr != "0"))
			{
				retval = Units(valNumber, valNumberStr);
				retval += "hundred ";
			}
			return retval;
		}

		/// <summary>
		/// Shows a warning through LibMsg.Warning and returns a fixed uppercase text in place of
		/// spelled-out words; it takes no amount.
		/// </summary>
		private static String NumberInLettersInGerman()
		{
			LibMsg.Warning("Falta Programarlo para Alemán");
			return "FALTA ALEMÁN";
		}

		private static String UnitsInGerman(Decimal valNumber, String valNumberStr)
		{
			return "";
		}

		private static String DozensInGerman(Decimal valNumber, String valNumberStr)
		{
			return "";
		}

		private static String HundredsInGerman(Decimal valNumber, String valNumberStr)
		{
			return "";
		}

		/// <summary>
		/// Returns the string unchanged unless it has length 9 or 12 and starts with three zeros.
		/// In that case it drops the first two characters and the caller's next Mid drops the
		/// third, so the whole zero group is consumed. This skips the passes that would add "mil"
		/// or "thousand" (from length 9) or a second "millones" (from length 12) for an empty
		/// group. At length 6 it never changes anything.
		/// </summary>
		private static String AfterHundreds(String valNumberStr)
		{
			String retval;
			String firstNumberInStr = LibString.Mid(valNumberStr, 0, 1);
			String secondNumberInStr = LibString.Mid(valNumberStr, 1, 1);
			String thirdNumberInStr = LibString.Mid(valNumberStr, 2, 1);
			retval = valNumberStr;
			if ((firstNumberInStr == "0"))
			{
				if ((LibString.Len(valNumberStr) == 12 || LibString.Len(valNumberStr) == 9))
				{
					if ((firstNumberInStr == "0" && secondNumberInStr == "0" && thirdNumberInStr == "0"))
					{
						retval = LibString.Mid(valNumberStr, 2, LibString.Len(valNumberStr));
					}
				}
			}
			return retval;
		}
	}
}
