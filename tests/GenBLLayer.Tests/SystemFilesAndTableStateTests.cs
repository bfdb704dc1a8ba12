using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using GenBLLayer;
using Xunit;

namespace GenBLLayer.Tests
{
    /// <summary>
    /// The SYSTEM files and calendar page that every run writes, and the state that must not carry
    /// from one table to the next, seen through Generator.Generate.
    /// </summary>
    public class SystemFilesAndTableStateTests
    {
        [Fact]
        public void EveryRunWritesSystemFilesThatCompileAndTheCalendarPage()
        {
            Work.EnterNewFolder();
            Utility.strNameDB = "QuanLy";
            Generator.Generate(StandIn.ConnectionString("QuanLy"), "", "st_", false, "Library.Business", 2, 1);
            string system = Path.Combine("QuanLy", "SYSTEM");
            Assembly library;
            Assert.Empty(Work.Compile(out library, Path.Combine(system, "AccessDB.cs"), Path.Combine(system, "common.cs"), Path.Combine(system, "FormatDate.cs")));

            // 12 PM stays 12 and 12 AM becomes 0 on the 24-hour clock.
            MethodInfo toDayMonth = library.GetType("Library.Common").GetMethod("getDateTime_SYS_H");
            Assert.Equal("15/3/2024 12:30:05", toDayMonth.Invoke(null, new object[] { "3/15/2024 12:30:05 PM" }));
            Assert.Equal("15/3/2024 0:30:05", toDayMonth.Invoke(null, new object[] { "3/15/2024 12:30:05 AM" }));

            // Just after midnight the current time reads 00, not 12: a zone where it is now 0 o'clock.
            int hour = DateTime.UtcNow.Hour, offset = hour <= 12 ? -hour : 24 - hour;
            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset > 0 ? "-" + offset : "+" + -offset));
            TimeZoneInfo.ClearCachedData();
            try
            {
                Assert.Equal(0, DateTime.Now.Hour);
                object common = Activator.CreateInstance(library.GetType("Library.Common"));
                Assert.StartsWith("00:", ((string)common.GetType().GetMethod("getDateTime_Curren").Invoke(common, null)).Split(' ')[1]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }

            // A missing procedure is no duplicate key.
            Type accessDB = library.GetType("Library.AccessDB");
            using (SqlConnection connection = new SqlConnection(StandIn.ConnectionString("QuanLy")))
            {
                connection.Open();
                SqlException missing = Assert.Throws<SqlException>(() => new SqlCommand("st_KhongCo", connection) { CommandType = CommandType.StoredProcedure }.ExecuteNonQuery());
                accessDB.GetMethod("setError").Invoke(null, new object[] { missing });
            }
            Assert.Equal("Chưa tìm ra nguyên nhân", accessDB.GetField("DesErr").GetValue(null));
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
