/*
 * Holds one search preset whose properties can only be set inside the class, so the four-argument
 * constructor is the only way to fill them and callers can only read them.
 */
namespace TelneVan.Aos.Uil {
   public class LibSearchDefaultValues {
      string _FieldName;
      public string FieldName {
         get { return _FieldName; }
         private set { _FieldName = value; }
      }
      string _InputValue;
      public string InputValue {
         get { return _InputValue; }
         private set { _InputValue = value; }
      }

      System.Type _DataType;
      public System.Type DataType {
         get { return _DataType; }
         private set { _DataType = value; }
      }

      bool _Editable;
      public bool Editable {
         get { return _Editable; }
         private set { _Editable = value; }
      }

      /// <summary>
      /// Leaves every property at its default: null field name, input value and data type, and
      /// Editable false.
      /// </summary>
      public LibSearchDefaultValues() {
      }

      public LibSearchDefaultValues(string initFieldName,
                                    string initInputValue,
                                    bool initEditable,
                                    System.Type initDataType) {
         // A null initFieldName throws NullReferenceException here, before any property is
         // assigned; "  Code " is stored as "Code".
         FieldName = initFieldName.Trim();
         // Unlike the field name, the input value is stored as given, untrimmed and possibly null.
         InputValue = initInputValue;
         Editable = initEditable;
         DataType = initDataType;
      }
   }
}
