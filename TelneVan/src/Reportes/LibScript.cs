using System;
using static LibDb;
using TelneVan.Reportes;
using System.Data;
using DataDynamics.ActiveReports;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Reportes
{
   public class LibScript : LibARScript
   {
      public LibScript()
      {
      }

      #region COMPLEMENTOS
      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Permite colocar la SQL para el SubReporte
      //@help_param_name=refSubRpt, Referencia al SubReporte
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_param_name=valSql,SQL para el SubReporte
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_method_name=ConfigSubReportSource
      public bool ConfigSubReportSource( DataDynamics.ActiveReports.SubReport refSubRpt, String valSql )
      {
         bool result = false;
         try
         {
            DataTable oDt = LibDb.Db.OpenQueryForReport( valSql );            
            if (refSubRpt.Report != null)
            {
               if (oDt == null)
               {
                  oDt = new DataTable("MiDtVacio");
               }
               refSubRpt.Report.DataSource = oDt;
            }
            else
            {
               LibMsg.Programmer("El subreporte " + refSubRpt.Name + " no tiene un reporte configurado.");
            }
            result = refSubRpt.Report != null;
         }
         catch( Exception sError )
         {
            LibError.Show( sError );
         }
         return result;
      }

      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Convierte un número a su expresión en letras.
      //@help_param_name=valNumber, Numero a convertir a letras, entero o decimal
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_param_name=valReturnWithCoinName,Indica si se devuelve con el nombre de la moneda
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_param_name=valCoinName,Texo o Nombre de moneda
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_method_name=ToNumberInLetters
      public string ToNumberInLetters( decimal valNumber, bool valReturnWithCoinName, string valCoinName )
      {
         return LibNumberInLetters.CreateNumberInLetters( valNumber, valReturnWithCoinName, valCoinName );
      }

      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Rellena un string con un caracter hasta la cantidad de caracteres indicada.
      //@help_param_name=valText,Este es el string a Rellenar
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_param_name=valChar,Caracter para rellenar el string. Se usa el primer caracter
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_param_name=valNumberOfChars,Numero de caracteres a rellenar hasta
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_method_name=FillWithCharToRight
      public string FillWithCharToRight( string valText, string valChar, byte valNumberOfChars )
      {
         return LibText.FillWithChar( eAlignmentType.Right, valText, valChar[0], valNumberOfChars );
      }
      #endregion COMPLEMENTOS
   }
}
