using System;
using System.Text;


namespace TelneVan.Protection
{
   internal class LibProNum
   {
      public LibProNum() {}
      private void Simetria(ref int OrdCar, int Li, int Ls)
      {
         if (((Ls + Li) % 2) > 0)
         {
            Li = Li + 1;
         }

         if ((OrdCar > Li) && (OrdCar < Ls))
         {
            int Puntomedio = (Ls + Li) / 2;
            OrdCar = Puntomedio - (OrdCar - Puntomedio);
         }
      }
      private void RotarN(ref int OrdCar, int Li, int Ls, int N)
      {
         int NewOrdcar = OrdCar;
         if ((OrdCar >= Li) && (OrdCar <= Ls))
         {
            N = N % ((Ls - Li) + 1);

            NewOrdcar = NewOrdcar + N;
            if (NewOrdcar > Ls)
            {
               NewOrdcar = Li + (NewOrdcar - Ls) - 1;
            }
            if (NewOrdcar < Li)
            {
               NewOrdcar = Ls - (Li - NewOrdcar) + 1;
            }
            OrdCar = NewOrdcar;
         }
      }

      private int cambiaCeroOVB_PorACDE(int Temp)
      {
         if (Temp == 48)  // "0"
         {
            return 65; // "A" 
         }
         if (Temp == 79)  // "O"
         {
            return 67; // "C"
         }
         if (Temp == 86)   // "V"
         {
            return 68; // "D"
         }
         if (Temp == 66)    // "B"
         {
            return 69; // "E"
         }
         if (Temp == 89)     // "Y"
         {
            return 70; // "F"
         }
         return Temp;
      }

      private int cambiaACDE_Por_CeroOVB(int Temp)
      {
         if (Temp == 65)   // "A"
         {
            return 48; // "0"
         }
         if (Temp == 67)  // "C"
         {
            return 79; // "O"
         }
         if (Temp == 68)   // "D"
         {
            return 86; // "V"
         }
         if (Temp == 69)    // "E"
         {
            return 66; // "B"
         }
         if (Temp == 70)     // "F"
         {
            return 89; // "Y"
         }
         return Temp;
      }
      public string EncriptaNumerico(string Str, int Semilla)
      {
         string Encrit = "";
         int i;
         int Ultimalet = 0;
         int OrdCar = 0;
         for (i = 1; i <= Str.Length; i++)
         {
            OrdCar = ToAsc(MidVisualBasic(Str, i, 1));
            OrdCar = OrdCar + 20;//se suma 20 para que no de numeros bajos cuando se rota
            if (i > 1)
            {
               RotarN(ref OrdCar, 65, 90, Ultimalet * Semilla);
            }//Se altera el contenido semilla
            Simetria(ref OrdCar, 65, 90);//Se da vuelta a los numeros
            RotarN(ref OrdCar, 65, 90, Semilla * i);//Se altera el contenido vrs nroletra
            Simetria(ref OrdCar, 65, 90);//se da vuelta nuevamente a los numeros para colocarlos en su and
            RotarN(ref OrdCar, 65, 90, 3);
            RotarN(ref OrdCar, 65, 90, -i); //Se gira nroletra espacios hacia atras
            if (OrdCar < 75) //Si esta por debajo de la letra K se resta 17
            {
               OrdCar = OrdCar - 17;
            }
            OrdCar = cambiaCeroOVB_PorACDE(OrdCar);
            Encrit = Encrit + ToChar((byte)OrdCar).ToString();
            //Se guarda el ordcar letra para alterar la serie de digitos posteriores
            Ultimalet = OrdCar - 47;
         }
         return Encrit;
      }
      public string DesEncriptaNumerico(string Str, int Semilla)
      {
         string Encrit;
         int i;
         int OrdCar = 0;
         int OrdCariant;
         Encrit = "";
         int Anterior = 0;
         for (i = 1; i <= Str.Length; i++)
         {
            OrdCar = ToAsc(MidVisualBasic(Str, i, 1));
            OrdCar = cambiaACDE_Por_CeroOVB(OrdCar);
            if (i > 1)
            {
               OrdCariant = ToAsc(MidVisualBasic(Str, i - 1, 1)) - 47;
               Anterior = OrdCariant;
            }
            if (OrdCar < 58)
            {
               OrdCar = OrdCar + 17;
            }
            RotarN(ref OrdCar, 65, 90, i);// Se gira orden carac hacia atras col digitos
            RotarN(ref OrdCar, 65, 90, -3);
            Simetria(ref OrdCar, 65, 90);//Se da vuelta a los numeros
            RotarN(ref OrdCar, 65, 90, -Semilla * i);//Se da vuelta con la semilla nroletra hacia atras
            Simetria(ref OrdCar, 65, 90);//se da vuelta nuevamente a los numeros para colocarlos en su and
            if (i > 1)
            {
               RotarN(ref OrdCar, 65, 90, -Anterior * Semilla);//Se altera el conten por seed anterior
            }//Se rotan cont car hacia atras nro car hacia atras
            OrdCar = OrdCar - 20;
            Encrit = Encrit + ToChar((byte)OrdCar).ToString();
         }
         return Encrit;
      }
      public string EncriptaSoloNumerico(string Str, int Semilla)
      {
         string Encrit = "";
         int i;
         int Ultimalet = 0;
         int OrdCar = 0;
         for (i = 1; i <= Str.Length; i++)
         {
            OrdCar = ToAsc(MidVisualBasic(Str, i, 1));
            if (i > 1)
            {
               RotarN(ref OrdCar, 48, 57, Ultimalet * Semilla);
            }//Se altera el contenido semilla
            Simetria(ref OrdCar, 48, 57);//Se da vuelta a los numeros
            RotarN(ref OrdCar, 48, 57, Semilla * i);//Se altera el contenido vrs nroletra
            Simetria(ref OrdCar, 48, 57);//se da vuelta nuevamente a los numeros para colocarlos en su and
            RotarN(ref OrdCar, 48, 57, 3);
            RotarN(ref OrdCar, 48, 57, -i); //Se gira nroletra espacios hacia atras
            Encrit = Encrit + ToChar((byte)OrdCar).ToString();
            //Se guarda el ordcar letra para alterar la serie de digitos posteriores
            Ultimalet = OrdCar - 47;
         }
         return Encrit;
      }
      public string DesEncriptaSoloNumerico(string Str, int Semilla)
      {
         string Encrit;
         int i;
         int OrdCar = 0;
         int OrdCariant;
         Encrit = "";
         int Anterior = 0;
         for (i = 1; i <= Str.Length; i++)
         {
            OrdCar = ToAsc(MidVisualBasic(Str, i, 1));
            if (i > 1)
            {
               OrdCariant = ToAsc(MidVisualBasic(Str, i - 1, 1)) - 47;
               Anterior = OrdCariant;
            }
            RotarN(ref OrdCar, 48, 57, i);// Se gira orden carac hacia atras col digitos
            RotarN(ref OrdCar, 48, 57, -3);
            Simetria(ref OrdCar, 48, 57);//Se da vuelta a los numeros
            RotarN(ref OrdCar, 48, 57, -Semilla * i);//Se da vuelta con la semilla nroletra hacia atras
            Simetria(ref OrdCar, 48, 57);//se da vuelta nuevamente a los numeros para colocarlos en su and
            if (i > 1)
            {
               RotarN(ref OrdCar, 48, 57, -Anterior * Semilla);//Se altera el conten por seed anterior
            }//Se rotan cont car hacia atras nro car hacia atras

            Encrit = Encrit + ToChar((byte)OrdCar).ToString();
         }
         return Encrit;
      }

