/*
 * Builds Table and Column objects by hand and drives the individual generators on them without a
 * database. Each generation is bracketed by PrVar.runProcess before it and PrVar.deleteStore after
 * it, writing into a fresh folder. The tests check that the generated data class compiles with
 * AccessDB.cs, that its procedure calls match the script, the statements written when
 * Utility.MSsql is false, and the Utility type mappings.
 */
using System.Collections;
using System.IO;
using GenBLLayer;
using Xunit;

namespace GenBLLayer.Tests
{
    public class GeneratedCodeTests
    {
        /// <summary>
        /// Sizes are strings, as the schema reader stores them, and the alias is set equal to the
        /// name.
        /// </summary>
        private static Column NewColumn(string name, string type, string length, string precision, string scale)
        {
            return new Column { Name = name, Type = type, Length = length, Precision = precision, Scale = scale, ProgrammaticAlias = name };
        }

        /// <summary>
        /// A list table as Generator would read it: text key, foreign key, datetime, int, decimal,
        /// STT, Hidden and a trailing identity column.
        /// </summary>
        private static Table HocVien()
        {
            Table table = new Table { Name = "tbHocVien", ProgrammaticAlias = "tbHocVien" };
            table.Columns.Add(NewColumn("HocVien", "nvarchar", "20", "", ""));
            table.Columns.Add(NewColumn("NgaySinh", "datetime", "8", "", ""));
            table.Columns.Add(NewColumn("Diem", "decimal", "5", "5", "2"));
            table.Columns.Add(NewColumn("PhongBan", "nvarchar", "50", "", ""));
            table.Columns.Add(NewColumn("STT", "int", "4", "10", "0"));
            table.Columns.Add(NewColumn("Hidden", "bit", "1", "", ""));
            Column identity = NewColumn("So", "int", "4", "10", "0");
            identity.IsIdentity = true;
            // The identity column comes last, so the asserts can show it is left out of
            // constructor arguments.
            table.Columns.Add(identity);
            // HocVien is the single primary key, and PhongBan is the one foreign-key column,
            // listed in an ArrayList as the reader stores them.
            table.PrimaryKeys.Add(table.Columns[0]);
            table.ForeignKeys.Add("FK_HocVien_PhongBan", new ArrayList { table.Columns[3] });
            return table;
        }

        [Fact]
        public void DataClassCompilesAndItsProceduresTakeTheParametersItBinds()
        {
            string folder = Work.EnterNewFolder() + Path.DirectorySeparatorChar;
            Table table = HocVien();
            Utility.MSsql = true;
            PrVar.runProcess(table, 2);
            CsGenerator.CreatBLCalssMy(table, "Library.Business", folder, 2);
            // Writes AccessDB.cs into the folder, which the compile step below needs next to the
            // class.
            CsGenTreeSYS.CreatPathSYS("Library.Business", folder);
            // Every writer is called with false, so all procedures are appended to the single
            // combined file that is read below.
            foreach (var write in new System.Action<Table, string, string, string, bool, int>[] {
                SqlGenerator.CreateInsertStoredProcedure, SqlGenerator.CreateUpdateStoredProcedure, SqlGenerator.CreateUpdateHiddenStoredProcedure,
                SqlGenerator.CreateUpdateListStoredProcedure, SqlGenerator.CreateDeleteStoredProcedure, SqlGenerator.CreateDeleteByStoredProcedures,
                SqlGenerator.CreateSelectStoredProcedure, SqlGenerator.CreateSelectAllStoredProcedure, SqlGenerator.CreateSelectAllHiddenStoredProcedure,
                SqlGenerator.CreateSelectAll_ID_StoredProcedure, SqlGenerator.CreateSelectByStoredProcedures })
                write(table, "webuser", "st_", folder, false, 2);
            PrVar.deleteStore();

            Assert.Empty(Work.Compile(folder + "Cls_HocVien.cs", folder + "AccessDB.cs"));
            string code = File.ReadAllText(folder + "Cls_HocVien.cs");
            string script = File.ReadAllText(folder + SqlGenerator.SingleFileName);
            Work.AssertProceduresMatch(Work.ClassCalls(code), Work.ScriptProcedures(script));
            Assert.Contains("st_HocVien_Update_List", code);
            // The decimal parameter takes its precision and scale from the column: Precision "5"
            // and Scale "2" give decimal(5,2).
            Assert.Contains("\t@Diem decimal(5,2),\n", script);
            // The _find parameter takes the key column's nvarchar length of 20.
            Assert.Contains("\t@HocVien_find nvarchar(20),\n", script);
            Assert.Contains("GRANT EXECUTE ON [dbo].[st_HocVien_Insert] TO [webuser]", script);
            // The constructor leaves out the identity column So but keeps STT and Hidden. The
            // types map as datetime to DateTime, decimal to decimal and bit to bool.
            Assert.Contains("public Cls_HocVien(string p_HocVien, DateTime p_NgaySinh, decimal p_Diem, string p_PhongBan, int p_STT, bool p_Hidden)", code);
        }

