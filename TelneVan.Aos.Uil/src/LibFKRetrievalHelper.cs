/*
 * Finds records of a named module through a business search component and picks one of them. A
 * first query counts the matching rows; the list window is opened only when more than one row
 * matches or a list is forced. Otherwise the single row is parsed straight into the record type.
 * The component is kept in a static field shared by every call, and overloads without a component
 * reuse whichever one an earlier call stored. The list window gets its rows back through a private
 * callback that repeats the query with the chosen ordering.
 */
namespace TelneVan.Aos.Uil
{
    using TelneVan.Aos.Base;
    using TelneVan.Aos.UI.Mvvm.Helpers;
    using TelneVan.Aos.UI.Mvvm.Messaging;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Linq;
    using System.Linq;

    public static class LibFKRetrievalHelper
    {
        /// <summary>
        /// Shared by every method here and replaced by each call that supplies a component, so
        /// concurrent searches on different components would overwrite each other.
        /// </summary>
        static ILibBusinessSearch _Brl = null;

        /// <summary>
        /// Hace una busqueda de registros del modulo solicitado
        /// Si hay más de un registro para las condiciones especificadas muestra la pantalla
        /// para elegir cual se tomará por corriente en el Form llamador.
        /// </summary>
        /// <typeparam name="TModel">Tipo de data record que se usará</typeparam>
        /// <param name="valModuleName">Nombre del modulo que se buscará</param>
        /// <param name="refXmlDocument">Documento Xml que se llenará con el resultado de la búsqueda</param>
        /// <param name="valSearchCriteria">criterios de seleccion</param>
        /// <param name="valFixedCriteria">Criterios de seleccion ocultos</param>
        /// <returns>Si encontró o eligió un registro devuelve true</returns>
        public static bool ChooseRecord<TModel>(string valModuleName, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria, ILibBusinessSearch valNav, bool valAlwaysShowList) where TModel : class
        {
            return ChooseRecord<TModel>(valModuleName, ref refXmlDocument, valSearchCriteria, valFixedCriteria, valNav, "", valAlwaysShowList);
        }
        public static bool ChooseRecord<TModel>(string valModuleName, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria, ILibBusinessSearch valNav) where TModel : class
        {
            return ChooseRecord<TModel>(valModuleName, ref refXmlDocument, valSearchCriteria, valFixedCriteria, valNav, "", false);
        }

        public static bool ChooseRecord<TModel>(string valModuleName, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria, ILibBusinessSearch valNav, string valOrderbyMember) where TModel : class
        {
            return ChooseRecord<TModel>(valModuleName, ref refXmlDocument, valSearchCriteria, valFixedCriteria, valNav, valOrderbyMember, false);
        }

        /// <summary>
        /// Returns true only when a component is given and a record is chosen; in every other case
        /// refXmlDocument is left as it was.
        /// </summary>
        public static bool ChooseRecord<TModel>(string valModuleName, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria, ILibBusinessSearch valNav, string valOrderbyMember, bool valAlwaysShowList) where TModel : class
        {
            bool result = false;
            // The field is overwritten even with null, which the check below then catches.
            _Brl = valNav;
            LibSearchCriteria defaultCriteria = new LibSearchCriteria();
            LibSearchCriteria fixedCriteria = new LibSearchCriteria();

            if (valSearchCriteria != null)
            {
                foreach (LibSearchDefaultValues item in valSearchCriteria)
                {
                    // Each supplied field, value and data type becomes one condition, joined to
                    // the others with And.
                    defaultCriteria.Add(LibSearchCriteria.CreateCriteriaFromText(item.FieldName, item.InputValue, item.DataType), eLogicOperatorType.And);
                }
            }
            if (valFixedCriteria != null)
            {
                foreach (LibSearchDefaultValues item in valFixedCriteria)
                {
                    fixedCriteria.Add(LibSearchCriteria.CreateCriteriaFromText(item.FieldName, item.InputValue, item.DataType), eLogicOperatorType.And);
                }
            }

            if (_Brl != null)
            {
                // This overload passes a null component down, so the search uses the _Brl set just
                // above.
                TModel record = ChooseRecord<TModel>(valModuleName, defaultCriteria, fixedCriteria, valOrderbyMember, valAlwaysShowList);
                if (record != null)
                {
                    // The chosen record is serialized to XML and replaces the caller's document.
                    refXmlDocument = LibXml.CreateXmlDocument(LibParserHelper.ParseToXElement(record));
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Hace una busqueda de registros del modulo solicitado
        /// Si hay más de un registro para las condiciones especificadas muestra la pantalla
        /// para elegir cual se tomará por corriente en el Form llamador.
        /// </summary>
        /// <param name="valModuleName">Nombre del modulo que se buscará</param>
        /// <param name="valDefaultCriteria">Condiciones de busqueda</param>
        /// <param name="valFixedCriteria">Condiciones visibles pero obligatorias de busqueda</param>
        /// <returns>Si encontró o eligió un registro lo devuelve; si no, null</returns>
        /// <typeparam name="TRecord">Tipo de data record que se usará</typeparam>
        public static TRecord ChooseRecord<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria) where TRecord : class
        {
            return ChooseRecord<TRecord>(valModuleName, valDefaultCriteria, valFixedCriteria, false);
        }
        public static TRecord ChooseRecord<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria, bool valAlwaysShowList) where TRecord : class
        {
            // Passes a null component, so the search runs on the component stored by an earlier
            // call.
            return ChooseRecord<TRecord>(valModuleName, valDefaultCriteria, valFixedCriteria, null, "", valAlwaysShowList);
        }


        public static TRecord ChooseRecord<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria, string valOrderbyMember) where TRecord : class
        {
            return ChooseRecord<TRecord>(valModuleName, valDefaultCriteria, valFixedCriteria, valOrderbyMember, false);
        }

