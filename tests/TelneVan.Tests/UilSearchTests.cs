/*
 * Tests the FK retrieval helper and the search parameter parsing with a fake ILibBusinessSearch.
 * The fake records each module name and parameter document it receives and answers with fixed
 * GpResult rows. The assertions look at what the helper sent (SQLWhere, SQLOrderBy,
 * UseTopClausule), at what it returned, and at whether it called the search at all.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Uil;
using Xunit;

namespace TelneVan.Tests
{
    // The search rules of 008 that run without WPF: the FK retrieval's connection query (the SQLWhere built
    // from the criteria, sent with the order and the TOP flag) and the record it takes. LibFKRetrievalHelper's
    // ChooseRecord cannot run under Mono: it calls LibMessages.MessageBox.Information, whose result type
    // (System.Windows.MessageBoxResult) lives in PresentationFramework.
    public class UilSearchTests
    {
        /// <summary>
        /// The target of the retrieval; its property names match the Codigo and Nombre elements of
        /// the rows.
        /// </summary>
        public class Cliente
        {
            public string Codigo { get; set; }
            public string Nombre { get; set; }
        }

        // A module search that answers from a fixed result and keeps the parameters it was given.
        private class FakeModuleSearch : ILibBusinessSearch
        {
            /// <summary>
            /// Raw GpResult elements returned to every call; an empty string stands for a query
            /// that finds no rows.
            /// </summary>
            private readonly string mRows;
            /// <summary>
            /// Modules and Params get one entry per call, at the same index, which Param relies on.
            /// </summary>
            public readonly List<string> Modules = new List<string>();
            public readonly List<XmlDocument> Params = new List<XmlDocument>();

            public FakeModuleSearch(string valRows)
            {
                mRows = valRows;
            }

            /// <summary>
            /// The parameters are parsed and recorded before the empty check, so even a call that
            /// finds no rows is logged. On false, refXmlDocument is left untouched.
            /// </summary>
            public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression)
            {
                Modules.Add(valModule);
                XmlDocument vParams = new XmlDocument();
                vParams.LoadXml(valXmlParamsExpression.ToString());
                Params.Add(vParams);
                if (mRows.Length == 0)
                {
                    return false;
                }
                refXmlDocument = new XmlDocument();
                // The rows are wrapped in a GpData root, the shape the helper reads.
                refXmlDocument.LoadXml("<GpData>" + mRows + "</GpData>");
                return true;
            }

            public string Param(int valCall, string valName)
            {
                // Looks up a GpParam by its Name attribute in the document of the given call; an
                // absent name makes InnerText throw on null.
                return Params[valCall].SelectSingleNode("//GpParam[@Name='" + valName + "']").InnerText;
            }
        }

        /// <summary>
        /// Two rows, so the tests can tell that the helper takes the first (A1) rather than any
        /// other.
        /// </summary>
        private const string TwoRows = "<GpResult><Codigo>A1</Codigo><Nombre>Uno</Nombre></GpResult>"
            + "<GpResult><Codigo>A2</Codigo><Nombre>Dos</Nombre></GpResult>";

        [Fact]
        public void TheFirstConnectionRecordIsSearchedWithTheCriteriaAndReadFromTheFirstRow()
        {
            FakeModuleSearch search = new FakeModuleSearch(TwoRows);
            LibSearchCriteria criteria = LibSearchCriteria.CreateCriteria("Status", "A");
            // Criteria joined with And come out with the second criterion in its own parentheses,
            // as the SQLWhere assertion below shows.
            criteria.Add(LibSearchCriteria.CreateCriteria("Codigo", "A1"), eLogicOperatorType.And);

            Cliente record = LibFKRetrievalHelper.FirstConnectionRecordOrDefault<Cliente>("Clientes", criteria, search);

            Assert.Equal("A1", record.Codigo);
            Assert.Equal("Uno", record.Nombre);
            Assert.Equal(new[] { "Clientes" }, search.Modules);
            Assert.Equal("(Status = 'A' AND (Codigo = 'A1'))", search.Param(0, "SQLWhere"));
            // No order is sent, and the TOP flag is "S", so only the first row is asked for.
            Assert.Equal("", search.Param(0, "SQLOrderBy"));
            Assert.Equal("S", search.Param(0, "UseTopClausule"));
        }

        [Fact]
        public void WithoutCriteriaOrRowsThereIsNoConnectionRecord()
        {
            FakeModuleSearch noCriteria = new FakeModuleSearch(TwoRows);
            Assert.Null(LibFKRetrievalHelper.FirstConnectionRecordOrDefault<Cliente>("Clientes", new LibSearchCriteria(), noCriteria));
            // With empty criteria the helper returns null without calling the search.
            Assert.Empty(noCriteria.Modules);

            FakeModuleSearch noRows = new FakeModuleSearch("");
            Assert.Null(LibFKRetrievalHelper.FirstConnectionRecordOrDefault<Cliente>("Clientes", LibSearchCriteria.CreateCriteria("Codigo", "ZZ"), noRows));
            // With criteria but no rows, exactly one call is made and the result is null.
            Assert.Single(noRows.Modules);
        }

        // The printer screens of 010 end their list of defaults with the column separator.
        [Fact]
        public void AParameterListEndedByTheColumnSeparatorKeepsItsPairs()
        {
            List<LibSearchDefaultValues> list = new LibSearch().CreateListOfParameter("Gv_PrinterModel_B1.Model=HP" + TelneVan.Base.LibText.ColumnSeparator());
            // The trailing separator must not produce a second, empty pair.
            Assert.Single(list);
            Assert.Equal("Gv_PrinterModel_B1.Model", list[0].FieldName);
            Assert.Equal("HP", list[0].InputValue);
        }

        [Fact]
        public void TooManyCriteriaAreRefusedBeforeTheQuery()
        {
            FakeModuleSearch search = new FakeModuleSearch(TwoRows);
            // A criterion value of 2001 characters is enough to be refused.
            LibSearchCriteria criteria = LibSearchCriteria.CreateCriteria("Codigo", new string('X', 2001));
            System.Exception error = Assert.Throws<System.Exception>(() => LibFKRetrievalHelper.FirstConnectionRecordOrDefault<Cliente>("Clientes", criteria, search));
            Assert.Contains("demasiados criterios", error.Message);
            // The refusal happens before any module is queried.
            Assert.Empty(search.Modules);
        }
    }
}
