/*
 * Answers two order-status operations over WCF. getOrderStatusDetails opens a DB2 for i connection
 * and runs a setup command through QCMDEXC. It then calls a stored procedure that returns a status
 * code and XML text in output parameters. From the request and those outputs it either picks an
 * error message or turns each OrderDetails element of the XML into one detail under a single order
 * status. getOrderStatusTypes needs no database and returns a fixed list after presence and
 * version checks. The two methods share only the per-instance result fields, and the per-call
 * instance mode keeps those from carrying over between requests.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Configuration;
using System.ServiceModel;
using PromoStandards.OrderStatusService.Contract.v1;
using CustomerOrderStatusService.Contract.v1;
using System.Linq;
using IBM.Data.DB2.iSeries;
using System.Web.Configuration;
using System.Data;

namespace CustomerOrderStatusService
{
    /// <summary>
    /// A new instance serves each call, so rtnMessage left by a details call is never seen by a
    /// later status-types call.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class CustomerOrderStatusService : OrderStatusService
    {

        /// <summary>
        /// Error texts returned in errorMessage; the numbered ones carry their code at the front,
        /// as in "105: Authentication Credentials Failed".
        /// </summary>
        string errQry = "QUERY TYPE NOT FOUND";
        string errMsg25 = "PO NOT FOUND";
        string errMsg100 = "100: ID (customerID) not found";
        string errMsg105 = "105: Authentication Credentials Failed";
        string errMsg110 = "110: Authentication Credentials Required";
        string errMsg115 = "115: wsVersion not found";

        #region getStatus Methods

        string rtnMessage = null;
        string rtnXMLString = null;
        string xmlPONumber = null;

        #endregion

        public GetOrderStatusDetailsResponse getOrderStatusDetails(GetOrderStatusDetailsRequest request)
        {           
            const string PGMLIB = "XALibrary";
            const string WCLIB = "WCLibrary";
            const string WCALIB = "WCALibrary";
            const string ENVR = "Environment";
            const string LINKSERVER = "LinkServer";
            System.DateTime dateTimeActual;

            // Cleared so a run never starts with values left from an earlier call on the same
            // instance.
            rtnMessage = null;
            rtnXMLString = null;
            xmlPONumber = null;

            #region connect to DB

            IBM.Data.DB2.iSeries.iDB2Connection myIDB2Connection = null;
            IBM.Data.DB2.iSeries.iDB2Command myIDB2Command = null;
            string strConnectionString;

            // Settings are read from appSettings by key; of these, only WCALibrary and Environment
            // feed the commands below.
            string XALibrary = ConfigurationManager.AppSettings[PGMLIB];
            string WCLibrary = ConfigurationManager.AppSettings[WCLIB];
            string WCALibrary = ConfigurationManager.AppSettings[WCALIB];
            string Environment = ConfigurationManager.AppSettings[ENVR];
            string LinkServer = ConfigurationManager.AppSettings[LINKSERVER];
            // The ConnectionStrings indexer gives null for an absent name, so a missing entry
            // fails here with a NullReferenceException before any connection is made.
            strConnectionString = WebConfigurationManager.ConnectionStrings["PROD_ConnectionString"].ConnectionString;

            myIDB2Connection = new iDB2Connection(strConnectionString);
           
            try
            {
                myIDB2Connection.Open();                
                // The inner command is run through QCMDEXC, which takes the command text and its
                // length as a 15,5 decimal.
                string cmdString1 = "call QGPL/WASC000 Parm('" + Environment + "')";
                // The length is taken before quotes are doubled, because QCMDEXC sees the
                // unescaped text. The fixed part is 26 characters, so a four-character Environment
                // gives 30, written as 0000000030.00000.
                int len1 = cmdString1.Length;
                // Single quotes inside the command are doubled because it is embedded in an SQL
                // string literal; the Environment value is placed into the text as is.
                string cmdString = "CALL QSYS.QCMDEXC ('" + cmdString1.Replace("'", "''") + "', "
                                        + len1.ToString("0000000000.00000") + ")";
                myIDB2Command = new iDB2Command(cmdString, myIDB2Connection);

                // The setup command runs on the same open connection, ahead of the procedure call
                // below.
                myIDB2Command.ExecuteNonQuery();
                // The procedure name is qualified with the library taken from the WCALibrary
                // setting.
                cmdString1 = WCALibrary + ".PROMOORDR";
                myIDB2Command = new iDB2Command(cmdString1, myIDB2Connection);
                myIDB2Command.CommandType = CommandType.StoredProcedure;
                // Every parameter is InputOutput; id, password and reference number go as
                // 20-character CHAR values.
                myIDB2Command.Parameters.Add("@CUSTOMER", iDB2DbType.iDB2Char, 20);
                myIDB2Command.Parameters["@CUSTOMER"].Direction = ParameterDirection.InputOutput;
                myIDB2Command.Parameters["@CUSTOMER"].Value = request.id;
                myIDB2Command.Parameters.Add("@PASSWORD", iDB2DbType.iDB2Char, 20);
                myIDB2Command.Parameters["@PASSWORD"].Direction = ParameterDirection.InputOutput;
                myIDB2Command.Parameters["@PASSWORD"].Value = request.password;
                myIDB2Command.Parameters.Add("@QTYPE", iDB2DbType.iDB2Decimal);
                myIDB2Command.Parameters["@QTYPE"].Direction = ParameterDirection.InputOutput;
                myIDB2Command.Parameters["@QTYPE"].Value = request.queryType;
                myIDB2Command.Parameters.Add("@REFERENCE", iDB2DbType.iDB2Char, 20);
                myIDB2Command.Parameters["@REFERENCE"].Direction = ParameterDirection.InputOutput;
                myIDB2Command.Parameters["@REFERENCE"].Value = request.referenceNumber;
                // @STATUS is CHAR(3), so a two-character code comes back padded with a blank; that
                // is why the check below compares against "25 ".
                myIDB2Command.Parameters.Add("@STATUS", iDB2DbType.iDB2Char, 3);
                myIDB2Command.Parameters["@STATUS"].Direction = ParameterDirection.InputOutput;
                myIDB2Command.Parameters["@STATUS"].Value = "null";
                // The two data parameters are CHAR(32766); @RTNDATA1 is read back below as the XML
                // text.
                myIDB2Command.Parameters.Add("@RTNDATA1", iDB2DbType.iDB2Char, 32766);
                myIDB2Command.Parameters["@RTNDATA1"].Direction = ParameterDirection.InputOutput;
                myIDB2Command.Parameters["@RTNDATA1"].Value = "null";
                myIDB2Command.Parameters.Add("@RTNDATA2", iDB2DbType.iDB2Char, 32766);
                myIDB2Command.Parameters["@RTNDATA2"].Direction = ParameterDirection.InputOutput;
                myIDB2Command.Parameters["@RTNDATA2"].Value = "null";

                myIDB2Command.ExecuteNonQuery();

                // ToString turns the output values into the strings that the checks below compare.
                rtnMessage = myIDB2Command.Parameters["@STATUS"].Value.ToString();
                rtnXMLString = myIDB2Command.Parameters["@RTNDATA1"].Value.ToString();
            }
            catch (iDB2Exception ex)
            {
                throw;
            }
            finally
            {
                // Runs even when Open itself threw; the exception then reaches the caller as a
                // service fault.
                myIDB2Connection.Close();
            }                      

            #endregion                                    

            GetOrderStatusDetailsResponse response = new GetOrderStatusDetailsResponse();

            // The checks run in this order and the first match wins: missing credentials, then the
            // procedure's status, then wsVersion, then the not-found code. For example, a request
            // with id and password, status "105" and wsVersion "2.0.0" gets the 105 message, not
            // 115.
            if (request.id == null && request.password == null)
            {
                response.errorMessage = errMsg110;
            }
            else if (request.id == null && request.password != null)
            {
                response.errorMessage = errMsg105;
            }
            else if (request.id != null && request.password == null)
            {
                response.errorMessage = errMsg105;
            }
            else if (rtnMessage == null || rtnXMLString == null) //credentials could not be verified
            {
                response.errorMessage = errMsg105;
            }
            else if (rtnMessage == "100") //id not found
            {
                response.errorMessage = errMsg100;
            }
            else if (rtnMessage == "105") //Authentication Credentials Failed
            {
                response.errorMessage = errMsg105;
            }
            else if (request.wsVersion != "1.0.0") //wsVersion not found
            {
                response.errorMessage = errMsg115;
            }
            else if (rtnMessage == "25 ")
            {
                response.errorMessage = errMsg25;
            }
            else
            {
                // Any other status counts as success and the XML is parsed; LoadXml throws
                // XmlException on malformed text, which reaches the caller as a fault.
                XmlDocument doc = new XmlDocument();

                doc.LoadXml(rtnXMLString);

                XmlNodeList nodeColl;
                // GetElementsByTagName searches the whole document at any depth, so every
                // OrderDetails element becomes one detail; if there are none, the detail array is
                // empty.
                nodeColl = doc.GetElementsByTagName("OrderDetails");

                OrderStatusDetail[] orderStatusDetails = new OrderStatusDetail[nodeColl.Count];                

                int i = 0;

                while (i < nodeColl.Count)
                {
                    // The same contact is built again for every detail.
                    RespondTo respondTo = new RespondTo()
                    {
                        name = "Order Desk",
                        emailAddress = "orders@supplier.example",
                        phoneNumber = "555-010-0100",
                    };
                    RespondTo[] respondToArray = { respondTo };

                    XmlNode node = nodeColl[i];
                    OrderStatusDetail orderStatusDetail = new OrderStatusDetail();

                    // Each OrderDetails must have coNumber, purchaseOrderNumber, statusID,
                    // expectedShipDate, expectedDeliveryDate and orderNotes children: the indexer
                    // returns null for a missing one, and InnerText then throws.
                    string factoryOrderNumber = node["coNumber"].InnerText;
                    orderStatusDetail.factoryOrderNumber = factoryOrderNumber;
                    // Overwritten on each pass, so the order status carries the purchase order
                    // number of the last OrderDetails element.
                    xmlPONumber = node["purchaseOrderNumber"].InnerText;

                    string status = node["statusID"].InnerText;
                    // Int32.Parse throws on non-numeric text, but the name below is chosen by the
                    // raw text. "10" gives Order Received, while " 10" or "010" parses to 10 and
                    // gets no name; codes outside the list leave statusName null.
                    orderStatusDetail.statusID = Int32.Parse(status);
                    if (status == "10") //status code for Order Received     
                    {
                        orderStatusDetail.statusName = "Order Received";
                    }
                    else if (status == "11")
                    {
                        orderStatusDetail.statusName = "Order Entry Hold";
                    }
                    else if (status == "20")
                    {
                        orderStatusDetail.statusName = "Order Confirmed";
                    }
                    else if (status == "30")
                    {
                        orderStatusDetail.statusName = "Pre-Production";
                    }
                    else if (status == "40")
                    {
                        orderStatusDetail.statusName = "General Hold";
                    }
                    else if (status == "41")
                    {
                        orderStatusDetail.statusName = "Credit Hold";
                    }
                    else if (status == "42")
                    {
                        orderStatusDetail.statusName = "Proof Hold";
                    }
                    else if (status == "43")
                    {
                        orderStatusDetail.statusName = "Art Hold";
                    }
                    else if (status == "44")
                    {
                        orderStatusDetail.statusName = "Back Order Hold";
                    }
                    else if (status == "60")
                    {
                        orderStatusDetail.statusName = "In Production";
                    }
                    else if (status == "75")
                    {
                        orderStatusDetail.statusName = "Partial Shipment";
                    }
                    else if (status == "80")
                    {
                        orderStatusDetail.statusName = "Complete";
                    }
                    else if (status == "99")
                    {
                        orderStatusDetail.statusName = "Canceled";
                    }

                    DateTime dtActual;
                    string expectedShipDate = node["expectedShipDate"].InnerText;
                    // ParseExact needs exactly eight digits in year, month, day order and throws
                    // otherwise; AssumeUniversal with AdjustToUniversal gives a Utc-kind value at
                    // midnight.
                    dtActual = DateTime.ParseExact(expectedShipDate, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
                    // The date is read as UTC midnight, so ToUniversalTime leaves it on the same day
                    // whatever the server's time zone.
                    dateTimeActual = dtActual.ToUniversalTime();
                    orderStatusDetail.expectedShipDate = dateTimeActual;

                    string expectedDeliveryDate = node["expectedDeliveryDate"].InnerText;
                    // The delivery date follows the same format and rules as the ship date.
                    dtActual = DateTime.ParseExact(expectedDeliveryDate, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
                    dateTimeActual = dtActual.ToUniversalTime();
                    orderStatusDetail.expectedDeliveryDate = dateTimeActual;

                    string orderNotes = node["orderNotes"].InnerText;
                    // An empty orderNotes leaves additionalExplanation null rather than an empty
                    // string.
                    if (orderNotes != "")
                    {
                        orderStatusDetail.additionalExplanation = orderNotes;                        
                    }
                    // Each detail is stamped at the moment it is built; responseRequired is never
                    // set here and stays false.
                    orderStatusDetail.validTimestamp = DateTime.UtcNow;
                    orderStatusDetail.ResponseToArray = respondToArray;

                    orderStatusDetails[i] = orderStatusDetail;

                    i++;
                }

                // All details go under one OrderStatus, so a successful response holds exactly one
                // order status.
                OrderStatus orderStatus = new OrderStatus();
                orderStatus.purchaseOrderNumber = xmlPONumber;
                orderStatus.OrderStatusDetailArray = orderStatusDetails;

                OrderStatus[] orderStatuses = { orderStatus };
                response.OrderStatusArray = orderStatuses;
            }
            return response;
        }

        /// <summary>
        /// Needs no database: id and password are only checked for being present. The first match
        /// wins, in this order: missing credentials, then rtnMessage, then wsVersion.
        /// </summary>
        public GetOrderStatusTypesResponse getOrderStatusTypes(GetOrderStatusTypesRequest request)
        {
            GetOrderStatusTypesResponse response = new GetOrderStatusTypesResponse();

            if (request.id == null && request.password == null)
            {
                response.errorMessage = errMsg110;
            }
            else if (request.id == null && request.password != null)
            {
                response.errorMessage = errMsg105;
            }
            else if (request.id != null && request.password == null)
            {
                response.errorMessage = errMsg105;
            }
            else if (rtnMessage != null) //id not found
            {
                response.errorMessage = errMsg100;
            }
            else if (request.wsVersion != "1.0.0") //wsVersion not found
            {
                response.errorMessage = errMsg115;
            }
            else
            {
                // Eight fixed entries in ascending id; codes 30, 40, 42, 44 and 75, which
                // getOrderStatusDetails can name, are not in this list.
                Status status1 = new Status()
                {
                    id = 10,
                    name = "Order Received"
                };
                Status status2 = new Status()
                {
                    id = 11,
                    name = "Order Hold"
                };
                Status status3 = new Status()
                {
                    id = 20,
                    name = "Order Confirmed"
                };
                Status status4 = new Status()
                {
                    id = 41,
                    name = "Credit Hold"
                };
                Status status5 = new Status()
                {
                    id = 43,
                    name = "Art Hold"
                };
                Status status6 = new Status()
                {
                    id = 60,
                    name = "In Production"
                };
                Status status7 = new Status()
                {
                    id = 80,
                    name = "Complete"
                };
                Status status8 = new Status()
                {
                    id = 99,
                    name = "Canceled"
                };

                // This list differs from the names mapped in getOrderStatusDetails: 11 is named
                // differently.
                Status[] statuses = { status1, status2, status3, status4, status5, status6, status7, status8 };
                response.StatusArray = statuses;
            }
            return response;
        }
    }
}