        [Fact]
        public void QueryModeClassWritesStatementsOnTheTableAndOneMethodPerSignature()
        {
            string folder = Work.EnterNewFolder() + Path.DirectorySeparatorChar;
            Table table = new Table { Name = "tbLop", ProgrammaticAlias = "tbLop" };
            table.Columns.Add(NewColumn("MaKhoa", "nvarchar", "10", "", ""));
            table.Columns.Add(NewColumn("MaLop", "nvarchar", "10", "", ""));
            table.Columns.Add(NewColumn("TenLop", "nvarchar", "50", "", ""));
            Column identity = NewColumn("So", "int", "4", "10", "0");
            identity.IsIdentity = true;
            table.Columns.Add(identity);
            table.PrimaryKeys.Add(table.Columns[0]);
            table.PrimaryKeys.Add(table.Columns[1]);
            // MSsql false selects plain statements on the table instead of procedures. The finally
            // block restores true even if generation throws, so later tests are unaffected.
            Utility.MSsql = false;
            try
            {
                PrVar.runProcess(table, 2);
                CsGenerator.CreatBLCalssMy(table, "Library.Business", folder, 2);
                PrVar.deleteStore();
            }
            finally
            {
                Utility.MSsql = true;
            }

            string code = File.ReadAllText(folder + "Cls_Lop.cs");
            // The INSERT leaves out the identity column, so it has three values for the three
            // remaining columns.
            Assert.Contains("st_Lop_Insert =\"INSERT INTO tbLop VALUES(@MaKhoa,@MaLop,@TenLop)\";", code);
            // The WHERE clause joins both key columns with AND, in key order.
            Assert.Contains("st_Lop_Update =\"UPDATE tbLop SET MaKhoa=@MaKhoa,MaLop=@MaLop,TenLop=@TenLop WHERE MaKhoa=@MaKhoa AND MaLop=@MaLop\";", code);
            Assert.Contains("st_Lop_Delete =\"DELETE * FROM tbLop WHERE MaKhoa=@MaKhoa AND MaLop=@MaLop\";", code);
            Assert.Contains("st_Lop_SelectAll = \"SELECT * FROM tbLop\";", code);
            // The keyed overload takes one string per key column.
            Assert.Contains("public DataTable getDataTable_My(string key_MaKhoa,string key_MaLop)", code);
            // Exactly one parameterless overload exists, even though several paths could write
            // one.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(code, @"public DataTable getDataTable_My\(\)"));
            // SqlCommand, still used by the Hidden method, needs its namespace.
            Assert.Contains("using System.Data.SqlClient;", code);
            // The INSERT takes three values, so doInsert binds three parameters.
            string insert = code.Substring(code.IndexOf("public int doInsert()"));
            // Counts the Parameters.Add calls between the start of doInsert and its first
            // ExecuteNonQuery. There are three, for MaKhoa, MaLop and TenLop.
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(insert.Substring(0, insert.IndexOf("ExecuteNonQuery")), "Parameters.Add").Count);
        }

        [Fact]
        public void TypeMappingsGiveNamesTheirTargetsDefine()
        {
            foreach (string type in new[] { "bigint", "int", "smallint", "tinyint", "bit", "decimal", "numeric", "money", "smallmoney", "float", "real",
                "date", "datetime", "datetime2", "smalldatetime", "char", "varchar", "text", "nchar", "nvarchar", "ntext", "uniqueidentifier",
                "binary", "varbinary", "image", "timestamp", "xml" })
            {
                Column column = NewColumn("C", type, "10", "10", "0");
                // Each SQL type name must map to a value actually defined in SqlDbType and in
                // OleDbType.
                Assert.True(System.Enum.IsDefined(typeof(System.Data.SqlDbType), Utility.GetDBTypeCol(column)), type);
                Assert.True(System.Enum.IsDefined(typeof(System.Data.OleDb.OleDbType), Utility.GetDBTypeCol_Ole(column)), type);
                string csharp = Utility.GetDataTypeCol(column);
                // The C# type must be DateTime or all lowercase, for example int or decimal. A
                // name such as Int32 would fail.
                Assert.True(csharp == "DateTime" || csharp == csharp.ToLowerInvariant(), type + " gives " + csharp);
            }
            Assert.Equal("OrderItem", Utility.FormatPascal("order_item"));
            // Spaces and underscores split words and each word is capitalized, so "nhan Vien_moi"
            // becomes NhanVienMoi.
            Assert.Equal("NhanVienMoi", Utility.FormatPascal("nhan Vien_moi"));
        }
    }
}
