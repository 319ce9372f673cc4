/*
 * The contracts of the business components (Brl navigators) that the screens use: reading by
 * stored procedure, actions on a list of records, the choice check and the module search. Master
 * components also carry their details (valUseDetail).
 */
using System.Text;
using System.Xml;

namespace TelneVan.Aos.Base {
   public interface ILibBusinessSearch {
      bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression);
   }

   public interface ILibPdn {
      bool GetDataForList(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression);
   }

   public interface ILibBusinessComponent<TIn, TOut> {
      LibResponse DoAction(TIn refRecord, eAccionSR valAction, object valExtended = null);
      TOut GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression);
   }

   public interface ILibBusinessComponentWithSearch<TIn, TOut> : ILibBusinessComponent<TIn, TOut>, ILibBusinessSearch {
      bool CanBeChoosen(TIn valRecord, eAccionSR valAction);
   }

   public interface ILibBusinessMasterComponent<TIn, TOut> {
      LibResponse DoAction(TIn refRecord, eAccionSR valAction, object valExtended = null, bool valUseDetail = true);
      TOut GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression, bool valUseDetail = true);
   }

   public interface ILibBusinessMasterComponentWithSearch<TIn, TOut> : ILibBusinessMasterComponent<TIn, TOut>, ILibBusinessSearch {
      bool CanBeChoosen(TIn valRecord, eAccionSR valAction);
   }

   public interface ILibBusinessDetailComponent<TIn, TOut> : ILibBusinessComponent<TIn, TOut> {
   }
}