      #region Auxiliar Methods

      public static byte ToAsc(string valValue)
      {
         byte retVal;
         byte[] retArray = Encoding.Default.GetBytes(valValue);
         retVal = retArray[0];
         return retVal;
      }

      public static byte ToAsc(char valValue)
      {
         return ToAsc(valValue.ToString());
      }

      public static string MidVisualBasic(string valText, int valStartIndex, int valLength)
      {
         return SubString(valText, valStartIndex - 1, valLength);
      }

      public static string SubString(string valText, int valStartIndex, int valLength)
      {
         return Mid(valText, valStartIndex, valLength);
      }

      public static string Mid(string valText, int valStartAt, int valLength)
      {
         string retVal;
         int textLength = Len(valText);

         if (valStartAt < 0)
         {
            valStartAt = 0;
         }

         if (textLength == 0 || valStartAt < 0 || textLength < valStartAt || valLength < 0)
         {
            retVal = "";
         }
         else
         {
            if ((valStartAt + valLength) > textLength)
            {
               if (valStartAt > textLength)
               {
                  retVal = "";
               }
               else
               {
                  retVal = valText.Substring(valStartAt, textLength - valStartAt);
               }
            }
            else
            {
               retVal = valText.Substring(valStartAt, valLength);
            }
         }
         return retVal;
      }

      public static char ToChar(String valValue)
      {
         char retVal = Convert.ToChar(valValue);
         return retVal;
      }
      public static char ToChar(byte valValue)
      {
         char retVal = Convert.ToChar(valValue);
         return retVal;
      }
      public static int Len(string valText)
      {
         int retVal = 0;
         if (!IsNull(valText))
         {
            retVal = valText.Length;
         }
         return retVal;
      }
      private static bool IsNull(string valText)
      {
         bool retVal = false;
         if (valText == null)
         {
            retVal = true;
         }
         return retVal;
      }

      #endregion
   }
}
