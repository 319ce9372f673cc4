/*
 * Carries the settings for a backup run as plain settable data, with no logic of its own. One main
 * controller is described by a table name, the names of its consecutive, code and name fields, and
 * its current name, code and consecutive value. Further controllers can be given either as two
 * parallel string arrays of table and field names or as a list of MultifileController objects. The
 * program initials, a prompt text for messages and a database version string complete the record.
 * Every value is read and written through a property backed by one private field.
 */
using System.Collections.Generic;

namespace TelneVan.Backup
{
   public class recBackUpSettings
   {
      private string mControllerTableName;
      private string mControllerConsecutiveFieldName;
      private string mControllerCodeFieldName;
      private string mControllerNameFieldName;
      private string mControllerCurrentName;
      private string mControllerCurrentCode;
      private int mControllerCurrentConsecutive;
      /// <summary>
      /// Paired by position with mOtherControllersFieldName. Both arrays stay null until assigned,
      /// so a reader must check them for null before indexing.
      /// </summary>
      private string[] mOtherControllersTableName;
      private string[] mOtherControllersFieldName;
      private string mProgramInitials;
      private string mControllerPromptForMessages;
      private string mCurrentDataBaseVersion;
      /// <summary>
      /// Unlike the two arrays, this list exists from construction, so callers can add to it at
      /// once.
      /// </summary>
      private List<MultifileController> mOthersControllers;

      public recBackUpSettings()
      {
         mControllerTableName = "";
         mControllerConsecutiveFieldName = "";
         mControllerCodeFieldName = "";
         mControllerNameFieldName = "";
         mControllerCurrentName = "";
         mControllerCurrentCode = "";
         // Starts at -1, the same starting value that MultifileController's parameterless
         // constructor gives its Current.
         mControllerCurrentConsecutive = -1;
         mOtherControllersTableName = null;
         mOtherControllersFieldName = null;
         mProgramInitials = "";
         mControllerPromptForMessages = "";
         mCurrentDataBaseVersion = "";
         mOthersControllers = new List<MultifileController>();
      }

      /// <summary>
      /// The setter replaces the list reference itself, so a caller can set it to null or to a list
      /// shared with other code.
      /// </summary>
      public List<MultifileController> OthersControllers
      {
         get
         {
            return mOthersControllers;
         }
         set
         {
            mOthersControllers = value;
         }
      }

      public string ControllerTableName
      {
         get
         {
            return mControllerTableName;
         }
         set
         {
            mControllerTableName = value;
         }
      }
      public string ControllerConsecutiveFieldName
      {
         get
         {
            return mControllerConsecutiveFieldName;
         }
         set
         {
            mControllerConsecutiveFieldName = value;
         }
      }
      public string ControllerCodeFieldName
      {
         get
         {
            return mControllerCodeFieldName;
         }
         set
         {
            mControllerCodeFieldName = value;
         }
      }
      public string ControllerNameFieldName
      {
         get
         {
            return mControllerNameFieldName;
         }
         set
         {
            mControllerNameFieldName = value;
         }
      }
      public string ControllerCurrentName
      {
         get
         {
            return mControllerCurrentName;
         }
         set
         {
            mControllerCurrentName = value;
         }
      }
      public string ControllerCurrentCode
      {
         get
         {
            return mControllerCurrentCode;
         }
         set
         {
            mControllerCurrentCode = value;
         }
      }
      public int ControllerCurrentConsecutive
      {
         get
         {
            return mControllerCurrentConsecutive;
         }
         set
         {
            mControllerCurrentConsecutive = value;
         }
      }
      public string[] OtherControllersTableName
      {
         get
         {
            return mOtherControllersTableName;
         }
         set
         {
            mOtherControllersTableName = value;
         }
      }
      public string[] OtherControllersFieldName
      {
         get
         {
            return mOtherControllersFieldName;
         }
         set
         {
            mOtherControllersFieldName = value;
         }
      }
      public string ProgramInitials
      {
         get
         {
            return mProgramInitials;
         }
         set
         {
            mProgramInitials = value;
         }
      }
      public string ControllerPromptForMessages
      {
         get
         {
            return mControllerPromptForMessages;
         }
         set
         {
            mControllerPromptForMessages = value;
         }
      }
      public string CurrentDataBaseVersion
      {
         get
         {
            return mCurrentDataBaseVersion;
         }
         set
         {
            mCurrentDataBaseVersion = value;
         }
      }
   }
}