        public static TRecord ChooseRecord<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria, string valOrderbyMember, bool valAlwaysShowList) where TRecord : class
        {
            return ChooseRecord<TRecord>(valModuleName, valDefaultCriteria, valFixedCriteria, null, valOrderbyMember, valAlwaysShowList);
        }

        /// <summary>
        /// Hace una busqueda de registros del modulo solicitado
        /// Si hay más de un registro para las condiciones especificadas muestra la pantalla
        /// para elegir cual se tomará por corriente en el Form llamador.
        /// </summary>
        /// <param name="valModuleName">Nombre del modulo que se buscará</param>
        /// <param name="valDefaultCriteria">Condiciones de busqueda</param>
        /// <param name="valFixedCriteria">Condiciones visibles pero obligatorias de busqueda</param>
        /// <param name="valNav">Componente Brl que llamó al box</param>
        /// <returns>Si encontró o eligió un registro lo devuelve; si no, null</returns>
        /// <typeparam name="TRecord">Tipo de data record que se usará</typeparam>
        public static TRecord ChooseRecord<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria, ILibBusinessSearch valNav, string valOrderbyMember) where TRecord : class
        {
            return ChooseRecord<TRecord>(valModuleName, valDefaultCriteria, valFixedCriteria, valNav, valOrderbyMember, false);
        }
        /// <summary>
        /// Fixed and default criteria are combined for a first query that has no ordering, and the
        /// number of GpResult rows decides the outcome. For example, 3 rows open the list window,
        /// and 1 row with valAlwaysShowList false is parsed directly without any window. With 0
        /// rows or a failed query, an information message is shown and null is returned.
        /// </summary>
        public static TRecord ChooseRecord<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria, ILibBusinessSearch valNav, string valOrderbyMember, bool valAlwaysShowList) where TRecord : class
        {
            TRecord record = null;
            if (valNav != null)
            {
                // A null component leaves the previous one in place.
                _Brl = valNav;
            }

            XmlDocument resulset = null;
            string title = string.Format("Escoger {0}", valModuleName);
            // Grid columns come from the record type, so the window shows the members of TRecord.
            System.Collections.ObjectModel.ObservableCollection<LibGridColumModel> columns = LibGridColumModel.GetGridColumsFromType(typeof(TRecord));

            // Fixed criteria are added before the default ones, and the two groups are joined with
            // And.
            LibSearchCriteria criteriaToSearch = new LibSearchCriteria();
            criteriaToSearch.Add(valFixedCriteria, eLogicOperatorType.And);
            criteriaToSearch.Add(valDefaultCriteria, eLogicOperatorType.And);

            LibGpParams gpparams = GetParameters(criteriaToSearch, string.Empty);

            int resultsCount = 0;
            // Only the presence of rows matters at this point, so an empty order member is used.
            bool successOperation = GetDataFromModule(valModuleName, ref resulset, gpparams.Get());
            if (successOperation == true)
            {
                XDocument xmlResultDoc = LibXml.LoadXDoc(resulset);
                // Each GpResult element in the returned document is one matching row.
                IEnumerable<XElement> results = xmlResultDoc.Descendants("GpResult");
                resultsCount = results.Count();
                if (resultsCount > 1)
                {
                    // The window gets the default and fixed criteria separately, along with
                    // GetListFromModule, which it uses to load its rows. If the user picks
                    // nothing, record stays null, but because the count is above zero no message
                    // follows.
                    record = (TRecord)LibMessages.FKRetrivalWindow.ChooseValue<TRecord>(valModuleName, columns, title, GetListFromModule, valDefaultCriteria, valFixedCriteria, valOrderbyMember);
                }
                else if (resultsCount == 1)
                {
                    if (valAlwaysShowList)
                    {
                        record = (TRecord)LibMessages.FKRetrivalWindow.ChooseValue<TRecord>(valModuleName, columns, title, GetListFromModule, valDefaultCriteria, valFixedCriteria, valOrderbyMember);
                    }
                    else
                    {
                        // FirstOrDefault is safe here because the count is exactly 1.
                        record = LibParserHelper.ParseToItem<TRecord>(results.FirstOrDefault());
                    }
                }
            }
            // resultsCount stays 0 when the query fails, so a failed query also shows this
            // message.
            if (record == null && resultsCount == 0)
            {
                LibMessages.MessageBox.Information(null, "No se encontraron registros con estas características.", "Buscar " + valModuleName);
            }
            return record;
        }

        /// <summary>
        /// Called back by the list window with the criteria and ordering it is using. It returns
        /// the rows parsed as valRecordType, or null after a message when the query fails.
        /// </summary>
        private static IEnumerable GetListFromModule(string valModuleName, LibSearchCriteria valCriteria, Type valRecordType, string valOrderByMember)
        {
            XmlDocument resulset = null;
            // Unlike the first count query, this one sends the caller's order member.
            LibGpParams gpparams = GetParameters(valCriteria, valOrderByMember);
            bool successOperation = GetDataFromModule(valModuleName, ref resulset, gpparams.Get());
            if (successOperation)
            {
                return LibParserHelper.ParseToList(valRecordType, resulset);
            }
            else
            {
                LibMessages.MessageBox.Information(null, "No se encontraron registros con estas características.", "Buscar " + valModuleName);
            }
            return null;
        }

        /// <summary>
        /// Builds the three module parameters: the where text, the order text and the top-clause
        /// flag. An empty or null criteria set gives an empty where text.
        /// </summary>
        private static LibGpParams GetParameters(LibSearchCriteria valCriteria, string valOrderByMember)
        {
            LibGpParams GpParameter = new LibGpParams();
            string WhereFilter = string.Empty;
            if (valCriteria != null && valCriteria.Count > 0)
            {
                // The argument true is passed to ToScript unchanged.
                WhereFilter = valCriteria.ToScript(true);
            }
            // A filter of 2001 characters throws before any parameter is built, while exactly 2000
            // is accepted; 2000 is also the size declared for SQLWhere below. The rejected text is
            // attached to the exception under the key SQLWhere.
            if (WhereFilter.Length > 2000)
            {
                Exception outException = new Exception("Ha especificado demasiados criterios de búsqueda. \nPor favor, seleccione menos condiciones de filtro.");
                outException.Data.Add("SQLWhere", WhereFilter);
                throw outException;
            }
            GpParameter.AddInString("SQLWhere", WhereFilter, 2000);
            GpParameter.AddInString("SQLOrderBy", valOrderByMember, 500);
            // Always sent with the one-character value from LibConvert.BoolToSN(true).
            GpParameter.AddInString("UseTopClausule", LibConvert.BoolToSN(true), 1);
            return GpParameter;
        }

        /// <summary>
        /// Uses the shared _Brl, so a component must have been stored before any query runs.
        /// </summary>
        private static bool GetDataFromModule(string valModuleName, ref XmlDocument refXmlDocument, System.Text.StringBuilder valParams)
        {
            return _Brl.GetDataFromModule(valModuleName, ref refXmlDocument, valParams);
        }

        /// <summary>
        /// Returns the first matching row, or null, without any window or message. The query runs
        /// only when the combined criteria report IsValid. It queries the given component directly,
        /// and also stores it in _Brl for later calls.
        /// </summary>
        public static TRecord FirstConnectionRecordOrDefault<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, ILibBusinessSearch valBusinessComponent) where TRecord : class
        {
            TRecord record = null;
            _Brl = valBusinessComponent;
            XmlDocument resulset = null;

            LibSearchCriteria criteriaToSearch = new LibSearchCriteria();
            criteriaToSearch.Add(valDefaultCriteria, eLogicOperatorType.And);
            if (criteriaToSearch.IsValid)
            {
                LibGpParams gpparams = GetParameters(criteriaToSearch, string.Empty);

                bool successOperation = valBusinessComponent.GetDataFromModule(valModuleName, ref resulset, gpparams.Get());
                if (successOperation == true)
                {
                    XDocument xmlResultDoc = LibXml.LoadXDoc(resulset);
                    IEnumerable<XElement> results = xmlResultDoc.Descendants("GpResult");
                    int resultsCount = results.Count();

                    if (resultsCount > 0)
                    {
                        // With several matches, only the first GpResult row is parsed and the
                        // others are ignored.
                        record = LibParserHelper.ParseToItem<TRecord>(results.FirstOrDefault());
                    }
                }
            }
            return record;
        }
    }
}
