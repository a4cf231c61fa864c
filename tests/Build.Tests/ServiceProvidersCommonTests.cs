using System.ComponentModel;
using TalvoNix.ServiceProviders.Common.Controls;
using Xunit;

namespace TalvoNix.Tests
{
    public class ServiceProvidersCommonTests
    {
        public class Row
        {
            public string Name { get; set; }
            public int Size { get; set; }
        }

        [Fact]
        public void SortableBindingListSortsByAPropertyBothWays()
        {
            var list = new SortableBindingList<Row> { new Row { Name = "b", Size = 2 }, new Row { Name = "c", Size = 1 }, new Row { Name = "a", Size = 3 } };
            var size = TypeDescriptor.GetProperties(typeof(Row))["Size"];

            ((IBindingList)list).ApplySort(size, ListSortDirection.Ascending);
            Assert.Equal("cba", list[0].Name + list[1].Name + list[2].Name);

            ((IBindingList)list).ApplySort(size, ListSortDirection.Descending);
            Assert.Equal("abc", list[0].Name + list[1].Name + list[2].Name);
            Assert.True(((IBindingList)list).IsSorted);
        }

        [Fact]
        public void StateStorageSavesAndLoadsValuesAndObjectProperties()
        {
            string file = "StateStorageTest" + System.Guid.NewGuid().ToString("N") + ".txt";
            var row = new Row { Name = "kept" };
            var storage = new StateStorage(file);
            storage.AddValue("Layout", "wide");
            storage.SaveObjectProperty("grid", row, "Name");
            storage.Save();

            var loaded = new StateStorage(file);
            loaded.Load();
            var other = new Row();
            loaded.RestoreObjectProperty("grid", other, "Name");
            Assert.Equal("wide", loaded.GetValue("Layout", "none"));
            Assert.Equal("none", loaded.GetValue("Missing", "none"));
            Assert.Equal("kept", other.Name);
        }
    }
}
