/*
 * Checks the LibEnum wrappers in three ways: name to stored char and back for single values,
 * uniqueness of every name across all wrappers found by reflection, and the item list the search
 * combo builds.
 */
using System;
using System.Linq;
using TelneVan.Base;
using TelneVan.CommonModules;
using TelneVan.DefGen;
using Xunit;

namespace TelneVan.Tests
{
    // LibEnum wrappers: each value has a display name and is stored as one char, '0' + value.
    public class EnumTests
    {
        [Fact]
        public void UserStatusGoesFromNameToStoredCharAndBack()
        {
            LibEUserStatus status = new LibEUserStatus();
            // By the '0' + value rule, "1" stands for value 1, which is UsrInactivo.
            Assert.Equal("1", status.ToDBValue("Inactivo"));
            // With true, ToInt reads a stored char; without it, as at the next test, it reads a
            // display name.
            Assert.Equal((int)eUserStatus.UsrInactivo, status.ToInt("1", true));
            Assert.Equal("Inactivo", status.ToString((int)eUserStatus.UsrInactivo));
        }

        [Fact]
        public void ActionRoundTripsThroughNameAndStoredChar()
        {
            // past 9 the char goes on from '0' + value; names match in any case
            LibEAccionSR actions = new LibEAccionSR();
            Assert.Equal((int)eAccionSR.Modificar, actions.ToInt("MODIFICAR"));
            // 'D' is '0' + 20 in character codes, so Modificar has value 20.
            Assert.Equal("D", actions.ToDBValue("MODIFICAR"));
            Assert.Equal((int)eAccionSR.Modificar, actions.ToInt("D", true));
        }

        [Fact]
        public void EveryWrapperGivesEachNameToOneValueOnly()
        {
            // Each non-abstract subclass in LibEnum's assembly is created through its
            // parameterless constructor, so a wrapper without one would fail this test.
            foreach (Type type in typeof(LibEnum).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(LibEnum)) && !t.IsAbstract))
            {
                LibEnum wrapper = (LibEnum)Activator.CreateInstance(type);
                for (int value = wrapper.FirstEnum(); value <= wrapper.LastEnum(); value++)
                {
                    string name = wrapper.ToString(value);
                    // Values with an empty name are gaps in the range and are skipped.
                    if (name.Length > 0)
                    {
                        Assert.True(wrapper.ToInt(name) == value, type.Name + ": '" + name + "' does not lead back to " + value);
                    }
                }
            }
        }

        [Fact]
        public void BooleanSearchComboPairsNamesWithSAndN()
        {
            LibCollRelatedStrings items = new LibEBooleanForSearch().EnumItemsArray(true);
            Assert.Equal(new[] { "Todo(as)=", "Verdadero=S", "Falso=N" },
                Enumerable.Range(0, items.Count).Select(i => items[i].DisplayValue + "=" + items[i].DbValue));
        }
    }
}
