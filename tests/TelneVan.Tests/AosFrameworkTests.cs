/*
 * Checks the Aos framework's non-UI pieces through their public results: search criteria written
 * as WHERE text, parameter lists written as XML, progress reports and cancellation, and messages
 * passed through the messenger. The second class runs LibBusiness queries on a catalog opened
 * through DbFixture. It shares the "Database" collection with the other database tests, so xUnit
 * does not run them in parallel. Each test builds its own inputs. The error test unregisters its
 * listener in a finally block so no handler is left behind for later tests.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl;
using TelneVan.Aos.UI.Mvvm.Messaging;
using Xunit;

namespace TelneVan.Tests
{
    // The Aos framework's non-UI rules (002): search criteria, parameters, progress, messages.
    public class AosFrameworkTests
    {
        [Fact]
        public void CriteriaWriteTheWhereTextWithAlternativesInParentheses()
        {
            LibSearchCriteria byCode = new LibSearchCriteria();
            byCode.Add(new LibBinaryOperatorExpression("Codigo", eBooleanOperatorType.Like, "AB*"));
            LibSearchCriteria byName = new LibSearchCriteria();
            byName.Add(new LibBinaryOperatorExpression("Nombre", eBooleanOperatorType.EqualThan, "O'Neil"));
            LibSearchCriteria anyColumn = new LibSearchCriteria();
            // Both groups are added with eLogicOperatorType.None, and the expected script shows
            // them as alternatives joined by OR, each inside its own parentheses.
            anyColumn.Add(byCode, eLogicOperatorType.None);
            anyColumn.Add(byName, eLogicOperatorType.None);

            LibSearchCriteria search = LibSearchCriteria.CreateCriteria("Status", "A");
            search.Add(anyColumn, eLogicOperatorType.And);
            search.Add(new LibBinaryOperatorExpression("Monto", eBooleanOperatorType.GreaterOrEqualThan, 10.5m));
            // A criterion whose value is empty leaves nothing in the expected script.
            search.Add(LibSearchCriteria.CreateCriteria("Vacio", ""));

            // The trailing '*' of the LIKE pattern comes out as '%', the apostrophe in the name is
            // doubled, and the decimal keeps a dot. The nested group follows AND inside one more
            // pair of parentheses.
            Assert.Equal("Status = 'A' AND ((Codigo LIKE 'AB%') OR (Nombre = 'O''Neil')) AND Monto >= 10.5", search.ToScript(true));
        }

        [Fact]
        public void ParametersAreWrittenCutToTheirSize()
        {
            LibGpParams parameters = new LibGpParams();
            // The size 3 cuts "abcdef" to "abc" in the written XML, while the integer parameter is
            // written with Size 0.
            parameters.AddInString("SQLWhere", "abcdef", 3);
            parameters.AddInInteger("Top", 5);
            Assert.Equal("<GpData><GpParams><GpParam Name=\"SQLWhere\" Type=\"String\" Size=\"3\">abc</GpParam>"
                + "<GpParam Name=\"Top\" Type=\"Integer\" Size=\"0\">5</GpParam></GpParams></GpData>", parameters.Get().ToString());
        }

        [Fact]
        public void ProgressIsReportedToTheListenerAndCancelIsSeenByTheWorker()
        {
            object owner = new object();
            LibProgressManager manager = new LibProgressManager(owner);
            List<LibReportProgressEventArgs> reports = new List<LibReportProgressEventArgs>();
            object sender = null;
            // The sender is kept so the test can check that the event is raised with the owner
            // given to the constructor.
            manager.ReportProgressEvent += (s, e) => { sender = s; reports.Add(e); };

            manager.ReportProgress(40, "Importando", "3 de 10", false);
            Assert.False(manager.CancellationPending);
            // The worker sees cancellation through CancellationPending, which stays false after a
            // plain report and is true once CancelProcess has run.
            manager.CancelProcess();

            Assert.Same(owner, sender);
            // One ReportProgress call gives exactly one event, and it carries the percentage and
            // secondary message unchanged.
            Assert.Single(reports);
            Assert.Equal(40, reports[0].PercentProgress);
            Assert.Equal("3 de 10", reports[0].SecondaryMessage);
            Assert.True(manager.CancellationPending);
        }

        // A worker that ends with an error still tells its listener that it ended, and why.
        [Fact]
        public void WorkerEndedWithAnErrorIsReportedAsEndedWithAnError()
        {
            object listener = new object();
            List<LibProgressCompletedEventArgs> ended = new List<LibProgressCompletedEventArgs>();
            // ended.Add is the callback, so each completed message this listener receives is
            // stored for the check after the send.
            LibMessages.BackgroundWorker.RegisterReportProgressCompleted(listener, ended.Add);
            try
            {
                // The completion args carry an IOException as their Error and false for cancelled,
                // which is the case expected to map to eReason.Error.
                LibMessages.BackgroundWorker.ReportProgressCompleted(new RunWorkerCompletedEventArgs(null, new IOException("Disco lleno"), false));
            }
            finally
            {
                // Unregistering in finally removes the listener from the shared Messenger.Default
                // even if the send throws, so it cannot receive messages that other tests send.
                Messenger.Default.Unregister(listener);
            }
            // Assert.Single also proves that the message reached the listener exactly once.
            Assert.Equal(LibProgressCompletedEventArgs.eReason.Error, Assert.Single(ended).Reason);
        }

        [Fact]
        public void MessageIsDeliveredBeforeSendReturnsWithTheHandlersReply()
        {
            // The handler answers through ProcessCallback with the message's own IsTypeBallon
            // value, so the reply mirrors the input.
            LibMessagesBase.NotificationsPAS.RegisterNotificationsCanShow(this, m => m.ProcessCallback(m.IsTypeBallon));
            // NotificationsCanShow returns the handler's answer, so the handler must have run
            // before the call returned. True in gives true, and false in gives false.
            Assert.True(LibMessagesBase.NotificationsPAS.NotificationsCanShow(new NotificationsCanShowMessage { IsTypeBallon = true }));
            Assert.False(LibMessagesBase.NotificationsPAS.NotificationsCanShow(new NotificationsCanShowMessage { IsTypeBallon = false }));
        }
    }

    // LibBusiness (002's direct SQL) against the SQL Server stand-in, on the connection opened at login.
    [Collection("Database")]
    public class AosBusinessTests
    {
        [Fact]
        public void SelectWithParametersReturnsTheRowsAsResultElements()
        {
            // The inserts go through LibDb.Db and the queries through LibBusiness with no
            // connection passed, so they rely on the connection that DbFixture.Connect opens here.
            DbFixture.Connect("AosBusinessTests").Execute("CREATE TABLE Producto (Codigo varchar(10), Nombre varchar(30), Precio decimal(10,2))");
            LibDb.Db.Execute("INSERT INTO Producto VALUES ('A1', 'Lapiz', 1.50)");
            LibDb.Db.Execute("INSERT INTO Producto VALUES ('B2', 'Goma', 0.75)");
            LibGpParams parameters = new LibGpParams();
            // Only the B2 row should match, and the @Codigo placeholder is filled by name from
            // this parameter.
            parameters.AddInString("Codigo", "B2", 10);

            XmlDocument result = LibBusiness.ExecuteSelect("SELECT Nombre, Precio FROM Producto WHERE Codigo = @Codigo", parameters.Get(), string.Empty, 0);
            LibXmlDataParse rows = new LibXmlDataParse(result);

            Assert.Equal(1, rows.Count());
            Assert.Equal("Goma", rows.GetStringOrDefaultValue("Nombre"));
            // The price is read as text and parsed with the invariant culture, so the check does
            // not depend on the machine's decimal separator.
            Assert.Equal(0.75m, decimal.Parse(rows.GetString(0, "Precio", ""), System.Globalization.CultureInfo.InvariantCulture));
            // The count covers both inserted rows because this query has no filter.
            Assert.Equal(2, TelneVan.Base.LibConvert.ToInt(LibBusiness.ExecuteScalar("SELECT COUNT(*) FROM Producto", string.Empty, 0)));
        }
    }
}
