using System.Linq;
using System.Xml.Linq;
using TelneVan.Lib.Wpf;
using Xunit;

namespace TelneVan.Tests
{
    // The WPF start's one step that runs without WPF: the admitted-components list the shell view model loads.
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
    }
}
