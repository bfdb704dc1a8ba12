/*
 * Writes a fixed set of support files for a generated data-access library into one output folder.
 * CreatPathSYS is the entry point. For each file it opens a StreamWriter, passes it to one private
 * writer method, then flushes and closes it before opening the next. The writer methods emit
 * literal C# text for SQL Server access, shared messages and converters, and a culture setter,
 * plus a text snippet for Global.asax and Web.config. The only varying input is Utility.strNameDB,
 * used in the config snippet. Every generated class is placed in namespace Library.
 */
using System;

namespace GenBLLayer
{
    /// <summary>
    /// Holds only static generator methods, so it is never instantiated.
    /// </summary>
    class CsGenTreeSYS
    {
        /// <summary>
        /// Private so no instance can be created; callers reach the generator through the static
        /// CreatPathSYS.
        /// </summary>
        private CsGenTreeSYS()
        {

        }

        /// <summary>
        /// The path is joined to each file name by plain concatenation, so it must end with a
        /// directory separator. For example, "C:\out\" gives "C:\out\AccessDB.cs", but "C:\out"
        /// gives "C:\outAccessDB.cs". The StreamWriter(string) constructor creates or overwrites
        /// each file, so running again replaces earlier output. The four files are written one
        /// after another and share the single writer variable.
        /// </summary>
        internal static void CreatPathSYS(string targetNamespace, string path)
        {
            //   //Bat dau tao file
            System.IO.StreamWriter streamWriter;
            //Connect

            streamWriter = new System.IO.StreamWriter(path + "AccessDB.cs");
            // Each writer method only writes text. Opening and closing the file stays here, so the
            // methods never hold a file handle themselves.
            CreatCl_Connect(streamWriter);
            // The writer is closed before the variable is reassigned, so the file handle is
            // released and all buffered text is on disk before the next file opens.
            streamWriter.Flush();
            streamWriter.Close();

            //Common

            streamWriter = new System.IO.StreamWriter(path + "common.cs");
            CreatCl_Common(streamWriter);
            streamWriter.Flush();
            streamWriter.Close();

            //ProcessDate
            streamWriter = new System.IO.StreamWriter(path + "FormatDate.cs");
            CreatCl_ProcessDate(streamWriter);
            streamWriter.Flush();
            streamWriter.Close();

            //ParaConnect
            streamWriter = new System.IO.StreamWriter(path + "ParaConnect.xml");
            // The file has an .xml extension but holds plain paste-in instructions with embedded
            // code and config snippets.
            CreatCl_ParaConnect(streamWriter);
            streamWriter.Flush();
            streamWriter.Close();

        }
        /// <summary>
        /// Emits class Library.AccessDB. Its generated control flow runs from the constructor,
        /// which stores the string and creates the SqlConnection, to Refresh, which closes an open
        /// connection, and then to openConnection, which opens it. doSQL and GetDataTable_SQL then
        /// run commands over that one shared connection. Every line is written with an explicit
        /// "\n", so the generated file has LF line endings on any platform.
        /// </summary>
        private static void CreatCl_Connect(System.IO.StreamWriter streamWriter)
        {

            streamWriter.Write("using System;\n");
            streamWriter.Write("using System.Collections.Generic;\n");
            streamWriter.Write("using System.Text;\n");
            streamWriter.Write("using System.Data.SqlClient;\n");
            streamWriter.Write("using System.Data;\n");
            // The namespace is fixed, which is why the snippets written by CreatCl_ParaConnect can
            // refer to Library.AccessDB directly.
            streamWriter.Write("namespace Library\n");                    
            streamWriter.Write("{\n"); 
            #region class AccessDB
            streamWriter.Write("    public class AccessDB\n");            
            streamWriter.Write("    {\n");
            streamWriter.Write("        //Biến xữ lý dữ liệu\n");
            // Static field assigned by the Application_Start snippet from CreatCl_ParaConnect, so
            // one instance and its connection are shared across the application.
            streamWriter.Write("        public static Library.AccessDB kn;\n");
            // Static message slot that setError fills with a description chosen from the
            // SqlException number.
            streamWriter.Write("        public static string DesErr;\n");
            streamWriter.Write("        public SqlConnection conn;\n");
            streamWriter.Write("        public SqlCommand oleCommand;\n");
            streamWriter.Write("        public SqlCommandBuilder oleCommandBd;\n");
            streamWriter.Write("        public DataSet dataSet;\n");
            streamWriter.Write("        public DataTable dataTable;\n");
            streamWriter.Write("        public SqlDataAdapter dataAdapter;\n");
            // Kept so Refresh can reopen the connection later with the same string the constructor
            // received.
            streamWriter.Write("        public string sConn = \"\";\n");

            streamWriter.Write("        /// <summary>\n");
            streamWriter.Write("        /// Thực thi connect.\n");
            streamWriter.Write("        /// </summary>\n");
            streamWriter.Write("        /// <param name=\"strConn\">Chuổi connect string.</param>\n");
            // The order matters here: conn must exist before Refresh runs, because Refresh reads
            // conn.State first and a null connection would throw.
            streamWriter.Write("        public AccessDB(string strConn)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            try\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                sConn = strConn;\n");
            streamWriter.Write("                conn = new SqlConnection();\n");
            streamWriter.Write("                Refresh();\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            catch (Exception er)\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                throw er;\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("        }\n");

            streamWriter.Write("        /// <summary>\n");
            streamWriter.Write("        /// Refesh data.\n");
            streamWriter.Write("        /// </summary>\n");
            streamWriter.Write("        public void Refresh()\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            try\n");
            streamWriter.Write("            {\n");
            // Refresh closes an open connection first because openConnection only opens when the
            // state is Closed. Without this close, a refresh on an open connection would skip
            // reopening and return 0.
            streamWriter.Write("                if (conn.State == ConnectionState.Open)\n");
            streamWriter.Write("                    conn.Close();\n");
            // An error while opening is rethrown from openConnection, so a result other than 1
            // here only means the connection was not in the Closed state.
            streamWriter.Write("                if (openConnection(sConn) != 1)\n");
            streamWriter.Write("                {\n");

            streamWriter.Write("                    return;\n");
            streamWriter.Write("                }\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            catch (Exception er)\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                throw er;\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("        }\n");
            streamWriter.Write("        /// <summary>\n");
            streamWriter.Write("        /// connect to Access database\n");
            streamWriter.Write("        /// </summary>\n");
            streamWriter.Write("        /// <param name=\"sConn\"></param>\n");
            streamWriter.Write("        /// <returns>\n");
            streamWriter.Write("        ///         1 - Thành công.\n");
            streamWriter.Write("        ///         0 - Không thành công\n");
            streamWriter.Write("        /// </returns>\n");
            streamWriter.Write("        public int openConnection(string sConn)\n");
            streamWriter.Write("        {\n");
            // result_con stays 0 whenever the state on entry is anything other than Closed, for
            // example Open. It becomes 1 only after Open succeeds.
            streamWriter.Write("            int result_con = 0;\n");
            streamWriter.Write("            try\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                if (conn.State == ConnectionState.Closed)\n");
            streamWriter.Write("                {\n");
            streamWriter.Write("                    conn.ConnectionString = sConn;\n");
            streamWriter.Write("                    conn.Open();\n");
            streamWriter.Write("                    result_con = 1;\n");
            streamWriter.Write("                }\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            catch (Exception ex)\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                throw ex;\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            return result_con;\n");
            streamWriter.Write("        }\n");
            streamWriter.Write("        /// <summary>\n");
            streamWriter.Write("        /// Thực thi câu SQL.\n");
            streamWriter.Write("        /// </summary>\n");
            streamWriter.Write("        /// <param name=\"SQL\"></param>\n");
            streamWriter.Write("        /// <returns></returns>\n");
            // Runs a non-query statement on the shared connection and returns the ExecuteNonQuery
            // count: the number of rows affected, or -1 for statements that report none. conn must
            // already be open. A new command is created on each call and stored in the oleCommand
            // field.
            streamWriter.Write("        public int doSQL(string SQL)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            int recE;\n");
            streamWriter.Write("            try\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                oleCommand = new SqlCommand(SQL, conn);\n");
            streamWriter.Write("                oleCommand.Prepare();\n");
            streamWriter.Write("                recE = oleCommand.ExecuteNonQuery();\n");
            streamWriter.Write("                oleCommand.Dispose();\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            catch (Exception ex)\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                throw ex;\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            return recE;\n");
            streamWriter.Write("        }\n");
            streamWriter.Write("        /// <summary>\n");
            streamWriter.Write("        /// Get DataTable.\n");
            streamWriter.Write("        /// </summary>\n");
            streamWriter.Write("        /// <param name=\"sSQL\"></param>\n");
            streamWriter.Write("        /// <returns></returns>\n");
            // Fills a fresh DataSet into a table named "TABLEVIEW" and returns Tables[0]. That is
            // always the table just filled, because the set starts empty. SqlDataAdapter.Fill
            // opens and closes the connection itself if it is closed, so this works even when
            // Refresh has not opened it.
            streamWriter.Write("        public DataTable GetDataTable_SQL(string sSQL)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            SqlCommand oleCmd = new SqlCommand(sSQL, conn);\n");
            streamWriter.Write("            SqlDataAdapter da = new SqlDataAdapter();\n");
            streamWriter.Write("            DataSet ds = new DataSet();\n");
            streamWriter.Write("            da.SelectCommand = oleCmd;\n");
            streamWriter.Write("            da.Fill(ds, \"TABLEVIEW\");\n");
            streamWriter.Write("            oleCmd.Dispose();\n");
            streamWriter.Write("            return ds.Tables[0];\n");
            streamWriter.Write("        }\n");

            #region Ham SetError

            // Sets the shared static DesErr from the exception's error Number (ErrorCode is the
            // same for every SqlException). Only the one listed number gets a specific message,
            // and every other number falls to the default text.
            streamWriter.Write("        public static void setError(SqlException ex)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            int macd = ex.ErrorCode;\n");
            streamWriter.Write("            //2627: Violation of PRIMARY KEY constraint\n");
            streamWriter.Write("            switch (ex.Number)\n");
            streamWriter.Write("            { \n");
            streamWriter.Write("                case 2627:\n");
            streamWriter.Write("                    Library.AccessDB.DesErr=\"Mã khoá chính bị trùng.\";\n");
            streamWriter.Write("                    break;\n");
            streamWriter.Write("                default :\n");
            streamWriter.Write("                    Library.AccessDB.DesErr = \"Chưa tìm ra nguyên nhân\";\n");
            streamWriter.Write("                    break;\n");
            streamWriter.Write("            \n");
            streamWriter.Write("            }\n");
            streamWriter.Write("        }\n");
            #endregion            

            // Closes the AccessDB class opened above. The braces are written as literal pairs, so
            // adding or removing a Write here must keep them matched with the opening lines.
            streamWriter.Write("    }\n");
            #endregion

            // Closes namespace Library. Nothing follows it in AccessDB.cs.
            streamWriter.Write("}\n");
        }
        /// <summary>
        /// Emits class Library.Common. It holds Vietnamese UI message constants, a tolerant
        /// string-to-int converter and string helpers that move dates between day/month/year and
        /// month/day/year forms. Most helpers return a default value such as 0, "" or
        /// DateTime(1,1,1) instead of throwing.
        /// </summary>
        private static void CreatCl_Common(System.IO.StreamWriter streamWriter)
        {

            streamWriter.Write("using System;\n");
            streamWriter.Write("using System.Collections.Generic;\n");
            streamWriter.Write("using System.Text;\n");

            streamWriter.Write("\n");
            streamWriter.Write("namespace Library\n");
            streamWriter.Write("{\n");

            streamWriter.Write("    public class Common\n");
            streamWriter.Write("    {        \n");

            #region Message
            // These are const, so a program using the generated library compiles the text into its
            // own code. Changing a message there requires recompiling the callers.
            streamWriter.Write("        public const string str_Err_KeyNotNull = \"Khoá chính không được rỗng.\";\n");
            streamWriter.Write("        public const string str_Find_NotFoundKey = \"Không tìm thấy dữ liệu có mã\";\n");
            streamWriter.Write("        public const string str_Find_FoundKey = \"Tìm thấy dữ liệu có mã\";\n");
            streamWriter.Write("        public const string str_Find_NotAccept = \"Chưa nhập dữ liệu cần tìm.\";\n");
            streamWriter.Write("        public const string str_DB_SaveSuccess = \"Cập nhật dữ liệu thành công.\";\n");
            streamWriter.Write("        public const string str_DB_AddSuccess = \"Thêm dữ liệu thành công.\";\n");
            streamWriter.Write("        public const string str_DB_StartAdd = \"Bắt đầu nhập dữ liệu, rồi sau đó lưu.\";\n");
            streamWriter.Write("        public const string str_DB_Show = \"Bạn có thể sửa bản ghi hiện tại hay thêm mới một bảng ghi.\";\n");
            streamWriter.Write("        public const string str_DB_DeleteSuucess = \"Dữ liệu xóa thành công.\";\n");
            streamWriter.Write("        public const string str_DB_RessDelete = \"Các bảng ghi đã xoá\";\n");
            streamWriter.Write("        public const string str_Rec_StatusDelete = \"Tình trạng xoá các bảng ghi: \";\n");
            streamWriter.Write("        public const string str_Rec_CheckHiddenSucess = \"Đánh dấu ẩn các bảng ghi thành công.\";\n");
            streamWriter.Write("        public const string str_Rec_ProcessDelete = \"Đã xoá\";\n");
            streamWriter.Write("        public const string str_Rec_NotSelectDelete = \"Bạn chưa chọn bảng ghi để xoá, hãy chọn rồi mới thực hiện xoá.\";\n");
            streamWriter.Write("        public const string str_Success = \"thành công\";\n");
            streamWriter.Write("        public const string str_SuccessNot = \"không thành công\";\n");
            streamWriter.Write("        public const string str_Rec_ProcessHidden = \"Đã xoá\";\n");
            streamWriter.Write("        public const string str_Rec_ProcessDeleteNot = \"Xoá không thành công\";\n");
            streamWriter.Write("        public const string str_ToolTip_cmdAdd = \"Thêm một bảng ghi mới.\";\n");
            streamWriter.Write("        public const string str_ToolTip_cmdSave = \"Lưu dữ liệu.\";\n");
            streamWriter.Write("        public const string str_ToolTip_cmdList = \"Hiển thị danh sách dữ liệu tổng thể.\";\n");
            streamWriter.Write("        public const string str_ToolTip_cmdDelete = \"Xoá các bảng ghi được đánh dấu trong bảng dữ liệu.\";\n");
            streamWriter.Write("        public const string str_ToolTip_cmdHidden = \"Đánh dấu ẩn các bảng ghi được đánh dấu trong bảng dữ liệu.\";\n");

            streamWriter.Write("\n");
            streamWriter.Write("        public const string str_and = \"và\";\n");
            streamWriter.Write("        public const string str_or = \"hoặc\";\n");

            streamWriter.Write("\n");
            // The "\\n" here is written into the generated source as \n, which the generated
            // program then reads as a newline inside its string. Splitting the string across +
            // lines only affects the layout of the generated source.
            streamWriter.Write("        public const string str_HuongDan = \"Cách sử dụng: \\n \" +\n");
            streamWriter.Write("                                                 \" 1. Để thêm mới dữ liệu thì ta click vào nút 'thêm mới', rồi sau đó thêm dữ liệu tại các vùng nhập liệu rồi click nút 'Lưu'. \\n\" +\n");
            streamWriter.Write("                                                 \" 2. Để sửa dữ liệu thì ta click chọn dữ liệu cần sửa rồi sau đó sửa lại dữ liệu tại các vùng nhập liệu rồi click nút 'Lưu'.\";\n");

            streamWriter.Write("        public const string str_ChinhSuaDuLieu = \"Bạn đang chọn xem dữ liệu \\n \" +\n");
            streamWriter.Write("                                                 \" 1. Bạn có thể sửa lại dữ liệu rồi click nút lưu để sửa dữ liệu.\" +\n");
            streamWriter.Write("                                                 \" 2. Bạn có thể xóa dữ liệu bằng cách click nút xóa.\";\n");

            streamWriter.Write("        public const string str_BoSungDuLieu = \"Bạn đang thêm dữ liệu \\n\" +\n");
            streamWriter.Write("                                               \" bạn nhập dữ liệu và click nút Lưu để thêm mới dữ liệu\";\n");
            streamWriter.Write("\n");
            #endregion

            // Whitespace-only input returns 0. Any parse failure also returns 0, for example "12a"
            // or an overflowing "99999999999". A null argument returns 0 too, because Trim throws
            // inside the try and the bare catch handles it. A returned 0 therefore cannot be told
            // apart from a real "0".
            streamWriter.Write("        public static int Convert_str_int(string value)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            try\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                if (value.Trim().Length == 0)\n");
            streamWriter.Write("                    return 0;\n");
            streamWriter.Write("                else\n");
            streamWriter.Write("                    return int.Parse(value);\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            catch {\n");
            streamWriter.Write("                return 0;\n");

            streamWriter.Write("            }\n");
            streamWriter.Write("        }\n");
            streamWriter.Write("     \n");

            #region getDateTime


            // Expects day/month/year, optionally followed by a time. "15/03/2024" becomes new
            // DateTime(2024, 3, 15). "15/03/2024 14:05:07" splits on '/', ' ' and ':' into [15,
            // 03, 2024, 14, 05, 07] and yields 14:05:07 on that day. Blank, null, invalid input or
            // an impossible date falls back to DateTime(1,1,1). A double space leaves an empty
            // part and also triggers that fallback.
            streamWriter.Write("        public static DateTime getDateTime_str(string date)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            DateTime dt;\n");
            streamWriter.Write("            try\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                if (date.Trim().Length == 0)\n");
            streamWriter.Write("                    dt = new DateTime(1, 1, 1);\n");
            streamWriter.Write("                else\n");
            streamWriter.Write("                {\n");
            streamWriter.Write("                    if (date.IndexOf(\":\") == -1)\n");
            streamWriter.Write("                    {\n");
            streamWriter.Write("                        string[] c = date.Split('/');\n");
            streamWriter.Write("                        dt = new DateTime(int.Parse(c[2].ToString()), int.Parse(c[1].ToString()), int.Parse(c[0].ToString()));\n");
            streamWriter.Write("                    }\n");
            streamWriter.Write("                    else\n");
            streamWriter.Write("                    {\n");
            streamWriter.Write("                        string[] c = date.Split(new Char[] { '/', ' ', ':' });\n");
            streamWriter.Write("                        dt = new DateTime(int.Parse(c[2].ToString()), int.Parse(c[1].ToString()), int.Parse(c[0].ToString()), int.Parse(c[3].ToString()), int.Parse(c[4].ToString()), int.Parse(c[5].ToString()));\n");
            streamWriter.Write("                    }\n");
            streamWriter.Write("                }\n");
            streamWriter.Write("                return dt;\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            catch {\n");
            streamWriter.Write("                dt = new DateTime(1, 1, 1);\n");
            streamWriter.Write("                return dt;\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("        }\n");
            // Drops the time part: "15/03/2024 14:05:07" becomes "15/03/2024", and input without a
            // colon is returned unchanged. Trim runs before the try, so a null argument throws
            // instead of returning "".
            streamWriter.Write("        public static string getDateTime_str_dmy(string date)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            if (date.Trim().Length == 0)\n");
            streamWriter.Write("                return \"\";\n");
            streamWriter.Write("            try\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                if (date.IndexOf(\":\") == -1)\n");
            streamWriter.Write("                    return date;\n");
            streamWriter.Write("                else\n");
            streamWriter.Write("                {\n");
            streamWriter.Write("                    string[] c = date.Split(new Char[] { '/', ' ', ':' });\n");
            streamWriter.Write("                    return c[0].ToString() + \"/\" + c[1].ToString() + \"/\" + c[2].ToString();\n");
            streamWriter.Write("\n");
            streamWriter.Write("                }                \n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            catch\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                return \"\";\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("        }\n");

            // The "HH" format gives a 24-hour clock, so 00:05:00 comes out as "00:05:00". For hours
            // above 12 the hour part is DateTime.Now.Hour, which is the same two digits.
            streamWriter.Write("        public string getDateTime_Curren()\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            string kq = \"\";\n");
            streamWriter.Write("            string date = DateTime.Now.ToString(\"dd/MM/yyyy HH:mm:ss\");\n");
            streamWriter.Write("            string[] c = date.Split(new Char[] { '/', ' ', ':' });\n");
            streamWriter.Write("            if (DateTime.Now.Hour > 12)\n");
            streamWriter.Write("                kq = c[0].ToString() + \"/\" + c[1].ToString() + \"/\" + c[2].ToString() + \" \" +\n");
            streamWriter.Write("                    DateTime.Now.Hour.ToString() + \":\" + c[4].ToString() + \":\" + c[5].ToString();\n");
            streamWriter.Write("            else\n");
            streamWriter.Write("                kq = c[0].ToString() + \"/\" + c[1].ToString() + \"/\" + c[2].ToString() + \" \" +\n");
            streamWriter.Write("                    c[3].ToString() + \":\" + c[4].ToString() + \":\" + c[5].ToString();\n");
            streamWriter.Write("            return kq;\n");
            streamWriter.Write("        }\n");

            // Returns "" when the parts pass the checks. The checks run in order for day, month
            // and year, and a later failure overwrites an earlier message, so "0/13/2024" reports
            // the month. The day is only checked against 1–31, whatever the month is. Non-numeric
            // input or fewer than three parts returns the catch message.
            streamWriter.Write("        public string test_Date(string date)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            try\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                string kq = \"\";\n");
            streamWriter.Write("                string[] ng = date.Split(new Char[] { '/', ' ', ':' });\n");
            streamWriter.Write("\n");
            streamWriter.Write("                int ngay = int.Parse(ng[0].ToString());\n");
            streamWriter.Write("                int thang = int.Parse(ng[1].ToString());\n");
            streamWriter.Write("                int nam = int.Parse(ng[2].ToString());\n");
            streamWriter.Write("                if (ngay <= 0 || ngay >= 32)\n");
            streamWriter.Write("                    kq = \"Ngày chưa đúng.\";\n");
            streamWriter.Write("                if (thang <= 0 || thang >= 13)\n");
            streamWriter.Write("                    kq = \"Tháng chưa đúng\";\n");
            streamWriter.Write("                if (nam < 0)\n");
            streamWriter.Write("                    kq = \"Năm nhập chưa đúng.\";\n");
            streamWriter.Write("                return kq;\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            catch\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                return \"Ngày nhập chưa đúng\";\n");
            streamWriter.Write("            }\n");

            streamWriter.Write("        }\n");
            // Turns a month/day/year string with an AM/PM marker into day/month/year on a 24-hour
            // clock. For example, "3/15/2024 2:05:07 PM" becomes "15/3/2024 14:05:07", 12 PM stays
            // 12 and 12 AM becomes 0. The input must split into at least seven parts, since index 6
            // is read outside any try.
            streamWriter.Write("        static public string getDateTime_SYS_H(string date)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            if (date.Trim().Length == 0)\n");
            streamWriter.Write("                return \"\";\n");
            streamWriter.Write("            string kq = \"\";\n");
            streamWriter.Write("            string[] c = date.Split(new Char[] { '/', ' ', ':' });\n");
            streamWriter.Write("            if (c[6].ToString() == \"AM\")\n");
            streamWriter.Write("                kq = c[1].ToString() + \"/\" + c[0].ToString() + \"/\" + c[2].ToString() + \" \" +\n");
            streamWriter.Write("                    (int.Parse(c[3].ToString()) % 12).ToString() + \":\" + c[4].ToString() + \":\" + c[5].ToString();\n");
            streamWriter.Write("            else\n");
            streamWriter.Write("            {\n");
            streamWriter.Write("                int gio = int.Parse(c[3].ToString());\n");
            streamWriter.Write("                gio = gio % 12 + 12;\n");
            streamWriter.Write("                kq = c[1].ToString() + \"/\" + c[0].ToString() + \"/\" + c[2].ToString() + \" \" +\n");
            streamWriter.Write("                   gio.ToString() + \":\" + c[4].ToString() + \":\" + c[5].ToString();\n");
            streamWriter.Write("            }\n");
            streamWriter.Write("            return kq;\n");
            streamWriter.Write("        }\n");
            // Swaps the first two slash-separated parts, so "3/15/2024" becomes "15/3/2024". Blank
            // input returns "". This method has no try, so input with fewer than three parts
            // throws IndexOutOfRangeException, and null throws at Trim.
            streamWriter.Write("        public string getDate_SYS_H(string date)\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            if (date.Trim().Length == 0)\n");
            streamWriter.Write("                return \"\";\n");
            streamWriter.Write("            string[] c = date.Split('/');\n");
            streamWriter.Write("\n");
            streamWriter.Write("            return c[1].ToString() + \"/\" + c[0].ToString() + \"/\" + c[2].ToString();\n");
            streamWriter.Write("\n");
            streamWriter.Write("        }\n");
            #endregion

            
            streamWriter.Write("    }\n");

            streamWriter.Write("}\n");
        }

