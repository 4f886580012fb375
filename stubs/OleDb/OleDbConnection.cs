// 代替 Jet 4.0 OLE DB 驱动（Microsoft.Jet.OLEDB.4.0）：连接、事务、参数、读取器和数据适配器，实际工作交给 SQLite（Mono.Data.Sqlite）
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// 数据库连接：Data Source 指向的 ellalix.mdb 是 SQLite 文件，密码部分不用
    /// </summary>
    public class OleDbConnection : IDisposable
    {
        private string m_ConnectionString;
        internal SqliteConnection m_Conn;
        internal OleDbTransaction m_Tran;

        public OleDbConnection(string connectionString)
        {
            m_ConnectionString = connectionString;
        }

        public ConnectionState State
        {
            get { return m_Conn == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        /// <summary>
        /// Opening an already open connection here creates a second SQLite connection and replaces
        /// m_Conn without closing the first, while the real OleDbConnection throws
        /// InvalidOperationException; the Provider part of the connection string is ignored.
        /// </summary>
        public void Open()
        {
            //Windows 路径的反斜杠换成 /
            string strFile = Regex.Match(m_ConnectionString, @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim().Replace('\\', '/');
            SqliteConnection conn = new SqliteConnection("Data Source=" + strFile + ";FailIfMissing=True");
            conn.Open();
            m_Conn = conn;
        }

        public OleDbTransaction BeginTransaction()
        {
            // On a closed connection m_Conn is null, so this throws NullReferenceException, where
            // the real OleDbConnection throws InvalidOperationException.
            m_Tran = new OleDbTransaction(this, m_Conn.BeginTransaction());
            return m_Tran;
        }

        /// <summary>
        /// 关闭连接，没有提交的事务回滚
        /// </summary>
        public void Close()
        {
            if (m_Tran != null)
                m_Tran.Rollback();
            if (m_Conn != null)
                m_Conn.Dispose();
            m_Conn = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// 事务：没有提交就释放时回滚，重复释放无影响
    /// </summary>
    public class OleDbTransaction : IDisposable
    {
        private OleDbConnection m_Connection;
        private SqliteTransaction m_Tran;

        internal OleDbTransaction(OleDbConnection conn, SqliteTransaction tran)
        {
            m_Connection = conn;
            m_Tran = tran;
        }

        public void Commit()
        {
            m_Tran.Commit();
            End();
        }

        public void Rollback()
        {
            if (m_Connection == null)
                return;
            m_Tran.Rollback();
            End();
        }

        public void Dispose()
        {
            Rollback();
        }

        private void End()
        {
            m_Connection.m_Tran = null;
            m_Connection = null;
        }
    }

    /// <summary>
    /// 代码用到的参数类型（值与 .NET 的 OleDbType 相同）
    /// </summary>
    public enum OleDbType
    {
        Date = 7,
        Binary = 128,
        VarBinary = 204
    }

    public class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
        /// <summary>只保存，SQLite 按值的类型保存</summary>
        public OleDbType OleDbType { get; set; }
    }

    /// <summary>
    /// 参数集合：按位置绑定，名称只用于按名称查找参数
    /// </summary>
    public class OleDbParameterCollection : List<OleDbParameter>
    {
        public OleDbParameter this[string parameterName]
        {
            // Gives null for a name that is not in the collection, unlike the real
            // OleDbParameterCollection, which throws IndexOutOfRangeException.
            get { return Find(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType)
        {
            OleDbParameter p = new OleDbParameter(parameterName, null);
            p.OleDbType = oleDbType;
            Add(p);
            return p;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter p = new OleDbParameter(parameterName, value);
            Add(p);
            return p;
        }
    }

    public class OleDbDataReader : IDisposable
    {
        private SqliteDataReader m_Reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            m_Reader = reader;
        }

        public object this[string name]
        {
            get { return m_Reader[name]; }
        }

        public bool Read()
        {
            return m_Reader.Read();
        }

        public void Close()
        {
            m_Reader.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// 数据适配器：SelectCommand 就是传入的命令对象；连接原来关闭的，填充后再关闭
    /// </summary>
    public class OleDbDataAdapter : DataAdapter
    {
        private OleDbCommand m_SelectCommand;

        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            m_SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection))
        {
        }

        /// <summary>
        /// Has no setter in this stub, unlike the real OleDbDataAdapter, so an adapter made with
        /// the parameterless constructor keeps a null command and Fill fails with
        /// NullReferenceException.
        /// </summary>
        public OleDbCommand SelectCommand
        {
            get { return m_SelectCommand; }
        }

        public override int Fill(DataSet dataSet)
        {
            return Fill(dataSet, 0, 0, "Table");
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return Fill(dataSet, 0, 0, srcTable);
        }

        public int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable)
        {
            return Run(r => Fill(dataSet, srcTable, r, startRecord, maxRecords));
        }

        public int Fill(DataTable dataTable)
        {
            return Run(r => Fill(dataTable, r));
        }

        private int Run(Func<IDataReader, int> fill)
        {
            OleDbConnection conn = m_SelectCommand.Connection;
            bool bOpen = conn.State == ConnectionState.Closed;
            if (bOpen)
                conn.Open();
            try
            {
                using (IDataReader reader = m_SelectCommand.ExecuteSqliteReader())
                    return fill(reader);
            }
            finally
            {
                if (bOpen)
                    conn.Close();
            }
        }
    }
}
