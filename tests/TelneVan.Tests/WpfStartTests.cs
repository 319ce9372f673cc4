using System;
using System.Linq;
using System.Xml.Linq;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Brl.Backup;
using TelneVan.Aos.Dal;
using TelneVan.Base;
using TelneVan.CommonModules;
using TelneVan.DefGen;
using TelneVan.Lib;
using TelneVan.Lib.Wpf;
using Xunit;

namespace TelneVan.Tests
{
    // The WPF start's steps that run without WPF: the admitted-components list the shell view model loads, and the
    // table creation (Program.CreateTablesIfNecesary, which its bootstrapper calls) against the SQL Server stand-in.
    [Collection("Database")]
    public class WpfStartTests
    {
        [Fact]
        public void AdmittedComponentsListIsEmbeddedWithEachComponentAndItsModule()
        {
            XElement list = LibAdmittedComponents.GetElement();
            Assert.NotNull(list);
            XElement[] components = list.Element("UilComponents").Elements().ToArray();
            Assert.Equal(10, components.Length);
            Assert.Equal("UIMefUsalGUser", (string)components[0].Attribute("Name"));
            Assert.All(components, c => Assert.False(string.IsNullOrEmpty((string)c.Attribute("Module"))));
        }

        // On a new database the framework finds the program's and the library's versions in the Lib schema (where
        // IsProgramUpdateRequired and the shell read them, not in a dbo table of the same name) and writes its backup audit there.
        [Fact]
        public void TableCreationGivesTheFrameworkItsVersionTablesAndBackupAudit()
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), LibProgramMainLib.ProgramVersion, LibProgramMainLib.DataBaseVersion,
                new DateTime(2008, 5, 19), "08:00", "", "Venezuela", 0);
            LibCurrentUser.InitCollectionUserSecurity(new LibCollGUserSecurityLevels());
            DbFixture.Connect("WpfStart" + Guid.NewGuid().ToString("N"));
            Assert.True(Lib.Wpf.Program.CreateTablesIfNecesary());

            Assert.True(new LibDbo().Exists("Lib.Version", eDboType.Table));
            Assert.False(new LibDbo().Exists("dbo.Version", eDboType.Table));
            Assert.Equal(LibDefGen.ProgramInfo.ProgramVersion, LibDbCommand.ExecuteScalar("SELECT ProgramCurrentVersion FROM Lib.Version WHERE InitialsOfProgram = 'LIB'", null, "", 0));
            Assert.Equal(LibDefGen.ProgramInfo.DataBaseVersion, LibDbCommand.ExecuteScalar("SELECT DataBaseCurrentVersion FROM Lib.Version", null, "", 0));
            Assert.Equal(LibDefGen.ProgramInfo.TelneVanVersion, LibDbCommand.ExecuteScalar("SELECT CurrentVersion FROM Lib.VersionLib WHERE InitialsOfProgram = 'LIB'", null, "", 0));

            new LibBackupAudit().WriteLog("/datos", "LIB", "/respaldos/LIB.zip", eBackUpType.AllCompanies, eBackupMode.Automatic, 1);
            Assert.Equal(DateTime.Today, new LibBackupAudit().DateOfTheLastAutomaticBackup("LIB", eBackupMode.Automatic).Date);
        }
    }
}
