/*
 * Runs Generator.Generate against databases reached through StandIn and checks what it writes
 * under a folder named after the database in the current directory. Which outputs appear depends
 * on the type argument: type 1 writes SQL only, type 2 writes classes and page code, and type 3
 * writes everything. Each test first moves into a fresh folder with Work.EnterNewFolder, because
 * Generate writes relative to the current directory, and then sets the static Utility fields the
 * run uses. The procedure calls parsed from the generated classes are matched against the
 * procedures parsed from the scripts. One test reaches the private QueryTable by reflection to
 * check schema reading on its own.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using GenBLLayer;
using Xunit;

namespace GenBLLayer.Tests
{
    /// <summary>
    /// Generator.Generate and DatabaseConfiguration against the SQL Server stand-in.
    /// </summary>
    public class GenerateTests
    {
        private static readonly string[] QuanLyTables = { "NhanVien", "PhongBan", "TinTuc" };

        /// <summary>
        /// Sets the static Utility fields before each run because they outlive a single test. It
        /// returns the database name under the current directory, for example ./QuanLy, which is
        /// where the asserts below find Business, SQL, ASPNET, HTML, JAVASCRIPT and SYSTEM.
        /// </summary>
        private static string Generate(string database, int type, bool multipleFiles)
        {
            Utility.MSsql = true;
            Utility.strNameDB = database;
            Generator.Generate(StandIn.ConnectionString(database), "webuser", "st_", multipleFiles, "Library.Business", 2, type);
            return Path.Combine(Directory.GetCurrentDirectory(), database);
        }

        /// <summary>
        /// Applies the parser to the text of every file in the folder and merges the results into
        /// one map keyed by name. A key found again in a later file replaces the earlier value, and
        /// an empty folder gives an empty map. This lets one combined script and one file per
        /// procedure be compared the same way.
        /// </summary>
        private static Dictionary<string, SortedSet<string>> ReadAll(string folder, System.Func<string, Dictionary<string, SortedSet<string>>> read)
        {
            Dictionary<string, SortedSet<string>> all = new Dictionary<string, SortedSet<string>>();
            foreach (string file in Directory.GetFiles(folder))
                foreach (KeyValuePair<string, SortedSet<string>> entry in read(File.ReadAllText(file)))
                    all[entry.Key] = entry.Value;
            return all;
        }

        [Fact]
        public void TestConnectionOpensOnlyAServedDatabaseWithASqlServerLogin()
        {
            Assert.True(new DatabaseConfiguration(StandIn.Server, "QuanLy", "sa", "secret").TestConnection());
            // This value contains ';' and '=', the characters that separate connection-string
            // entries, and it must still connect.
            Assert.True(new DatabaseConfiguration(StandIn.Server, "QuanLy", "sa", "pa;ss=1").TestConnection());
            // A database the server does not serve gives false rather than an exception.
            Assert.False(new DatabaseConfiguration(StandIn.Server, "KhongCo", "sa", "secret").TestConnection());
        }

        [Fact]
        public void Type1WritesTheProceduresTheClassesCallInOneFileOrOneFilePerProcedure()
        {
            foreach (bool multipleFiles in new[] { false, true })
            {
                // A fresh folder on each pass keeps the single-file output from being counted in
                // the multi-file pass.
                Work.EnterNewFolder();
                string output = Generate("QuanLy", 1, multipleFiles);
                // Type 1 writes no classes into Business.
                Assert.Empty(Directory.GetFiles(Path.Combine(output, "Business")));
                string sql = Path.Combine(output, "SQL");
                Dictionary<string, SortedSet<string>> procedures = ReadAll(sql, Work.ScriptProcedures);
                string[] files = Directory.GetFiles(sql).Select(Path.GetFileName).OrderBy(f => f).ToArray();
                // With one file per procedure, each procedure gets its own file named after it,
                // for example st_NhanVien_SelectByPhongBan.sql, plus the user-queries file.
                // Otherwise only the single combined file is written.
                if (multipleFiles)
                    Assert.Equal(procedures.Keys.Select(p => p + ".sql").Concat(new[] { SqlGenerator.UserQueriesFileName }).OrderBy(f => f), files);
                else
                    Assert.Equal(new[] { SqlGenerator.SingleFileName }, files);
                Assert.Contains("st_NhanVien_SelectByPhongBan", procedures.Keys);

                // Type 1 leaves out the _Update_List and _SelectAll_Hidden procedures that type 3 adds.
                Generate("QuanLy", 2, multipleFiles);
                // A type 2 run returns the same folder and fills Business with the classes, whose
                // calls the type 1 procedures must cover.
                Dictionary<string, SortedSet<string>> calls = ReadAll(Path.Combine(output, "Business"), Work.ClassCalls);
                // ToList copies the keys first, because removing entries while enumerating the
                // dictionary's own key collection would throw.
                foreach (string name in calls.Keys.Where(n => n.EndsWith("_Update_List") || n.EndsWith("_SelectAll_Hidden")).ToList())
                    calls.Remove(name);
                Work.AssertProceduresMatch(calls, procedures);
            }
        }

        [Fact]
        public void Type2WritesClassesAndPageCodeFromTheReadSchema()
        {
            Work.EnterNewFolder();
            string output = Generate("QuanLy", 2, false);
            // Files take the table alias, so the table TinTuc yields Cls_BanTin.cs and BanTin.cs.
            Assert.Equal(new[] { "Cls_BanTin.cs", "Cls_NhanVien.cs", "Cls_PhongBan.cs" },
                Directory.GetFiles(Path.Combine(output, "Business")).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(new[] { "BanTin.cs", "NhanVien.cs", "PhongBan.cs" },
                Directory.GetFiles(Path.Combine(output, "ASPNET")).Select(Path.GetFileName).OrderBy(f => f));
            // Type 2 writes no procedures and no HTML.
            Assert.Empty(ReadAll(Path.Combine(output, "SQL"), Work.ScriptProcedures));
            Assert.Empty(Directory.GetFiles(Path.Combine(output, "HTML")));

            string nhanVien = File.ReadAllText(Path.Combine(output, "Business", "Cls_NhanVien.cs"));
            Assert.Contains("public DataTable getDataTable_With_PhongBan(string PhongBan)", nhanVien);
            Assert.Contains("Parameters.Add(\"@MaNhanVien_find\", SqlDbType.NVarChar)", nhanVien);
            // An ntext column is bound as SqlDbType.NText.
            Assert.Contains("Parameters.Add(\"@NoiDung\", SqlDbType.NText)", nhanVien);
            string page = File.ReadAllText(Path.Combine(output, "ASPNET", "NhanVien.cs"));
            Assert.Contains("setListPhongBan();", page);
            // Without STT the selected row's key is in cell 2, and the not-found message names it.
            Assert.Contains("string Key_MaNhanVien = grdMain.Rows[grdMain.SelectedIndex].Cells[2].Text;", page);
            Assert.Contains("str_Find_NotFoundKey + \": \" + Key_MaNhanVien;", page);
            // An insert keeps the inserted key for the next save, which then updates; a failed one
            // stays in the add state.
            Assert.Contains("lbThongBao.Text = Library.AccessDB.DesErr;\n\t\t\t\t\treturn;\n", page);
            Assert.Contains("str_DB_AddSuccess;\n\t\t\t\t\tsetOldKey(txtMaNhanVien.Text);\n", page);
            // The identity key is bound to find the row but, unlike the others, is no constructor
            // argument; the class named after the table's alias compiles like the others.
            string tinTuc = File.ReadAllText(Path.Combine(output, "Business", "Cls_BanTin.cs"));
            Assert.Contains("Parameters.Add(\"@IdTin\", SqlDbType.Int)", tinTuc);
            Assert.Contains("string p_TieuDe", tinTuc);
            Assert.DoesNotContain("p_IdTin", tinTuc);
            // The classes are compiled together with SYSTEM/AccessDB.cs, which they need. An empty
            // result from Work.Compile means no errors.
            Assert.Empty(Work.Compile(Directory.GetFiles(Path.Combine(output, "Business")).Concat(new[] { Path.Combine(output, "SYSTEM", "AccessDB.cs") }).ToArray()));
        }

        [Fact]
        public void Type3WritesEveryOutputWithOrWithoutAtlas()
        {
            foreach (bool atlas in new[] { false, true })
            {
                Work.EnterNewFolder();
                // ajaxAtlas is static, so it is reset right after Generate to leave later tests
                // with false.
                Utility.ajaxAtlas = atlas;
                string output = Generate("QuanLy", 3, false);
                Utility.ajaxAtlas = false;
                string script = File.ReadAllText(Path.Combine(output, "SQL", SqlGenerator.SingleFileName));
                // Type 3 must match exactly, including the _Update_List and _SelectAll_Hidden
                // procedures that type 1 does not write.
                Work.AssertProceduresMatch(ReadAll(Path.Combine(output, "Business"), Work.ClassCalls), Work.ScriptProcedures(script));
                Assert.Contains("CREATE PROCEDURE [dbo].[st_PhongBan_Update_List]", script);
                Assert.Contains("CREATE PROCEDURE [dbo].[st_TinTuc_SelectAll_Hidden]", script);
                Assert.Contains("CREATE USER [webuser] FOR LOGIN [webuser]", script);
                foreach (string table in new[] { "BanTin", "NhanVien", "PhongBan" })
                {
                    Assert.True(File.Exists(Path.Combine(output, "Business", "Cls_" + table + ".cs")), table);
                    Assert.True(File.Exists(Path.Combine(output, "JAVASCRIPT", table + ".js")), table);
                    // Only the atlas run puts an update panel into every page.
                    Assert.Equal(atlas, File.ReadAllText(Path.Combine(output, "HTML", table + ".html")).Contains("<cc1:updatepanel"));
                }
                string html = File.ReadAllText(Path.Combine(output, "HTML", "NhanVien.html"));
                Assert.Contains("<asp:DropDownList ID=\"txtPhongBan\"", html);
                Assert.Contains("<asp:ImageButton ID=\"cmdCalendarNgaySinh\"", html);
                Assert.Contains("<asp:ImageButton ID=\"cmdCalendarNgayVaoLam\"", html);
                // The script must end with exactly this text, using '\n' line endings.
                Assert.EndsWith("    return true;\n}\n", File.ReadAllText(Path.Combine(output, "JAVASCRIPT", "NhanVien.js")));
                Assert.Equal(new[] { "AccessDB.cs", "FormatDate.cs", "ParaConnect.xml", "common.cs" },
                    Directory.GetFiles(Path.Combine(output, "SYSTEM")).Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal));
                string settings = File.ReadAllText(Path.Combine(output, "SYSTEM", "ParaConnect.xml"));
                Assert.Contains("Initial Catalog=QuanLy", settings);
                // Application_Start takes the connection string from that Web.config entry.
                Assert.Contains("new Library.AccessDB(System.Configuration.ConfigurationManager.ConnectionStrings[\"QuanLyConnectionString\"].ConnectionString);", settings);
            }
        }

        [Fact]
        public void ReadingKeepsKeyOrderGroupsForeignKeysAndAppliesAliases()
        {
            Dictionary<string, Table> tables = new Dictionary<string, Table>();
            using (SqlConnection connection = new SqlConnection(StandIn.ConnectionString("Truong")))
            {
                connection.Open();
                // QueryTable is private and static, so it is found by reflection. Invoke fills the
                // passed Table in place.
                MethodInfo queryTable = typeof(Generator).GetMethod("QueryTable", BindingFlags.NonPublic | BindingFlags.Static);
                foreach (string name in new[] { "tbLop", "tbHocVien" })
                {
                    tables[name] = new Table { Name = name };
                    queryTable.Invoke(null, new object[] { connection, tables[name] });
                }
            }
            // Primary-key columns keep the key's own order, MaLop then MaKhoa, which is not
            // alphabetical.
            Assert.Equal(new[] { "MaLop", "MaKhoa" }, tables["tbLop"].PrimaryKeys.Cast<Column>().Select(c => c.Name));
            Table hocVien = tables["tbHocVien"];
            // Both columns of the composite foreign key are grouped under one constraint name, in
            // key order.
            Assert.Equal(new[] { "FK_HocVien_Lop" }, hocVien.ForeignKeys.Keys.Cast<string>());
            Assert.Equal(new[] { "MaLop", "MaKhoa" }, ((ArrayList)hocVien.ForeignKeys["FK_HocVien_Lop"]).Cast<Column>().Select(c => c.Name));
            Assert.Equal(new[] { "MaHocVien", "Ten", "MaLop", "MaKhoa", "Diem" }, hocVien.Columns.Cast<Column>().Select(c => c.ProgrammaticAlias));
            Column diem = (Column)hocVien.Columns[4];
            // Size values are read as strings. decimal(5,2) gives precision 5, scale 2 and length
            // 5.
            Assert.Equal(new[] { "decimal", "5", "2", "5" }, new[] { diem.Type, diem.Precision, diem.Scale, diem.Length });
            Assert.Equal("100", ((Column)hocVien.Columns[1]).Length);

            Work.EnterNewFolder();
            string output = Generate("Truong", 2, false);
            // Class names come from table aliases, so tbHocVien yields Cls_SinhVien.cs.
            Assert.True(File.Exists(Path.Combine(output, "Business", "Cls_SinhVien.cs")));
            Assert.True(File.Exists(Path.Combine(output, "Business", "Cls_Lop.cs")));
        }
    }
}
