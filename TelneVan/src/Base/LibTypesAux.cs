/*
 * Display adapters over LibEnum for gender, backup type, export format and export delimiter. Each
 * subclass supplies a caption (Name), a Spanish label for each value (ToString(int)) and its
 * highest member (LastEnum). Values outside the switch give "". Static helpers convert an enum to
 * its label, a label back to an enum through the base ToInt, and the delimiter type to its
 * separator character. LibItemRelatedStrings pairs a shown text with the value stored in the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelneVan.DefGen;

namespace TelneVan.Base
{
   // Tipos Simples

   public class LibEGender : LibEnum
   {
      public override string Name()
      {
         return "Género";
      }
      public override int LastEnum()
      {
         // The highest member is Female; any int without a case in ToString maps to "".
         return (int)eGender.Female;
      }
      public override string ToString(int valValue)
      {
         eGender retVal = (eGender)valValue;

         switch (retVal)
         {
            case eGender.Male:
               return "Masculino";
            case eGender.Female:
               return "Femenino";
            default:
               return "";
         }
      }
   }

   public class LibEBackUpType : LibEnum
   {
      public override string Name()
      {
         return "Tipo de Respaldo";
      }

      public override string ToString(int enumValue)
      {
         eBackUpType retVal = (eBackUpType)enumValue;

         switch (retVal)
         {
            case eBackUpType.OneCompany:
               return "Una Compañía";
            case eBackUpType.AllCompanies:
               return "Todas las Compañías";
            case eBackUpType.AllCompaniesIndiv:
               return "Todas las Compañías (Archivos Individuales)";
            default:
               return "";
         }
      }
      public override int LastEnum()
      {
         return (int)eBackUpType.AllCompaniesIndiv;
      }
      /// <summary>
      /// The static helpers create a throwaway instance because the label mapping is an instance
      /// override.
      /// </summary>
      public static string ToString(eBackUpType BackUpType)
      {
         return (new LibEBackUpType()).ToString((int)BackUpType);
      }
      public static eBackUpType ToEnum(string BackUpType)
      {
         // The text goes through the base ToInt and the resulting int is cast to eBackUpType.
         return (eBackUpType)new LibEBackUpType().ToInt(BackUpType);
      }
      /// <summary>
      /// After the base fill, the combo loses the AllCompaniesIndiv entry. It is removed by its
      /// label text, so that label must match what the base added.
      /// </summary>
      public override void FillComboBox(ref ComboBox refComboBox)
      {
         base.FillComboBox(ref refComboBox);
         refComboBox.Items.Remove(ToString(eBackUpType.AllCompaniesIndiv));
      }
   }

   public class LibEExportFileFormat : LibEnum
   {
      public override string Name()
      {
         return "Formato de Exportación";
      }

      public override string ToString(int enumValue)
      {
         eExportFileFormat retVal = (eExportFileFormat)enumValue;

         switch (retVal)
         {
            case eExportFileFormat.Xls:
               return "Hoja de Cálculo";
            case eExportFileFormat.Pdf:
               return "Documento Portable (PDF)";
            default:
               return "";
         }
      }
      public override int LastEnum()
      {
         return (int)eExportFileFormat.Pdf;
      }
      public static string ToString(eExportFileFormat ExportFileFormat)
      {
         return (new LibEExportFileFormat()).ToString((int)ExportFileFormat);
      }
      /// <summary>
      /// Any value other than Pdf, Xls included, gives "xls".
      /// </summary>
      public static string ToExtension(eExportFileFormat ExportFileFormat)
      {
         if (ExportFileFormat == eExportFileFormat.Pdf)
         {
            return "pdf";
         }
         else
         {
            return "xls";
         }
      }
   }

   public class LibEExportDelimiterType : LibEnum
   {
      public override string Name()
      {
         return "Tipo de Separador";
      }

      public override string ToString(int enumValue)
      {
         eExportDelimiterType retVal = (eExportDelimiterType)enumValue;

         switch (retVal)
         {
            case eExportDelimiterType.Tab:
               return "TXT (Separado por TAB)";
            case eExportDelimiterType.Csv:
               return "CSV (Separado por Punto y Coma)";
            default:
               return "";
         }
      }
      public override int LastEnum()
      {
         return (int)eExportDelimiterType.Csv;
      }
      public static string ToString(eExportDelimiterType ExportDelimiterType)
      {
         LibEExportDelimiterType retVal = new LibEExportDelimiterType();
         return retVal.ToString((int)ExportDelimiterType);
      }
      public static eExportDelimiterType ToEnum(String valValue)
      {
         // Converts the label through the base ToInt, passing false, and casts the result.
         return (eExportDelimiterType)new LibEExportDelimiterType().ToInt(valValue, false);
      }
      /// <summary>
      /// Tab gives "\t", Csv gives ";", and any other value gives "".
      /// </summary>
      public static string ToDelimiter(eExportDelimiterType enumValue)
      {
         switch (enumValue)
         {
            case eExportDelimiterType.Tab:
               return "\t";
            case eExportDelimiterType.Csv:
               return ";";
            default:
               return "";
         }
      }
      /// <summary>
      /// The chain runs from the selected combo text to the enum through ToEnum, then to the
      /// separator character.
      /// </summary>
      public static string SelectedElementInComboToDelimiter(ComboBox refCombo)
      {
         string valRetVal;
         string valValueTemp = LibBaseApi.SelectedElementInComboToStr(refCombo);
         valRetVal = ToDelimiter(ToEnum(valValueTemp));
         return valRetVal;
      }
   }

   /// <summary>
   /// Pairs a shown text with its database value. Unset properties are null.
   /// </summary>
   public class LibItemRelatedStrings
   {
      #region Construtores
      public LibItemRelatedStrings() { }
      #endregion // Construtores
      #region Propiedades
      public string DisplayValue
      {
         get
         {
            return mDisplayValue;
         }
         set
         {
            mDisplayValue = value;
         }
      }

      public string DbValue
      {
         get
         {
            return mDbValue;
         }
         set
         {
            mDbValue = value;
         }
      }
      /// <summary>
      /// ToString returns the shown text, so a ComboBox or ListBox holding these items lists
      /// DisplayValue.
      /// </summary>
      public override string ToString()
      {
         return DisplayValue;
      }
      #endregion // Propiedades
      #region Miembros
      string mDisplayValue;
      string mDbValue;
      #endregion // Miembros
   }
}
