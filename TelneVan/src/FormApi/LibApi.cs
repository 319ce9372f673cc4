/*
 * Finds an open application window that already shows a given record for a given action and brings
 * it to the front. For each form in LibApp.AppForms it reads Name, Text and Tag and marks a
 * candidate by one of three tests. HasToBringWindowToFront then confirms or clears that candidate
 * according to the action, and the first confirmed form is raised and ends the search. The name
 * and tag tests use the record name stripped of ñ and lowercase accents, while the title test uses
 * it unchanged.
 */
using System;
using TelneVan.Base;
using System.Windows.Forms;
using TelneVan.DefGen;
using System.Reflection;
using TelneVan.DbAdo;

namespace TelneVan.FormApi {
   public class LibApi : LibBaseApi {

      protected LibApi() {
      }

      // Esto es para que si el registro está abierto, que pase a primer plano.
      public static bool IfWindowOfRecordIsOpenedBrintToFront(string valRecordName, eAccionSR valAction) {
         bool mWindowFounded = false;
         string mFormControlName;
         string mFormText;
         object mFormTag;
         string mOrigianlRecordName;
         bool mResult = false;

         mOrigianlRecordName = valRecordName;
         valRecordName = ExtractRecordName(valRecordName);

         foreach (IWin32Window xForm in TelneVan.Base.LibApp.AppForms) {

            mWindowFounded = false;
            // The forms are held as IWin32Window, so Name, Text and Tag are read by reflection;
            // Tag may be null and is checked before use.
            mFormControlName = (xForm.GetType().GetProperty("Name").GetValue(xForm, null)).ToString();
            mFormText = (xForm.GetType().GetProperty("Text").GetValue(xForm, null)).ToString();
            mFormTag = xForm.GetType().GetProperty("Tag").GetValue(xForm, null);

            if (LibString.InStr(mFormControlName, valRecordName + "Input") > 0) {
               mWindowFounded = true;

            }else if (LibString.InStr(mFormControlName, "Input") > 0 && (mFormText == mOrigianlRecordName + " - " + LibEAccionSR.ToString(valAction))) {
               mWindowFounded = true;

            } else if (mFormTag != null && valRecordName == mFormTag.ToString()) {
               mWindowFounded = true;
            }

            mResult = HasToBringWindowToFront(valAction, ref mWindowFounded, mFormText, mOrigianlRecordName);
            if (mResult) {
               BringFormToFront(xForm);
               break;
            }
         }
         return mWindowFounded;
      }

      /// <summary>
      /// Only ñ, Ñ and the lowercase accented vowels are replaced, so "Método" becomes "Metodo" but
      /// an uppercase accented vowel is kept.
      /// </summary>
      private static string ExtractRecordName(string valRecordName) {
         string mRecordName = valRecordName;
         mRecordName = LibString.Replace(mRecordName, "ñ",  "n");
         mRecordName = LibString.Replace(mRecordName, "Ñ",  "N");
         mRecordName = LibString.Replace(mRecordName, "á",  "a");
         mRecordName = LibString.Replace(mRecordName, "é",  "e");
         mRecordName = LibString.Replace(mRecordName, "í",  "i");
         mRecordName = LibString.Replace(mRecordName, "ó",  "o");
         mRecordName = LibString.Replace(mRecordName, "ú",  "u");
         return mRecordName;
      }

      /// <summary>
      /// Consultar accepts a candidate only if its title contains "Consultar", and the editing
      /// actions only if it does not, so a view window and an edit window of one record are told
      /// apart. InformesPantalla needs a title equal to the original record name, and other actions
      /// never match. Every rejection clears refWindowFounded.
      /// </summary>
      private static bool HasToBringWindowToFront(eAccionSR valAction, ref bool refWindowFounded, string valFormText, string valOriginalRecordName) {
         bool mBringWindowToFront = false;

         switch (valAction) {
            case eAccionSR.Consultar :
               if (refWindowFounded && LibString.InStr(valFormText, "Consultar") > 0) {
                  mBringWindowToFront = true;
               } else {
                  refWindowFounded = false;
               }
               break;
            case eAccionSR.Insertar :
            case eAccionSR.Modificar :
            case eAccionSR.Eliminar :
               if (refWindowFounded && LibString.InStr(valFormText, "Consultar") == -1) {
                  mBringWindowToFront = true;
               } else {
                  refWindowFounded = false;
               }
               break;
            case eAccionSR.InformesPantalla :
               if (valFormText == valOriginalRecordName) {
                  mBringWindowToFront = true;
               } else {
                  refWindowFounded = false;
               }
               break;
            default :
               refWindowFounded = false;
               break;
         }
         return mBringWindowToFront;
      }
   }
}