        /// <summary>
        /// Emits Library.FormatDate, whose setFormatDate sets the calling thread's culture to
        /// French (France) with user overrides allowed. Culture names are matched without regard to
        /// case. Only the calling thread is affected, so every thread that parses or formats dates
        /// through culture-sensitive calls needs its own call.
        /// </summary>
        private static void CreatCl_ProcessDate(System.IO.StreamWriter streamWriter)
        {
            streamWriter.Write("using System.Threading;\n");
            streamWriter.Write("using System.Globalization;\n");
            streamWriter.Write("\n");
            streamWriter.Write("namespace Library\n");
            streamWriter.Write("{\n");    
            streamWriter.Write("    public class FormatDate\n");
            streamWriter.Write("    {\n");
            streamWriter.Write("        public static void setFormatDate()\n");
            streamWriter.Write("        {\n");
            streamWriter.Write("            Thread.CurrentThread.CurrentCulture = new CultureInfo(\"Fr-fr\", true);\n");
            streamWriter.Write("        }\n");
            streamWriter.Write("    }\n");
            streamWriter.Write("}\n");

        }
        /// <summary>
        /// Writes paste-in instructions rather than code that compiles as a file. One block goes
        /// into Global.asax and one into Web.config, separated by dashed lines.
        /// </summary>
        private static void CreatCl_ParaConnect(System.IO.StreamWriter streamWriter)
        {
            #region Global
            streamWriter.Write("    ------------------------\n");
            streamWriter.Write("    Put it in Global.asax\n");
            streamWriter.Write("    void Application_Start(object sender, EventArgs e) \n");
            streamWriter.Write("    {\n");
            streamWriter.Write("        // Code that runs on application startup\n");
            // Creating kn at application start opens the connection then, through the constructor.
            // A database that cannot be reached stops startup instead of failing on a later
            // request. The connection string, login included, is read from the Web.config entry
            // below, so the code holds none.
            streamWriter.Write("        Library.AccessDB.kn = new Library.AccessDB(System.Configuration.ConfigurationManager.ConnectionStrings[\"" + Utility.strNameDB + "ConnectionString\"].ConnectionString);\n");
            streamWriter.Write("    }\n");
            streamWriter.Write("    ------------------------\n");
            #endregion
            #region Web.config
            streamWriter.Write("    ------------------------\n");
            streamWriter.Write("    Put it in Web.config\n");
            streamWriter.Write(   "<connectionStrings>\n");
            // The entry name is built with the same strNameDB + "ConnectionString" concatenation
            // as the Global.asax lookup, which is what lets the two snippets find each other. With
            // strNameDB "Shop", the name is "ShopConnectionString" and Initial Catalog is Shop.
            // "Data Source=." points at the default SQL Server instance on the local machine.
            streamWriter.Write("   <add name=\""+Utility.strNameDB+"ConnectionString\" connectionString=\"Data Source=.;Initial Catalog=" + Utility.strNameDB + ";Persist Security Info=True;User ID=sa;Password=sa\" providerName=\"System.Data.SqlClient\"/>\n");
            streamWriter.Write(    "</connectionStrings>\n");
            streamWriter.Write("    ------------------------\n");
            #endregion
        }
    }
}
