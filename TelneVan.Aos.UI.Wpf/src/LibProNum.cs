/*
 * Scrambles strings reversibly, one character at a time, inside a fixed range of character codes,
 * driven by an integer seed. Each code is moved by rotations (RotarN) and mirrorings (Simetria)
 * within the range. After the first character, the rotation amounts depend on the seed, the
 * 1-based position and the previous output code, so equal characters encode differently at
 * different positions. The decrypting methods apply the inverse steps in reverse order and read
 * the previous code straight from their input. The static helpers imitate VB string functions:
 * 1-based Mid, the code of a one-character string, and the char for a code.
 */
using System;
using System.Text;

namespace TelneVan.Aos.UI.Wpf {
    // Clase generada a partir del procedimiento ProNum de VB6 a C#
    internal class LibProNum {

        #region Métodos Públicos

        /// <summary>
        /// Mirrors OrdCar inside the open interval (Li, Ls), mapping x to Li + Ls - x after Li has
        /// been raised by one whenever Li + Ls is odd; the two ends are left unchanged. For 65 to
        /// 90, Li becomes 66 and the centre is 78, so 70 becomes 86 and 86 becomes 70. The map is
        /// its own inverse, so decryption uses the same call.
        /// </summary>
        private void Simetria(ref int OrdCar, int Li, int Ls) {
            if ((Ls + Li) % 2 > 0) {
                Li = Li + 1;
            }

            if (OrdCar > Li && OrdCar < Ls) {
                int n = (Ls + Li) / 2;
                OrdCar = n - (OrdCar - n);
            }
        }

        /// <summary>
        /// Rotates OrdCar by N places within the closed range Li..Ls, wrapping at either end; codes
        /// outside the range are returned untouched. N is first reduced modulo the range width,
        /// keeping its sign, so a single wrap is enough. Example: 88 in 65..90 with N 5 gives 93,
        /// which wraps to 65 + 3 - 1 = 67; 48 in 48..57 with N -3 gives 45, which wraps to 57 - 3 +
        /// 1 = 55.
        /// </summary>
        private void RotarN(ref int OrdCar, int Li, int Ls, int N) {
            int Temp = OrdCar;
            if (OrdCar >= Li && OrdCar <= Ls) {
                N = N % (Ls - Li + 1);
                Temp = Temp + N;
                if (Temp > Ls) {
                    Temp = Li + (Temp - Ls) - 1;
                }
                if (Temp < Li) {
                    Temp = Ls - (Li - Temp) + 1;
                }
                OrdCar = Temp;
            }
        }

        /// <summary>
        /// Replaces five specific codes with five others as the last encoding step;
        /// cambiaACDE_Por_CeroOVB holds the same pairs reversed, and codes not listed pass through
        /// both unchanged.
        /// </summary>
        private int cambiaCeroOVB_PorACDE(int Temp) {
            if (Temp == 48) {
                return 65;
            } else {
                if (Temp == 79) {
                    return 67;
                } else {
                    if (Temp == 86) {
                        return 68;
                    } else {
                        if (Temp == 66) {
                            return 69;
                        } else {
                            if (Temp == 89) {
                                return 70;
                            } else {
                                return Temp;
                            }
                        }
                    }
                }
            }
        }

