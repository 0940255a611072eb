// Stand-in for IBM's IBM.Data.DB2.iSeries provider and the IBM i system behind it, which can't be
// had here; only the members the service calls. The system's data is the XML file named by
// DataSource= in the connection string. A QSYS.QCMDEXC call of QGPL/WASC000 sets the connection's
// environment, after which <library>.PROMOORDR answers from that data.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace IBM.Data.DB2.iSeries
{
    public enum iDB2DbType { iDB2Char, iDB2Decimal }

    public class iDB2Exception : Exception
    {
        public iDB2Exception(string message, Exception inner = null) : base(message, inner) { }
    }

    public class iDB2Connection
    {
        readonly string connectionString;
        internal XElement Data;
        internal bool EnvironmentSet;

        public iDB2Connection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Open()
        {
            try
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                Data = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)builder["DataSource"]));
            }
            catch (Exception ex)
            {
                throw new iDB2Exception("The system named by the connection string can't be reached", ex);
            }
        }

        public void Close()
        {
            Data = null;
            EnvironmentSet = false;
        }
    }

    public class iDB2Parameter
    {
        internal int Size;
        public ParameterDirection Direction { get; set; }
        public object Value { get; set; }

        // A CHAR value as the system sees it: cut or blank-padded to its size.
        internal string Char(object value) => (Convert.ToString(value) ?? "").PadRight(Size).Substring(0, Size);
    }

    public class iDB2ParameterCollection
    {
        readonly Dictionary<string, iDB2Parameter> parameters = new Dictionary<string, iDB2Parameter>();

        /// <summary>
        /// The type argument is ignored and each parameter keeps only its size, so every value is
        /// handled as blank-padded text; the real provider converts values by their iDB2DbType.
        /// </summary>
        public iDB2Parameter Add(string name, iDB2DbType type, int size) => parameters[name] = new iDB2Parameter { Size = size };
        public iDB2Parameter Add(string name, iDB2DbType type) => Add(name, type, 0);
        public iDB2Parameter this[string name] => parameters[name];
    }

    public class iDB2Command
    {
        readonly string commandText;
        readonly iDB2Connection connection;

        public iDB2Command(string commandText, iDB2Connection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        public CommandType CommandType { get; set; } = CommandType.Text;
        public iDB2ParameterCollection Parameters { get; } = new iDB2ParameterCollection();

        public int ExecuteNonQuery()
        {
            if (connection.Data == null)
                throw new iDB2Exception("The connection is not open");
            if (CommandType == CommandType.Text)
            {
                // Only this one CALL form is accepted as text and anything else is rejected; the
                // real provider sends any SQL text to the server to run.
                var call = Regex.Match(commandText, @"^CALL QSYS\.QCMDEXC \('((?:[^']|'')*)', \d+\.\d+\)$", RegexOptions.IgnoreCase);
                if (!call.Success || !call.Groups[1].Value.StartsWith("call QGPL/WASC000", StringComparison.OrdinalIgnoreCase))
                    throw new iDB2Exception("SQL statement not valid: " + commandText);
                connection.EnvironmentSet = true;
                return 0;
            }
            if (!connection.EnvironmentSet || !commandText.Equals(connection.Data.Attribute("library").Value + ".PROMOORDR", StringComparison.OrdinalIgnoreCase))
                throw new iDB2Exception(commandText + " not found");

            string Input(string name) => Parameters[name].Char(Parameters[name].Value).TrimEnd();
            decimal queryType = Convert.ToDecimal(Parameters["@QTYPE"].Value);
            var customer = connection.Data.Elements("customer").FirstOrDefault(c => c.Attribute("id").Value == Input("@CUSTOMER"));
            var orders = new List<XElement>();
            string status = "0";
            if (customer == null)
                status = "100";
            else if (customer.Attribute("password").Value != Input("@PASSWORD"))
                status = "105";
            else
            {
                string field = queryType == 1 ? "purchaseOrderNumber" : queryType == 2 ? "coNumber" : null;
                orders = customer.Elements("OrderDetails").Where(o => field != null && o.Element(field).Value == Input("@REFERENCE")).ToList();
                if (orders.Count == 0)
                    status = "25";
            }
            Parameters["@STATUS"].Value = Parameters["@STATUS"].Char(status);
            Parameters["@RTNDATA1"].Value = Parameters["@RTNDATA1"].Char(orders.Count == 0 ? "" : new XElement("Orders", orders).ToString(SaveOptions.DisableFormatting));
            Parameters["@RTNDATA2"].Value = Parameters["@RTNDATA2"].Char("");
            return 0;
        }
    }
}
