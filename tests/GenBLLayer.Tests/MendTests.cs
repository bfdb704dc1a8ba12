using System.IO;
using GenBLLayer;
using Xunit;

namespace GenBLLayer.Tests
{
    /// <summary>
    /// The mends in the first commit's generators, seen through Generator.Generate.
    /// </summary>
    public class MendTests
    {
        [Fact]
        public void EveryRunWritesSystemFilesThatCompileAndTheCalendarPage()
        {
            Work.EnterNewFolder();
            Utility.strNameDB = "QuanLy";
            Generator.Generate(StandIn.ConnectionString("QuanLy"), "", "st_", false, "Library.Business", 2, 1);
            string system = Path.Combine("QuanLy", "SYSTEM");
            Assert.Empty(Work.Compile(Path.Combine(system, "AccessDB.cs"), Path.Combine(system, "common.cs"), Path.Combine(system, "FormatDate.cs")));
            string calendar = File.ReadAllText(Path.Combine("QuanLy", "CALENDER", "calendar.html"));
            Assert.Contains(@"new RegExp('c=(\\-?\\d+)')", calendar);
            Assert.Contains(@"new RegExp('id=(\\d+)')", calendar);
        }

        [Fact]
        public void ForeignKeyNamesOfOneTableDoNotTurnAnotherTablesColumnsIntoLists()
        {
            Work.EnterNewFolder();
            Utility.strNameDB = "Truong";
            Generator.Generate(StandIn.ConnectionString("Truong"), "", "st_", false, "Library.Business", 2, 3);
            // tbHocVien, read first, has the foreign-key column MaLop; in tbMonHoc it is an ordinary column.
            Assert.Contains("<asp:DropDownList ID=\"txtMaLop\"", File.ReadAllText(Path.Combine("Truong", "HTML", "SinhVien.html")));
            string monHoc = File.ReadAllText(Path.Combine("Truong", "HTML", "MonHoc.html"));
            Assert.Contains("<asp:TextBox ID=\"txtMaLop\"", monHoc);
            Assert.DoesNotContain("DropDownList", monHoc);
            Assert.DoesNotContain("setValueList", File.ReadAllText(Path.Combine("Truong", "ASPNET", "MonHoc.cs")));
        }
    }
}
