/*
 * Builds a fresh catalog with the user table and default user JEFE, then checks login through
 * IsValidUser: current user name, access rights and main-menu items. It also covers wrong
 * passwords, plain-text passwords rewritten in encrypted form on login, and reactivation of the
 * inactive default user. LibCurrentUser is static state, so NewDatabaseWithDefaultUser clears its
 * name before each test uses it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TelneVan.CommonModules;
using TelneVan.DefGen;
using TelneVan.Lib;
using Xunit;

namespace TelneVan.Tests
{
    // Login through LibGUserNavigator.IsValidUser on a new database set up as LibProgramMain does it: program
    // definitions, security levels, the user tables (LibControlVersion.CreateTables begins with them) and the default user.
    [Collection("Database")]
    public class LoginTests
    {
        private static LibGUserNavigator NewDatabaseWithDefaultUser()
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.00", "0801", new DateTime(2008, 5, 19), "10:00", "", "Venezuela", 0);
            // The security-level collection is set up before the tables are created.
            LibCurrentUser.InitCollectionUserSecurity(new LibCollGUserSecurityLevels());
            DbFixture.Connect("Login" + Guid.NewGuid().ToString("N"));
            Assert.True(new LibGUserNavigator().CreateTable(false));
            // JEFE was just created active, so there is nothing to create or reactivate (and no message to show).
            Assert.False(new LibGUserNavigator().CreateOrReactivateDefaultUserIfNeccesary());
            // The name is cleared so the tests can see that a successful login sets it and a
            // failed one leaves it empty.
            LibCurrentUser.UserName = "";
            return new LibGUserNavigator();
        }

        [Fact]
        public void DefaultUserLogsInWithAllItsAccess()
        {
            Assert.True(NewDatabaseWithDefaultUser().IsValidUser("JEFE", "jefe"));   // passwords are kept in upper case
            Assert.Equal("JEFE", LibCurrentUser.UserName);
            Assert.True(new LibCurrentUser().HasAccessTo("Usuario", "Insertar"));
        }

        // A user JEFE inserted as the user form does, whose only right is Usuario/Consultar, logs in: the main window
        // does not offer her Seguridad > Insertar.
        [Fact]
        public void MainWindowDoesNotOfferAnActionTheUserHasNoRightTo()
        {
            LibGUserNavigator users = NewDatabaseWithDefaultUser();
            LibCollGUserSecurityLevels rights = new LibCollGUserSecurityLevels();
            rights.Add("Usuario", "Consultar", true);
            // The detail data set is prepared first so that the user fields and rights below have
            // somewhere to go.
            users.InitDetailDataSetForInsert();
            users.UserName = "ANA";
            users.UserPassword = "CLAVE1";
            users.StatusAsEnum = eUserStatus.UsrActivo;
            users.FillDetailNavigatorWithSecurityLevels(rights);
            // The message from a failed insert is shown by the assertion.
            Assert.True(users.InsertMasterDetailRecord(true, out string message), message);

            Assert.True(new LibGUserNavigator().IsValidUser("ANA", "CLAVE1"));
            using (LibFrmMainLib main = new LibFrmMainLib())
            {
                // The second top-level menu is taken as Seguridad.
                ToolStripItem[] security = ((ToolStripMenuItem)main.MainMenuStrip.Items[1]).DropDownItems.Cast<ToolStripItem>().ToArray();
                Assert.True(security.Single(i => i.Text == "Consultar").Available);
                Assert.False(security.Single(i => i.Text == "Insertar").Available);
            }
        }

        [Fact]
        public void LoginWithAWrongPasswordIsRefused()
        {
            Assert.False(NewDatabaseWithDefaultUser().IsValidUser("JEFE", "OTRA"));
            Assert.Equal("", LibCurrentUser.UserName);
        }

        [Fact]
        public void PasswordStillStoredInPlainTextIsAcceptedAndEncrypted()
        {
            LibGUserNavigator users = NewDatabaseWithDefaultUser();
            string readPassword = "SELECT UserPassword FROM " + users.GetTableName() + " WHERE UserName = 'JEFE'";
            // The raw UPDATE stores the password as plain text, without going through the
            // navigator's encryption.
            LibDb.Db.Execute("UPDATE " + users.GetTableName() + " SET UserPassword = 'CLAVE' WHERE UserName = 'JEFE'");

            Assert.True(users.IsValidUser("JEFE", "CLAVE"));
            DataTable stored = LibDb.Db.OpenDataSet("GUser", LibDb.Db.InitDataAdapter(readPassword)).Tables[0];
            // After the login the stored value is no longer the plain text, so it was rewritten in
            // encrypted form.
            Assert.NotEqual("CLAVE", stored.Rows[0][0]);
            Assert.True(new LibGUserNavigator().IsValidUser("JEFE", "CLAVE"));
        }

        [Fact]
        public void StoredEncryptedPasswordTypedAsItIsIsRefused()
        {
            LibGUserNavigator users = NewDatabaseWithDefaultUser();
            // Typing the encrypted form itself as the password must fail; only the plain password
            // is accepted.
            Assert.False(users.IsValidUser("JEFE", LibGUserNavigator.PwdKrp("JEFE")));
            Assert.True(new LibGUserNavigator().IsValidUser("JEFE", "JEFE"));
        }

        [Fact]
        public void DefaultUserReactivatedKeepsItsDefaultPassword()
        {
            LibGUserNavigator users = NewDatabaseWithDefaultUser();
            // The UPDATE has no WHERE and marks every user inactive; JEFE is the only user here.
            LibDb.Db.Execute("UPDATE " + users.GetTableName() + " SET Status = " + LibDb.Sql.EnumToSqlValue((int)eUserStatus.UsrInactivo));
            // Reactivation must return true and show exactly one message.
            Assert.Single(PrinterSettingsTests.MessagesShownWhile(() => Assert.True(new LibGUserNavigator().CreateOrReactivateDefaultUserIfNeccesary())));
            Assert.True(new LibGUserNavigator().IsValidUser("JEFE", "JEFE"));
        }
    }
}
