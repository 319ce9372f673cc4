/*
 * Reversible password-keyed character shifting, plus a digits-only form of the same output.
 * EncryptText adds a key byte to each text byte modulo 256 and DecryptText subtracts it. The
 * numeric form reads the password as a number N, writes N zeros as a marker, then each encrypted
 * byte as an N-digit zero-padded group; DecryptOnlyNumeric checks the marker, strips it, parses
 * the groups and decrypts. The private region holds small string and conversion helpers, most of
 * which return empty or zero on null or out-of-range input.
 */
using System;
using System.Text;

namespace TelneVan.Encrypt {

  public class LibEncrypt {

    public LibEncrypt() {
    }

    /// <summary>
    /// The key is uppercased first, so "abc" and "ABC" encrypt alike; an empty key returns the text
    /// unchanged.
    /// </summary>
    public string EncryptText(string valText, string valPwd) {
      string Retorno = "";
      valPwd = UCase(valPwd);
      int I;
      int iSize = Len(valPwd);
      int textSize = Len(valText);
      
      if (iSize > 0) {
        for (I = 1; I <= textSize; I++) {
          // The key character is chosen through Mid, which turns a negative start into 0.
          int iMod = Asc(Mid(valPwd, I % iSize - 1, 1));
          int iTxt = Asc(Mid(valText, I - 1, 1));
          // The sum wraps at 256: text byte 200 with key byte 100 gives 300 & 0xFF = 44; "a" (97)
          // with key "B" (66) gives byte 163.
          Retorno = Retorno + Char(System.Convert.ToByte((iTxt + iMod) & 0xFF));
        }
      } else {
        Retorno = valText;
      }
      return Retorno;
    }

    public string DecryptText(string valText, string valPwd) {
      string Retorno = "";
      valPwd = UCase(valPwd);
      int I;
      int iSize = Len(valPwd);
      int textSize = Len(valText);
      if (iSize > 0) {
        for (I = 1; I <= textSize; I++) {
          int iMod = Asc(Mid(valPwd, I % iSize - 1, 1));
          int iTxt = Asc(Mid(valText, I - 1, 1));
          // & 0xFF turns a negative difference back into 0 to 255, e.g. 44 - 100 = -56 becomes
          // 200, undoing the wrap in EncryptText.
          Retorno = Retorno + Char(System.Convert.ToByte((iTxt - iMod) & 0xFF));
        }
      } else {
        Retorno = valText;
      }
      return Retorno;
    }

    /// <summary>
    /// Cuts the text to the width, then pads left with zeros, e.g. "65" at width 3 becomes "065".
    /// </summary>
    private string ToStrWithZerosToLeft(string valText, byte valPwdAsWidth) {
      return FillWithChar(false, valText, '0', valPwdAsWidth);
    }

    private string EncryptTextToAsciiStr(string valText, string valPwd) {
      valText = EncryptText(valText, valPwd);
      string Retorno = "";
      // The password is read as a number from 0 to 255, not as text; its value sets the digits per
      // character, and a non-numeric password gives 0.
      byte pwdLength = ToByte(valPwd);
      for (int I = 0; I < Len(valText); I++) {
        byte charCode = Asc(Mid(valText, I, 1));
        Retorno = Retorno + ToStrWithZerosToLeft(ToStr(charCode), pwdLength);
      }
      return Retorno;
    }

    private string DecryptTextToAsciiStr(string valText, string valPwd) {
      string Retorno = "";
      string charCode;
      int I;
      byte pwdLength = ToByte(valPwd);
      // Integer division drops a trailing partial group.
      int valuesCount = Len(valText) / pwdLength;
      for (I = 0; I < valuesCount; I++) {
        charCode = Mid(valText, pwdLength * I, pwdLength);
        // Groups that aren't numbers or exceed 255 are skipped, so malformed input shortens the
        // result instead of throwing.
        if (IsNumeric(charCode) && ToInt(charCode) < 256) {
          Retorno = Retorno + Char(ToByte(charCode));
        }
      }
      Retorno = DecryptText(Retorno, valPwd);
      return Retorno;
    }

    public string EncryptOnlyNumeric(string valText, string valPwd) {
      string encryptedValue;
      // With password "3" and text "A": key byte 51 plus 65 gives 116, so the output is "000116".
      string numbersMark = NCar("0", ToByte(valPwd));
      encryptedValue = numbersMark + EncryptTextToAsciiStr(valText, valPwd);
      return encryptedValue;
    }

    public string DecryptOnlyNumeric(string valText, string valPwd) {
      string decryptedValue;
      string numbersMark;
      byte pwdLength = ToByte(valPwd);
      numbersMark = NCar("0", pwdLength);
      // InStr returns a 0-based index, so 0 means the zero marker begins the text; -1 or any other
      // position falls back to plain DecryptText.
      if (InStr(valText, numbersMark, 0, false) == 0) {
        if (Len(valText) > pwdLength) {
          // Starting at index pwdLength drops the marker: "000116" becomes "116", which decrypts
          // back to "A".
          valText = Mid(valText, pwdLength, Len(valText) - pwdLength);
        }
        decryptedValue = DecryptTextToAsciiStr(valText, valPwd);
      } else {
        decryptedValue = DecryptText(valText, valPwd);
      }
      return decryptedValue;
    }

    #region Funciones del sistema
    private string UCase(string valText) {
      string retValue = "";
      if (valText != null) {
        retValue = valText.ToUpper();
      }
      return retValue;
    }

    private int Len(string valText) {
      int length = 0;
      if (valText != null) {
        length = valText.Length;
      }
      return length;
    }