        private int cambiaACDE_Por_CeroOVB(int Temp) {
            if (Temp == 65) {
                return 48;
            } else {
                if (Temp == 67) {
                    return 79;
                } else {
                    if (Temp == 68) {
                        return 86;
                    } else {
                        if (Temp == 69) {
                            return 66;
                        } else {
                            if (Temp == 70) {
                                return 89;
                            } else {
                                return Temp;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each code is shifted up by 20 and scrambled within 65..90; a code that lands outside
        /// that range after the shift passes through every rotation and mirror unchanged. Acu is
        /// the code just written minus 47, so the next character's first rotation depends on the
        /// previous output.
        /// </summary>
        public string EncriptaNumerico(string Str, int Semilla) {
            //Rutina para EncriptaNumerico  Str        Entrada     Cadena a EncriptaNumerico            Semilla     Entrada     Semilla para mover la EncriptaNumerico
            string Nstr = "";
            int i;
            int Codigo;
            int Acu = 0;
            Codigo = 0;
            for (i = 1; i <= Str.Length; i++) {
                Codigo = ToAsc(MidVisualBasic(Str, i, 1));
                Codigo = Codigo + 20;
                if (i > 1) {
                    RotarN(ref Codigo, 65, 90, Acu * Semilla);
                }
                Simetria(ref Codigo, 65, 90);
                RotarN(ref Codigo, 65, 90, Semilla * i);
                Simetria(ref Codigo, 65, 90);
                RotarN(ref Codigo, 65, 90, 3);
                RotarN(ref Codigo, 65, 90, -i);

                // Codes 65 to 74 move down to 48 to 57, so the output mixes that lower band with
                // 75 to 90; DesEncriptaNumerico detects the lower band by testing for codes under
                // 58.
                if (Codigo < 75) {
                    Codigo -= 17;
                }
                Codigo = cambiaCeroOVB_PorACDE(Codigo);
                Nstr = Nstr + ToChar((byte)Codigo);
                Acu = Codigo - 47;
            }
            return Nstr;
        }

        /// <summary>
        /// Undoes EncriptaNumerico in reverse order: swap back, lift codes under 58 by 17, rotate
        /// by +i and then -3, mirror, rotate by -Semilla*i, mirror, remove the previous character's
        /// rotation, and subtract 20. Acu is read from the previous encoded character as it stands,
        /// which matches the encoder, since the encoder took Acu from the code it wrote.
        /// </summary>
        public string DesEncriptaNumerico(string Str, int Semilla) {
            string DesEncriptaNumerico;
            int i;
            int Codigo = 0;
            DesEncriptaNumerico = "";
            int Acu = 0;
            for (i = 1; i <= Str.Length; i++) {
                Codigo = ToAsc(MidVisualBasic(Str, i, 1));
                Codigo = cambiaACDE_Por_CeroOVB(Codigo);
                if (i > 1) {
                    Acu = ToAsc(MidVisualBasic(Str, i - 1, 1)) - 47;
                }

                if (Codigo < 58) {
                    Codigo += 17;
                }

                RotarN(ref Codigo, 65, 90, i);
                RotarN(ref Codigo, 65, 90, -3);
                Simetria(ref Codigo, 65, 90);
                RotarN(ref Codigo, 65, 90, -Semilla * i);
                Simetria(ref Codigo, 65, 90);
                if (i > 1) {
                    RotarN(ref Codigo, 65, 90, -Acu * Semilla);
                }
                Codigo = Codigo - 20;
                DesEncriptaNumerico = DesEncriptaNumerico + ToChar((byte)Codigo);
            }

            return DesEncriptaNumerico;
        }

        /// <summary>
        /// Same scheme as EncriptaNumerico but confined to 48..57, with no offset, band shift or
        /// swap. Trace for "5" with Semilla 1: 53 mirrors to itself, rotates by 1 to 54, mirrors to
        /// 52, rotates by 3 to 55 and by -1 to 54, giving "6".
        /// </summary>
        public string EncriptaSoloNumerico(string Str, int Semilla) {
            //Rutina para EncriptaSoloNumerico  Str        Entrada     Cadena a EncriptaSoloNumerico            Semilla        Entrada  Semilla para mover la EncriptaSoloNumerico
            string Nstr = "";
            int i;
            int Codigo;
            int Acu = 0;
            Codigo = 0;
            for (i = 1; i <= Str.Length; i++) {
                Codigo = ToAsc(MidVisualBasic(Str, i, 1));
                if (i > 1) {
                    RotarN(ref Codigo, 48, 57, Acu * Semilla);
                }
                Simetria(ref Codigo, 48, 57);
                RotarN(ref Codigo, 48, 57, Semilla * i);
                Simetria(ref Codigo, 48, 57);
                RotarN(ref Codigo, 48, 57, 3);
                RotarN(ref Codigo, 48, 57, -i);
                Nstr = Nstr + ToChar((byte)Codigo);
                Acu = Codigo - 47;
            }
            return Nstr;
        }

        /// <summary>
        /// Inverse of EncriptaSoloNumerico. For "6" with Semilla 1: 54 rotates by 1 to 55 and by -3
        /// to 52, mirrors to 54, rotates by -1 to 53 and mirrors to itself, giving back "5".
        /// </summary>
        public string DesEncriptaSoloNumerico(string Str, int Semilla) {
            string DesEncriptaNumerico;
            int i;
            int Codigo = 0;
            DesEncriptaNumerico = "";
            int Acu = 0;
            for (i = 1; i <= Str.Length; i++) {
                Codigo = ToAsc(MidVisualBasic(Str, i, 1));
                if (i > 1) {
                    Acu = ToAsc(MidVisualBasic(Str, i - 1, 1)) - 47;
                }
                RotarN(ref Codigo, 48, 57, i);
                RotarN(ref Codigo, 48, 57, -3);
                Simetria(ref Codigo, 48, 57);
                RotarN(ref Codigo, 48, 57, -Semilla * i);
                Simetria(ref Codigo, 48, 57);
                if (i > 1) {
                    RotarN(ref Codigo, 48, 57, -Acu * Semilla);
                }
                DesEncriptaNumerico = DesEncriptaNumerico + ToChar((byte)Codigo);
            }

            return DesEncriptaNumerico;
        }

        /// <summary>
        /// Returns the first byte of the string under Encoding.Default, so a character encoded as
        /// several bytes yields only its first byte; an empty string gives an empty array, and
        /// reading index 0 then throws.
        /// </summary>
        public static byte ToAsc(string valValue) {
            byte toRet;
            byte[] asciiValues = Encoding.Default.GetBytes(valValue);
            toRet = asciiValues[0];
            return toRet;
        }

        public static byte ToAsc(char valValue) {
            return ToAsc(valValue.ToString());
        }

        /// <summary>
        /// Converts a 1-based start position to the 0-based one Mid expects, so position 1 reads
        /// the first character.
        /// </summary>
        public static string MidVisualBasic(string valText, int valStartIndex, int valLength) {
            //para que funcionara correctamente MidVisualBasic se le resta uno sin afectar la funcionalidad o 
            //comportamiento de C#
            return SubString(valText, valStartIndex - 1, valLength);
        }

        public static string SubString(string valText, int valStartIndex, int valLength) {
            return Mid(valText, valStartIndex, valLength);
        }

        /// <summary>
        /// No lanza exception
        /// Este método replica el comportamiento del método SUBSTRING de VisualBasic
        /// </summary>
        /// <param name="valText"></param>
        /// <param name="valStartAt">Comienza desde CERO</param>
        /// <param name="valLength"></param>
        /// <returns></returns>
        public static string Mid(string valText, int valStartAt, int valLength) {

            // A null text counts as length 0, a negative start is clamped to 0, a negative length
            // gives "", and a length that runs past the end is cut off there. For "abc", start 1
            // with length 5 gives "bc", while start 3 or start 4 gives "".
            string toRet;
            int length = Len(valText);

            // corrige el comienzo por cero para los negativos
            if (valStartAt < 0) {
                valStartAt = 0;
            }

            if (length == 0 || valStartAt < 0 || length < valStartAt || valLength < 0) {
                toRet = "";
            } else if (valStartAt + valLength > length) {
                if (valStartAt > length) {
                    toRet = "";
                } else {
                    toRet = valText.Substring(valStartAt, length - valStartAt);
                }
            } else {
                toRet = valText.Substring(valStartAt, valLength);
            }
            return toRet;
        }

        public static char ToChar(string valValue) {
            char toRet = Convert.ToChar(valValue);
            return toRet;
        }

        /// <summary>
        /// Gives the char with this code; the encrypt and decrypt methods cast their int codes to
        /// byte first, which keeps only the low 8 bits.
        /// </summary>
        public static char ToChar(byte valValue) {
            char toRet = Convert.ToChar(valValue);
            return toRet;
        }

        /// <summary>
        /// A null text returns 0, which Mid then handles as an empty string.
        /// </summary>
        public static int Len(string valText) {
            int toRet = 0;
            if (!IsNull(valText)) {
                toRet = valText.Length;
            }

            return toRet;
        }
        #endregion Métodos Públicos

        #region Métodos Privados

        private static bool IsNull(string valText) {
            bool toRet = false;
            if (valText == null) {
                toRet = true;
            }
            return toRet;
        }

        #endregion
    }
}
