using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GenBLLayer;
using Microsoft.CSharp;
using SqlServerStandIn;
using Xunit;

// The generators keep their settings in static fields and write relative to the working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GenBLLayer.Tests
{
    /// <summary>
    /// The SQL Server stand-in, started once in this process on a free port, serving the sample
    /// QuanLy and the Truong schema below.
    /// </summary>
    internal static class StandIn
    {
        // Composite key declared in another order than its columns, a two-column foreign key, a
        // table and a column alias, and a later table with an ordinary column named like an
        // earlier table's foreign-key column.
        private const string Truong = @"
CREATE TABLE tbLop (MaKhoa nvarchar(10) NOT NULL, MaLop nvarchar(10) NOT NULL, TenLop nvarchar(50), CONSTRAINT PK_tbLop PRIMARY KEY (MaLop, MaKhoa))
GO
CREATE TABLE tbHocVien (MaHocVien int NOT NULL PRIMARY KEY, HoTen nvarchar(100), MaLop nvarchar(10), MaKhoa nvarchar(10),
    Diem decimal(5,2), CONSTRAINT FK_HocVien_Lop FOREIGN KEY (MaLop, MaKhoa) REFERENCES tbLop (MaLop, MaKhoa))
GO
CREATE TABLE tbMonHoc (MaMon nvarchar(10) NOT NULL PRIMARY KEY, TenMon nvarchar(50), MaLop nvarchar(10))
GO
EXEC sp_addextendedproperty N'ProgrammaticAlias', N'tbSinhVien', N'SCHEMA', N'dbo', N'TABLE', N'tbHocVien'
EXEC sp_addextendedproperty N'ProgrammaticAlias', N'Ten', N'SCHEMA', N'dbo', N'TABLE', N'tbHocVien', N'COLUMN', N'HoTen'
";
        private static readonly Lazy<TdsServer> server = new Lazy<TdsServer>(() =>
        {
            string truong = Path.Combine(Path.GetTempPath(), "genbl-" + Guid.NewGuid().ToString("N"), "Truong.sql");
            Directory.CreateDirectory(Path.GetDirectoryName(truong));
            File.WriteAllText(truong, Truong);
            TdsServer started = new TdsServer(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuanLy.sql"), truong });
            started.Start(0);
            return started;
        });

        public static string Server { get { return "127.0.0.1," + server.Value.Port; } }

        public static string ConnectionString(string database)
        {
            return new DatabaseConfiguration(Server, database, "sa", "secret").GetConnectionString();
        }
    }

    internal static class Work
    {
        /// <summary>
        /// A new empty folder, made the working folder, where Generate writes.
        /// </summary>
        public static string EnterNewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "genbl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Compiles C# files with the framework's compiler; returns its errors.
        /// </summary>
        public static string[] Compile(params string[] files)
        {
            Assembly assembly;
            return Compile(out assembly, files);
        }

        /// <summary>
        /// Compiles C# files and, when that succeeds, loads the assembly; returns the errors.
        /// </summary>
        public static string[] Compile(out Assembly assembly, params string[] files)
        {
            CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", "System.Data.dll", "System.Xml.dll" });
            parameters.OutputAssembly = Path.Combine(Path.GetTempPath(), "genbl-" + Guid.NewGuid().ToString("N") + ".dll");
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromFile(parameters, files);
            string[] errors = results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()).ToArray();
            assembly = errors.Length == 0 ? Assembly.LoadFrom(parameters.OutputAssembly) : null;
            return errors;
        }

        /// <summary>
        /// Procedure name to "@parameter:sqltype" for each SqlCommand of a generated class.
        /// </summary>
        public static Dictionary<string, SortedSet<string>> ClassCalls(string code)
        {
            Dictionary<string, SortedSet<string>> calls = new Dictionary<string, SortedSet<string>>();
            SortedSet<string> current = null;
            foreach (Match m in Regex.Matches(code, @"new SqlCommand\(""?(st_\w+)""?,|Parameters\.Add\(""(@\w+)"", SqlDbType\.(\w+)\)"))
            {
                if (m.Groups[1].Success)
                {
                    if (!calls.TryGetValue(m.Groups[1].Value, out current))
                        calls[m.Groups[1].Value] = current = new SortedSet<string>();
                }
                else
                    current.Add(m.Groups[2].Value + ":" + m.Groups[3].Value.ToLowerInvariant());
            }
            return calls;
        }

        /// <summary>
        /// Procedure name to "@parameter:sqltype" for each CREATE PROCEDURE of a script.
        /// </summary>
        public static Dictionary<string, SortedSet<string>> ScriptProcedures(string script)
        {
            Dictionary<string, SortedSet<string>> procedures = new Dictionary<string, SortedSet<string>>();
            foreach (Match m in Regex.Matches(script, @"CREATE PROCEDURE \[dbo\]\.\[(\w+)\]\n((?:\t@\w+ [^\n]+\n)*)AS\n"))
                procedures.Add(m.Groups[1].Value, new SortedSet<string>(Regex.Matches(m.Groups[2].Value, @"(@\w+) (\w+)")
                    .Cast<Match>().Select(p => p.Groups[1].Value + ":" + p.Groups[2].Value)));
            return procedures;
        }

        /// <summary>
        /// Every procedure a class calls exists with exactly the parameters the class binds.
        /// </summary>
        public static void AssertProceduresMatch(Dictionary<string, SortedSet<string>> calls, Dictionary<string, SortedSet<string>> procedures)
        {
            Assert.NotEmpty(calls);
            foreach (KeyValuePair<string, SortedSet<string>> call in calls)
            {
                Assert.True(procedures.ContainsKey(call.Key), call.Key + " is called but not written");
                Assert.Equal(string.Join(", ", call.Value), string.Join(", ", procedures[call.Key]));
            }
        }
    }
}
