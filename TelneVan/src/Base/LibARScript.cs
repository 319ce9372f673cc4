using System;
using TelneVan.Base;
using TelneVan.Reportes;
using DataDynamics.ActiveReports;

namespace TelneVan.Base
{
   public class LibARScript
   {
      public LibARScript()
      {
      }

      #region NoDataEvent
      private static string NoDataEvent()
      {
         string sScript = "public void ActiveReport_NoData() {\n";
         sScript += "\trpt.Cancel();\n";
         sScript += "}\n";
         return sScript;
      }

      public static void AddNoDataEvent( ActiveReport3 refRpt )
      {
         if( LibString.Len( refRpt.Script ) > 0 )
         {
            refRpt.Script = refRpt.Script + "\n" + NoDataEvent();
         }
         else
         {
            refRpt.Script = NoDataEvent();
         }
      }

      public static void AddEvent( ActiveReport3 refRpt, string valScriptEvent )
      {
         if( LibString.Len( refRpt.Script ) > 0 )
         {
            refRpt.Script = refRpt.Script + "\n" + valScriptEvent;
         }
         else
         {
            refRpt.Script = valScriptEvent;
         }
      }
      #endregion NoDataEvent

      #region ToTextBox
      //usad para castear a DataDynamics.ActiveReports.TextBox un control de una sección del reporte dentro del script
      public static string ToTextBox( string valSectionName, string valControlName )
      {
         return "((DataDynamics.ActiveReports.TextBox)rpt.Sections[\"" + valSectionName + "\"].Controls[\"" + valControlName + "\"])";
      }
      #endregion ToTextBox
      
      #region "Metodos y funciones propias del script de AR"
      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Convierte el string valText a decimal. Se requiere que el parámetro tenga un punto.
      //@help_comment=Por ejemplo: 100.5 ó -100.5
      //@help_param_name=valText,Texto a convertir en decimal
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_param_name=valDecimalDigits,Cantidad de decimales que contendrá el decimal resultante.
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_return_comment=El decimal resultante de la conversión.
      //@help_method_name=ToDec
      public decimal ToDec( string valText, int valDecimalDigits )
      {
         return LibConvert.ToDec( valText, valDecimalDigits );
      }

      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Convierte el decimal valText a string.
      //@help_param_name=valText,Decimal a convertir en texto
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_param_name=valDecimalDigits,Cantidad de decimales a colocar
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_return_comment=El string texto que se pide.
      //@help_method_name=ToStr
      public string ToStr( decimal valText, int valDecimalDigits )
      {
         return LibConvert.ToStr( valText, valDecimalDigits );
      }

      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Convierte al texto que se pide en un entero.
      //@help_param_name=valText,Variable que soporta el texto a convertir en entero.
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_return_comment=El entero resultante
      //@help_method_name=ToInt
      public int ToInt( string valText )
      {
         return LibConvert.ToInt( valText );
      }

      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Muestra un mensaje de advertencia al usuario.
      //@help_comment=Es útil para el mantenimiento del software.
      //@help_param_name=valText,Texto a mostrar al usuario
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_method_name=SendMsg
      public void SendMsg( string valText )
      {
         LibMsg.Warning( valText );
      }

      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Muestra un mensaje de información al usuario.
      //@help_param_name=valText,Texto a mostrar al usuario
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_param_name=valTitle,Título para el mensaje
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_method_name=SendMsg
      public void SendMsg( string valText, string valTitle )
      {
         LibMsg.Information( valText, "Información de Script - " + valTitle );
      }
      
      //@help_begin_collection
      //@help_category_name=debe ser parte de TelneVan.Base.dll
      //@help_comment=Permite devolver el valor absoluto o sin signo, de cualquier decimal que se le pase como parámetro
      //@help_param_name=valValue,Decimal que será analizado para obtener su valor absoluto
      //@help_param_default=null
      //@help_param_optional=0
      //@help_param_comment=
      //@help_return_comment=Cuando el valor sea positivo, devolverá el mismo valor pasado como parámetro. Sin embargo, si fuera negativo se le cambiaría el signo, convirtiéndolo en positivo y se devolvería ese resultado. 
      //@help_method_name=Abs
      public decimal Abs( decimal valValue )
      {
         return LibMath.Abs( valValue );
      }
      #endregion "Metodos y funciones propias del script de AR"
   }
}
