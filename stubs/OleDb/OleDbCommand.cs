// 代替 Jet 4.0 OLE DB 驱动（Microsoft.Jet.OLEDB.4.0）：命令对象，把代码里 Jet/T-SQL 写法的 SQL 改写成 SQLite 能执行的 SQL
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbCommand : IDisposable
    {
        private const RegexOptions IC = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        //字符串常量、#日期#、? 参数、@名称、+
        private static readonly Regex s_Token = new Regex(@"'(?:[^']|'')*'|#(\d[\d\-/: ]*)#|\?|@\w+|\+");
        //常量 $n 或参数 @pn
        private static readonly Regex s_Value = new Regex(@"^\s*(?:\$|@p)(\d+)\s*$");
        private static readonly Regex s_Insert = new Regex(@"^\s*insert\s+into\s+\[?(\w+)\]?\s*(?:\(([^)]*)\))?\s*values\s*\((.*)\)\s*$", IC);
        private static readonly Regex s_Update = new Regex(@"^\s*update\s+\[?(\w+)\]?\s+set\s+(.*?)(?:\bwhere\b|$)", IC);
        private static readonly Regex s_Top = new Regex(@"(?<=\bselect\s+)top\s+(\d+)\s+", IC);
        private static readonly Regex s_Set = new Regex(@"\[?(\w+)\]?\s*=\s*((?:\$|@p)\d+)");
        private OleDbParameterCollection m_Parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        /// <summary>SQLite 的事务在连接上，这里只保存</summary>
        public OleDbTransaction Transaction { get; set; }

        public OleDbParameterCollection Parameters
        {
            get { return m_Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return (int)Run(0);
        }

        /// <summary>
        /// 没有行返回 null，NULL 返回 DBNull；整数按 Access 的长整型返回 Int32
        /// </summary>
        public object ExecuteScalar()
        {
            object obj = Run(1);
            if (obj is long && (long)obj >= int.MinValue && (long)obj <= int.MaxValue)
                return (int)(long)obj;
            return obj;
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(ExecuteSqliteReader());
        }

        internal SqliteDataReader ExecuteSqliteReader()
        {
            return (SqliteDataReader)Run(2);
        }

        /// <summary>
        /// Empty in this stub, while the real OleDbCommand releases its resources on Dispose.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// 执行命令：nMode 0-ExecuteNonQuery、1-ExecuteScalar、2-ExecuteReader
        /// </summary>
        private object Run(int nMode)
        {
            List<object> vals = new List<object>();
            string sql = Translate(vals);
            // Neither Connection nor Transaction is checked here: a null Connection gives a
            // NullReferenceException, and a command runs inside the connection's pending
            // transaction even when Transaction is unset, whereas the real OleDbCommand throws
            // InvalidOperationException in both cases.
            SqliteConnection conn = Connection.m_Conn;
            if (conn == null)
                throw new InvalidOperationException("连接没有打开。");
            //Jet 一条命令只执行一句 SQL（末尾可以有 ;）
            if (Regex.IsMatch(sql, @";\s*\S"))
                throw new InvalidOperationException("在 SQL 语句结尾之后找到字符。");
            foreach (string st in sql.Split(';'))
                FixDates(conn, st, vals);

            string strText = Regex.Replace(sql, @"\$(\d+)", v => "'" + vals[int.Parse(v.Groups[1].Value)].ToString().Replace("'", "''") + "'");
            using (SqliteCommand cmd = new SqliteCommand(strText, conn))
            {
                for (int i = 0; i < vals.Count; i++)
                    cmd.Parameters.AddWithValue("@p" + i, vals[i] ?? DBNull.Value);
                if (nMode == 2)
                    return cmd.ExecuteReader();
                if (nMode == 1)
                    return cmd.ExecuteScalar();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 改写 SQL：参数按位置改名为 @p0、@p1…（值放进 vals），字符串和日期常量换成 $n（值也放进 vals），再改写 Jet/T-SQL 的写法
        /// </summary>
        private string Translate(List<object> vals)
        {
            string s = CommandText;
            Dictionary<string, int> names = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            int nNext = 0;
            string sql = s_Token.Replace(s, m =>
            {
                string v = m.Value;
                int n;
                if (v[0] == '\'')
                    vals.Add(v.Substring(1, v.Length - 2).Replace("''", "'"));
                else if (v[0] == '#')
                {
                    DateTime d = DateTime.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                    vals.Add(d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss"));
                }
                else if (v == "+")   //字符串常量旁边的 + 是连接字符串
                    return s.Substring(0, m.Index).TrimEnd().EndsWith("'") || s.Substring(m.Index + 1).TrimStart().StartsWith("'") ? "||" : "+";
                else if (v == "?" || !names.TryGetValue(v, out n))
                {
                    //? 是下一个参数；@名称 第一次出现是下一个参数，以后是同一个
                    if (nNext >= m_Parameters.Count)
                        throw new InvalidOperationException("至少一个参数没有被指定值。");
                    vals.Add(m_Parameters[nNext++].Value);
                    if (v != "?")
                        names[v] = vals.Count - 1;
                    return "@p" + (vals.Count - 1);
                }
                else
                    return "@p" + n;
                return "$" + (vals.Count - 1);
            });

            //数据库的存储过程 GetPrimaryMaxValue 'T','C'：返回 max(C)+1
            sql = Regex.Replace(sql, @"\bexec\s+GetPrimaryMaxValue\s+\$(\d+)\s*,\s*\$(\d+)", m => string.Format("select coalesce(max(cast([{1}] as integer)),0)+1 from [{0}]",
                vals[int.Parse(m.Groups[1].Value)], vals[int.Parse(m.Groups[2].Value)]), IC);
            //select top N → 在这一句（或所在的括号）末尾加 limit N
            for (Match m = s_Top.Match(sql); m.Success; m = s_Top.Match(sql))
            {
                int i = m.Index + m.Length, nDepth = 0;
                for (; i < sql.Length; i++)
                {
                    if (sql[i] == '(')
                        nDepth++;
                    else if ((sql[i] == ')' || sql[i] == ';') && nDepth-- == 0)
                        break;
                }
                sql = sql.Substring(0, m.Index) + sql.Substring(m.Index + m.Length, i - m.Index - m.Length) + " limit " + m.Groups[1].Value + " " + sql.Substring(i);
            }
            return sql;
        }

        /// <summary>
        /// Jet 写入时把日期文本转换成日期：insert/update 写进 datetime 列的日期文本改成 yyyy-MM-dd HH:mm:ss
        /// </summary>
        private static void FixDates(SqliteConnection conn, string st, List<object> vals)
        {
            List<string> cols = new List<string>(), toks = new List<string>();
            Match m = s_Insert.Match(st);
            if (m.Success)
            {
                if (m.Groups[2].Success)
                    cols.AddRange(m.Groups[2].Value.Split(','));
                toks.AddRange(m.Groups[3].Value.Split(','));
                //Jet 不接受重复的字段
                for (int i = 0; i < cols.Count; i++)
                    if (cols.FindIndex(c => string.Equals(c.Trim(), cols[i].Trim(), StringComparison.OrdinalIgnoreCase)) < i)
                        throw new InvalidOperationException("重复的输出目标 '" + cols[i].Trim() + "'。");
            }
            else if ((m = s_Update.Match(st)).Success)
            {
                foreach (Match p in s_Set.Matches(m.Groups[2].Value))
                {
                    cols.Add(p.Groups[1].Value);
                    toks.Add(p.Groups[2].Value);
                }
            }
            else
                return;

            Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA table_info([" + m.Groups[1].Value + "])", conn))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    types[reader.GetString(1)] = reader.GetString(2).ToLower();
                    if (!m.Groups[2].Success)
                        cols.Add(reader.GetString(1));
                }
            }
            for (int i = 0; i < cols.Count && i < toks.Count; i++)
            {
                Match v = s_Value.Match(toks[i]);
                string strType;
                DateTime d;
                if (!v.Success || !types.TryGetValue(cols[i].Trim().Trim('[', ']'), out strType) || !(strType.Contains("date") || strType.Contains("time")))
                    continue;
                int n = int.Parse(v.Groups[1].Value);
                if (vals[n] is string && DateTime.TryParse((string)vals[n], out d))
                    vals[n] = d.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
    }
}
