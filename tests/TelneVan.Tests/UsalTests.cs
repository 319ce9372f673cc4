/*
 * Tests user management and login on a new database for each test, created by
 * NewDatabaseWithDefaultUser. Records are read through Read, which calls GUserGET keyed by user
 * name, and written through DoAction with one-item lists from One. Each change of status or
 * password is also checked through LoginAccepted. Refused actions surface as exceptions:
 * CanBeChoosen throws CyretraAlertException, and DoAction throws CyretraValidationException for
 * records that may not be stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.Uil.Usal;
using TelneVan.CommonModules;
using TelneVan.DefGen;
using Xunit;

namespace TelneVan.Tests
{
    // Users and security through 002's business component (LibGUserNav) on the tables 001 creates with the default
    // user JEFE/JEFE, as LoginTests sets them up; reading goes through the GUserGET procedure created with the tables.
    [Collection("Database")]
    public class UsalTests
    {
        /// <summary>
        /// Sets program info and a new security-level collection, opens a database with a unique
        /// name and creates the users table with its default user. The current user is then
        /// cleared, so no test starts logged in.
        /// </summary>
        private static LibGUserNav NewDatabaseWithDefaultUser()
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.00", "0801", new DateTime(2008, 5, 19), "10:00", "", "Venezuela", 0);
            LibCurrentUser.InitCollectionUserSecurity(new LibCollGUserSecurityLevels());
            DbFixture.Connect("Usal" + Guid.NewGuid().ToString("N"));
            Assert.True(new LibGUserNavigator().CreateTable(false));
            LibCurrentUser.UserName = "";
            return new LibGUserNav();
        }

        private static GUser Read(LibGUserNav users, string userName)
        {
            LibGpParams parameters = new LibGpParams();
            // The user name parameter is declared with a length of 20.
            parameters.AddInString("UserName", userName, 20);
            // FirstOrDefault gives null when no user has that name, which the deletion checks rely
            // on.
            return users.GetData(eProcessMessageType.SpName, "GUserGET", parameters.Get(), true).FirstOrDefault();
        }

        private static List<GUser> One(GUser user)
        {
            return new List<GUser> { user };
        }

        // The login of 012 (GUserLogin), as the WPF start runs it.
        private static bool LoginAccepted(string userName, string password)
        {
            return ((ILibAppLogin)new GUserLogin()).IsValid(userName, password);
        }

        [Fact]
        public void UserAddedWithSecurityLevelsIsFoundChangesStatusAndPasswordAndIsDeleted()
        {
            LibGUserNav users = NewDatabaseWithDefaultUser();
            GUser ana = new GUser { UserName = "ANA", FirstAndLastName = "Ana Pérez", UserPassword = "clave1", Cargo = "Caja", EMail = "ana@example.com" };
            ana.DetailGUserSecurity.Add(new GUserSecurity { ProjectModule = "Usuario", ProjectAction = "Consultar", HasAccessAsBool = true });
            ana.DetailGUserSecurity.Add(new GUserSecurity { ProjectModule = "Usuario", ProjectAction = "Eliminar", HasAccessAsBool = false });

            Assert.True(users.DoAction(One(ana), eAccionSR.Insertar).Success);
            GUser found = Read(users, "ANA");
            Assert.Equal("Ana Pérez", found.FirstAndLastName);
            // The password is written in lower case here; the lines below check how it is stored
            // and that a lower-case login is still accepted.
            Assert.Equal("CLAVE1", found.UserPassword);   // 001 keeps passwords in upper case
            Assert.Equal(eStatusUsuario.Activo, found.StatusAsEnum);
            Assert.False(found.IsSuperviserAsBool);
            Assert.Equal(2, found.DetailGUserSecurity.Count);
            Assert.True(found.DetailGUserSecurity.Single(s => s.ProjectAction == "Consultar").HasAccessAsBool);
            Assert.False(found.DetailGUserSecurity.Single(s => s.ProjectAction == "Eliminar").HasAccessAsBool);
            Assert.True(LoginAccepted("ANA", "clave1"));
            // The navigator's check is given the upper-case form, as it is stored.
            Assert.True(new LibGUserNavigator().IsValidUser("ANA", "CLAVE1"));   // 001's login reads the same record
            Assert.Throws<CyretraAlertException>(() => users.CanBeChoosen(One(found), eAccionSR.Desactivar));   // now the current user
            // With JEFE as the current user, deactivating the other user is allowed again.
            LibCurrentUser.UserName = "JEFE";

            Assert.True(users.CanBeChoosen(One(found), eAccionSR.Desactivar));
            Assert.True(users.DoAction(One(found), eAccionSR.Desactivar).Success);
            Assert.Equal(eStatusUsuario.Inactivo, Read(users, "ANA").StatusAsEnum);
            // An inactive user is refused at login.
            Assert.False(LoginAccepted("ANA", "clave1"));
            // Deactivating a user who is already inactive is refused.
            Assert.Throws<CyretraAlertException>(() => users.CanBeChoosen(One(found), eAccionSR.Desactivar));
            Assert.True(users.DoAction(One(found), eAccionSR.Activar).Success);
            Assert.Equal(eStatusUsuario.Activo, Read(users, "ANA").StatusAsEnum);

            found.UserPassword = "nueva";
            // CambiarPassword stores the new password, so the old one stops working at login and
            // the new one starts.
            Assert.True(users.DoAction(One(found), eAccionSR.CambiarPassword).Success);
            Assert.False(LoginAccepted("ANA", "clave1"));
            Assert.True(LoginAccepted("ANA", "nueva"));

            found = Read(users, "ANA");
            found.Cargo = "Gerente";
            found.DetailGUserSecurity.Single(s => s.ProjectAction == "Eliminar").HasAccessAsBool = true;
            Assert.True(users.DoAction(One(found), eAccionSR.Modificar).Success);
            found = Read(users, "ANA");
            Assert.Equal("Gerente", found.Cargo);
            Assert.True(found.DetailGUserSecurity.All(s => s.HasAccessAsBool));
            // A Modificar of the re-read record keeps the changed password, stored in upper case.
            Assert.Equal("NUEVA", found.UserPassword);

            Assert.True(users.CanBeChoosen(One(found), eAccionSR.Eliminar));
            Assert.True(users.DoAction(One(found), eAccionSR.Eliminar).Success);
            Assert.Null(Read(users, "ANA"));
            Assert.False(LoginAccepted("ANA", "nueva"));
            // Deleting the user also removes its rows from the security table.
            Assert.Equal(0, TelneVan.Base.LibConvert.ToInt(TelneVan.Aos.Brl.LibBusiness.ExecuteScalar(
                "SELECT COUNT(*) FROM " + new LibGUserSecurityNavigator().GetTableName() + " WHERE UserName = 'ANA'", string.Empty, 0)));
        }

        [Fact]
        public void ReservedNamesAndTheDefaultUserAreProtected()
        {
            LibGUserNav users = NewDatabaseWithDefaultUser();
            // Both inserts are refused by validation: a new user whose password is JEFE, and a new
            // user with the default user's name.
            Assert.Throws<CyretraValidationException>(() => users.DoAction(One(new GUser { UserName = "OTRO", UserPassword = "JEFE" }), eAccionSR.Insertar));
            Assert.Throws<CyretraValidationException>(() => users.DoAction(One(new GUser { UserName = "JEFE", UserPassword = "X" }), eAccionSR.Insertar));
            // The default user cannot be deleted.
            Assert.Throws<CyretraAlertException>(() => users.CanBeChoosen(One(Read(users, "JEFE")), eAccionSR.Eliminar));
            // JEFE is the only active supervisor.
            Assert.Throws<CyretraAlertException>(() => users.CanBeChoosen(One(Read(users, "JEFE")), eAccionSR.Desactivar));
            // After the refused deactivation, the default user is still active.
            Assert.Equal(eStatusUsuario.Activo, Read(users, "JEFE").StatusAsEnum);
        }

        [Fact]
        public void LoginFindsTheUserWithItsPermissionsAndKeepsItsLastCompanyAndList()
        {
            ILibGUserPdn users = NewDatabaseWithDefaultUser();
            // FindUserForLogin returns the user as XML: flags written as "S", and the security
            // rows under DetailGUserSecurity.
            XElement jefe = users.FindUserForLogin("JEFE");
            Assert.Equal("S", jefe.Element("IsSuperviser").Value);
            Assert.Contains(jefe.Element("DetailGUserSecurity").Elements("GUserSecurity"),
                s => s.Element("ProjectModule").Value == "Usuario" && s.Element("ProjectAction").Value == "Insertar" && s.Element("HasAccess").Value == "S");
            // An unknown name gives an element with no children, not null.
            Assert.False(users.FindUserForLogin("NADIE").HasElements);

            Assert.True(users.UpdateNameLastUsedCompanyForUser("JEFE", "Mi Empresa"));
            Assert.True(users.UpdateLastMFCListForUser("JEFE", "uno\tdos"));
            jefe = users.FindUserForLogin("JEFE");
            Assert.Equal("Mi Empresa", jefe.Element("NameLastUsedCompany").Value);
            // The list is stored exactly as given, tab separator included.
            Assert.Equal("uno\tdos", jefe.Element("LastUsedMFCList").Value);
        }

        [Fact]
        public void UserWithoutAccessIsRefused()
        {
            LibGUserNav users = NewDatabaseWithDefaultUser();
            GUser luis = new GUser { UserName = "LUIS", UserPassword = "x1" };
            // A user with no security rows is refused, and so is one whose only row grants no
            // access (next insert).
            Assert.Throws<CyretraValidationException>(() => users.DoAction(One(luis), eAccionSR.Insertar));
            luis.DetailGUserSecurity.Add(new GUserSecurity { ProjectModule = "Usuario", ProjectAction = "Consultar", HasAccessAsBool = false });
            Assert.Throws<CyretraValidationException>(() => users.DoAction(One(luis), eAccionSR.Insertar));
            // Neither refused insert left a record behind.
            Assert.Null(Read(users, "LUIS"));
        }

        [Fact]
        public void SeniatUserIsCreatedOnceWithQueryOnlyPermissions()
        {
            ILibGUserPdn users = NewDatabaseWithDefaultUser();
            // The user is created only when the check shows it is missing.
            Assert.False(users.UserSeniatExists());
            Assert.True(users.CreateUserSeniat());
            Assert.True(users.UserSeniatExists());
            GUser seniat = Read((LibGUserNav)users, "SENIAT");
            Assert.NotEmpty(seniat.DetailGUserSecurity);
            // Each permission of this user grants access only when its action is Consultar.
            Assert.All(seniat.DetailGUserSecurity, s => Assert.Equal(s.ProjectAction == "Consultar", s.HasAccessAsBool));
            Assert.True(users.RecreateSeniatUserPermissionsTemplate());
            // Recreating the permissions template leaves the user with the same number of security
            // rows.
            Assert.Equal(seniat.DetailGUserSecurity.Count, Read((LibGUserNav)users, "SENIAT").DetailGUserSecurity.Count);
        }
    }
}