    private string Mid(string valText, int valStartAt, int valLength) {
      string retvalue;
      int actualLength = Len(valText);
      if (valStartAt < 0) {
        valStartAt = 0;
      }
      // A start past the end or a negative length gives "", and a length running past the end is
      // cut at the text's end.
      if (actualLength == 0 | valStartAt < 0 | actualLength < valStartAt | valLength < 0) {
        retvalue = "";
      } else {
        if (valStartAt + valLength > actualLength) {
          if (valStartAt > actualLength) {
            retvalue = "";
          } else {
            retvalue = valText.Substring(valStartAt, actualLength - valStartAt);
          }
        } else {
          retvalue = valText.Substring(valStartAt, valLength);
        }
      }
      return retvalue;
    }

    private byte Asc(string valCharacter) {
      byte code;
      // Encodes with the system default encoding and returns just the first byte.
      byte[] characterCode = System.Text.Encoding.Default.GetBytes(valCharacter);
      code = characterCode[0];
      return code;
    }

    private string Char(byte valCode) {
      string character;
      byte[] code;
      code = new byte[] { valCode };
      // Decodes the single byte with the same default encoding Asc uses.
      character = System.Text.Encoding.Default.GetString(code);
      return character;
    }

    private string ToStr(byte valValue) {
      string retValue = "";
      if (IsNull(valValue) == false) {
        retValue = Convert.ToString(valValue);
      }
      return retValue;
    }

    private byte ToByte(string valValue) {
      byte retValue = 0;
      if (IsByte(valValue) == true) {
        retValue = System.Convert.ToByte(valValue);
      }
      return retValue;
    }

    private bool IsByte(object valValue) {
      bool retValue = false;
      try {
        if (valValue != null && Len(valValue.ToString()) > 0) {
          // Parsed as Int16 with NumberStyles.Any, so signs and spaces are allowed; only results
          // from 0 to 255 count, and any parse or overflow failure gives false.
          short convertedValue = Int16.Parse(valValue.ToString(), System.Globalization.NumberStyles.Any);
          if (convertedValue >= 0 && convertedValue <= 255) {
            retValue = true;
          }
        }
      } catch {
        // Si falla la conversión retorna false.
      }
      return retValue;
    }

    private string NCar(string valChar, byte valN) {
      string retValue = "";
      char findChar = ToChar(valChar);
      // Padding an empty string yields N copies of the character, e.g. ("0", 3) gives "000".
      retValue = retValue.PadLeft(valN, findChar);
      return retValue;
    }

    private char ToChar(string valValue) {
      // Convert.ToChar with a string needs exactly one character.
      char retValue = System.Convert.ToChar(valValue);
      return retValue;
    }

    private string Left(string valText, int valLength) {
      string retValue;
      int valueLength = Len(valText);
      if (valueLength > 0 && valueLength >= valLength) {
        retValue = Mid(valText, 0, valLength);
      } else {
        retValue = valText;
      }
      return retValue;

    }

    private bool IsNumeric(object valValue) {
      try {
        if (valValue != null && Len(valValue.ToString()) > 0) {
          // Any culture-parsable number passes, including decimals, so "1.5" is numeric here
          // though ToInt would then return 0.
          double retValue = Double.Parse(valValue.ToString(), System.Globalization.NumberStyles.Any);
          return true;
        } else {
          return false;
        }
      } catch (FormatException) {
        return false;
      }
    }

    private int ToInt(string valValue) {
      int RetValue = 0;
      if (IsInteger(valValue)) {
        RetValue = System.Convert.ToInt32(valValue);
      }
      return RetValue;
    }

    private bool IsInteger(object valValue) {
      bool retValue = false;
      try {
        if (valValue != null && Len(valValue.ToString()) > 0) {
          // Integer style allows only an optional sign and surrounding whitespace; every failure
          // is swallowed and gives false.
          int convertedValue = Int32.Parse(valValue.ToString(), System.Globalization.NumberStyles.Integer);
          retValue = true;
        }
      }  catch {
      }
      return retValue;
    }

    /// <summary>
    /// Returns a 0-based index or -1; when valCaseSensitive is false both strings are uppercased
    /// first, and an empty source, empty search text or a start past the end give -1.
    /// </summary>
    private int InStr(string valSource, string valTextToSearch, int valStartAt, bool valCaseSensitive) {
      if (!valCaseSensitive) {
        valTextToSearch = UCase(valTextToSearch);
        valSource = UCase(valSource);
      }
      int indexOf;
      int sourceLength = Len(valSource);
      int searchLength = Len(valTextToSearch);
      
      if (valStartAt > sourceLength) {
        return -1;
      }

      if (sourceLength > 0 && searchLength > 0 && valStartAt >= 0) {
        if (valStartAt > 0) {
          indexOf = valSource.IndexOf(valTextToSearch, valStartAt, (sourceLength- valStartAt));
        } else {
          indexOf = valSource.IndexOf(valTextToSearch, valStartAt, sourceLength);
        }
      } else {
        indexOf = -1;
      }
      return indexOf;
    }

    private string FillWithChar(bool valAlignmentToRight, string valText, char valChar, byte valWidth) {
      // Truncating before padding makes the result exactly valWidth characters long.
      string retValue = Mid(valText, 0, valWidth);
      if (valAlignmentToRight) {
        retValue = retValue.PadRight(valWidth, valChar);
      } else {
        retValue = retValue.PadLeft(valWidth, valChar);
      }
      return retValue;

    }

    private bool IsNull(object valValue) {
      bool retValue = false;
      if (valValue != null) {
        // A database DBNull counts as null.
        if (valValue.Equals(DBNull.Value)) {
          retValue = true;
        }
      } else {
        retValue = true;
      }
      return retValue;
    }

    #endregion

  } //Final de la Clase principal
} //Namespace
