/*
 * Keeps the dialer's call outcomes, screen labels and licence state in a local SQLite file, the
 * current user's registry and per-channel log files. Every query goes through DataAccess, which
 * opens a fresh connection for each call, binds SQLiteParameter values and returns a DataSet whose
 * one table is named dsRecords; it logs its own failures instead of throwing them. Call results
 * come in through RecordCallDetails, UpdateAISRecord and UpdateCallRecord, while
 * ShowAgentInterfaceLabelsFromDB, CallListRecords and LoadDispositions read tables back into
 * controls. Registry reads fill shared string fields that later steps rely on, such as
 * sAppointmentReminder for LoadDispositions. The licence check decrypts a stored key with DES and
 * compares the hardware address inside it with this machine's.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using Microsoft.Win32;
using System.IO;
using System.Speech.Synthesis;
using System.Security.Cryptography;
using System.Data.SQLite;
using System.Net.NetworkInformation;
using System.Data.OleDb;
using System.Data.Odbc;


namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        private bool bEditLabelsState = false;
        private bool bGotConnectedCall = false;
        /// <summary>
        /// DAL_SELECT and DAL_UPDATEINSERT are the iTypeOfAccess codes DataAccess branches on;
        /// DAL_LOCALDB is passed as iLocalRemoteDB.
        /// </summary>
        public int DAL_SELECT = 100;
        public int DAL_UPDATEINSERT = 101;
        public int DAL_LOCALDB = 102;
        public string sPCM = "PCMU";
        public string sPlaceCallsWithRegisteredClients = "";
        private bool bStopSIPTester = false;
        private string[] arrCallTermString = new string[300];
        private int[] arrCallTermStringCount = new int[300];
        public int[] arrChannelIndexes = new int[10000];
        private string sDisposition = "";
        private int iCallListsLastSortedColumnIndex = 0;
        private string m_AppendedSQLString = "";
        private string sPhoneSystemIPAddress = "";
        private string sAgentExtension = "";
        private string sDialerExtension = "";
        private string sDialerUsername = "";
        private string sDialerPassword = "";
        private string sTextToSpeechMessage = "";
        private string sTTSMessage = "";
        private string sKeyTones = "";
        private string sAspectRatio = "";
        private string sSimChannels = "";
        private string sTrialStartDate = "";
        public string sAppointmentReminder = "";
        public string sTTSVoice = "";
        public string sExternalIPAddress = "";
        /// <summary>
        /// Default caller ID, replaced by the registry value once Get3CXAndApplicationSettings
        /// finds stored settings.
        /// </summary>
        public string sOriginatingCallerID = "200";
        /// <summary>
        /// DataAccess sets this to true after a query or command completes without an exception.
        /// </summary>
        public bool bRecordUpdatedOK = false;
        private bool bProductionVersion = false;
        private DataSet dsLoadCallRecord = new DataSet();
        private DataSet dsLoadChannelStatus = new DataSet();
        private DataSet dsGetChannelStatus = new DataSet();
        public bool bTurnOffLogging = false;
        private string sMyIPAddress = "";
        public string sInterCallDelay = "1000";
        /// <summary>
        /// Channel number used for database log lines, so they land in the AppLogFile[1] file of
        /// the day.
        /// </summary>
        private int iChannelDAL = 1;
        /// <summary>
        /// Passed to LogMessage as bDoNotLog, so database log lines are written while this stays
        /// false.
        /// </summary>
        private bool bDebugDB = false;
        public string sPhoneSystemIPDomain = "";
        /// <summary>
        /// Passed as the line-number argument of LogMessage and shown in parentheses in each log
        /// line.
        /// </summary>
        private int __LINE__ = 0;
        private fenrilia.BelraVio oGlobalOutboundBelraVioObject = new fenrilia.BelraVio();
        public fenrilia.BelraVio[] arrCSIPChannel = new fenrilia.BelraVio[10000];
        private fenrilia.BelraVio oCSIPRegisterObject = new fenrilia.BelraVio();
        // Form1 decrypts the production key that PurchaseDialer stores, so both use its DES key and iv.
        private static readonly byte[] key = PurchaseDialer.key;
        private static readonly byte[] iv = PurchaseDialer.iv;
        /// <summary>
        /// All 100 entries are created unsignalled in the constructor, one for each index from 0 to
        /// 99.
        /// </summary>
        public AutoResetEvent[] evWaitForDisposition = new AutoResetEvent[100];
        public ManualResetEvent evWaitForGetAISRecord = new ManualResetEvent(false);

        public Form1()
        {
            // Controls must exist before anything else runs, because later setup code writes into
            // them.
            InitializeComponent();
            // Creates the tables a first start needs; CREATE TABLE IF NOT EXISTS keeps later starts' data.
            DataAccess(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SAAD.sql")), DAL_UPDATEINSERT, DAL_LOCALDB);

            // Fills every slot of evWaitForDisposition so no index from 0 to 99 is null when a
            // channel waits on or sets its event.
            for (int i = 0; i < 100; i++)
            {
                evWaitForDisposition[i] = new AutoResetEvent(false);
            }
        }

        /// <summary>
        /// Appends one line to the log file for the channel and the current day; bDoNotLog set to
        /// true skips the write entirely.
        /// </summary>
        public void LogMessage(int iChannel, int iLineNumber, int iMessageType, string sMessage, bool bDoNotLog)
        {
            try
            {
                if (bDoNotLog)
                {
                    return;
                }

                string sErrorMessage = sMessage + "\r\n";
                byte[] buffer;
                FileStream fs;
                string sLogLine;
                // Logs go into a SIPLogs folder inside an application folder under the user's
                // roaming ApplicationData.
                string defaultDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\PrileDor";

                if (!Directory.Exists(defaultDir + "\\SIPLogs"))
                {
                    Directory.CreateDirectory(defaultDir + "\\SIPLogs");
                }


                // Names a file such as AppLogFile[3][7_4_2025].log, one per channel and day
                // without leading zeros; Append creates it when missing, and FileShare.Read lets
                // other readers open it during the write.
                fs = new FileStream(defaultDir + "\\SIPLogs\\AppLogFile[" + iChannel.ToString() + "][" + System.DateTime.Now.Month.ToString() + "_" + System.DateTime.Now.Day.ToString() + "_" + System.DateTime.Now.Year.ToString() + "].log", FileMode.Append, FileAccess.Write, FileShare.Read);
                // Only the four known message types produce a line; any other type opens and
                // closes the file without writing.
                if (iMessageType == LF_INFO)
                {
                    sLogLine = "INFO[" + iChannel + "](" + iLineNumber + ")-" + System.DateTime.Now.ToString() + "[" + System.DateTime.Now.Millisecond.ToString() + "ms] : " + sErrorMessage;
                    // ASCII encoding turns each non-ASCII character into one '?', so the byte
                    // count equals sLogLine.Length used in Write.
                    buffer = System.Text.Encoding.ASCII.GetBytes(sLogLine);
                    fs.Write(buffer, 0, sLogLine.Length);
                }
                else if (iMessageType == LF_ERROR)
                {
                    sLogLine = "ERROR[" + iChannel + "](" + iLineNumber + ")-" + System.DateTime.Now.ToString() + "[" + System.DateTime.Now.Millisecond.ToString() + "ms] : " + sErrorMessage;
                    buffer = System.Text.Encoding.ASCII.GetBytes(sLogLine);
                    fs.Write(buffer, 0, sLogLine.Length);
                }
                else if (iMessageType == LF_WARNING)
                {
                    sLogLine = "WARNING[" + iChannel + "](" + iLineNumber + ")-" + System.DateTime.Now.ToString() + "[" + System.DateTime.Now.Millisecond.ToString() + "ms] : " + sErrorMessage;
                    buffer = System.Text.Encoding.ASCII.GetBytes(sLogLine);
                    fs.Write(buffer, 0, sLogLine.Length);
                }
                else if (iMessageType == LF_DEBUG)
                {
                    sLogLine = "DEBUG[" + iChannel + "](" + iLineNumber + ")-" + System.DateTime.Now.ToString() + "[" + System.DateTime.Now.Millisecond.ToString() + "ms] : " + sErrorMessage;
                    buffer = System.Text.Encoding.ASCII.GetBytes(sLogLine);
                    fs.Write(buffer, 0, sLogLine.Length);
                }
                // Closes the file after each message, so no handle is held between calls; any I/O
                // error is swallowed by the empty catch.
                fs.Close();

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Inserts one CallRecords row for a finished call and reports DAL_SUCCESS, or DAL_FAIL
        /// when the insert fails.
        /// </summary>
        private int RecordCallDetails(
        string sTelNum, 
        string sStartTime, 
        string sEndTime, 
        string sLength, 
        string sTermStatus, 
        string sChannel,
        string sNumberOfEnquiries,
        string sRecordID,
        string sExtendedTermInfo,
        string sAgentExtension,
        string sRingTime)
        {
            try
            {
				// Logs the statement with values pasted in, for reading in the log; the statement
				// actually run below binds them as parameters.
				LogMessage(iChannelDAL, __LINE__, LF_INFO, "INSERT INTO CallRecords (TelNumberDialed,CallStartTime,CallEndTime,CallLength,CallTermStatus,CallChannel,NumberOfEnquiries,CallRecordID,ExtendedTermInfo) VALUES ('" +
			        sTelNum + "','" +
			        sStartTime + "','" +
			        sEndTime + "'," +
			        sLength + ",'" +
				    sTermStatus + "'," +
			        sChannel + "," +
			        sNumberOfEnquiries + "," +
			        sRecordID + ",'" +
                    sExtendedTermInfo + "','" +
                    sAgentExtension + "'," +
                    sRingTime + ")", bDebugDB);
	
		        // DataAccess returns null only when an insert or update fails, and a non-null,
		        // empty DataSet when it succeeds, so null is the failure test.
		        if (DataAccess("INSERT INTO CallRecords (TelNumberDialed,CallStartTime,CallEndTime,CallLength,CallTermStatus,CallChannel,NumberOfEnquiries,CallRecordID,ExtendedTermInfo,AgentExtension,WringTime) VALUES (" +
                    "@TelNum,@StartTime,@EndTime,@Length,@TermStatus,@Channel,@NumberOfEnquiries,@RecordID,@ExtendedTermInfo,@AgentExtension,@WringTime)", DAL_UPDATEINSERT, DAL_LOCALDB,
                    new SQLiteParameter("@TelNum", sTelNum),
                    new SQLiteParameter("@StartTime", sStartTime),
                    new SQLiteParameter("@EndTime", sEndTime),
                    new SQLiteParameter("@Length", sLength),
                    new SQLiteParameter("@TermStatus", sTermStatus),
                    new SQLiteParameter("@Channel", sChannel),
                    new SQLiteParameter("@NumberOfEnquiries", sNumberOfEnquiries),
                    new SQLiteParameter("@RecordID", sRecordID),
                    new SQLiteParameter("@ExtendedTermInfo", sExtendedTermInfo),
                    new SQLiteParameter("@AgentExtension", sAgentExtension),
                    new SQLiteParameter("@WringTime", sRingTime)) == null)
                    return DAL_FAIL;

                return DAL_SUCCESS;
            }
            catch (Exception)
            {
                return DAL_FAIL;
            }
		}			

        /// <summary>
        /// Records the outcome of one AIS record's call; busy and temporarily-unavailable results
        /// on a record never processed before leave it marked unprocessed.
        /// </summary>
        private int UpdateAISRecord(string sRecordId, string sRecordProcessed, string sProcessedDateTime, string sResult, string sASRText, string sCallSystemStatus, string sExtendedTermInfo)
        {
            try
            {
                // Compares only the first 21 characters, exactly the length of the busy status
                // text, so trailing text after it still matches.
                if (string.Compare(sExtendedTermInfo, 0, "SIP/2.0 486 Busy Here", 0, 21) == 0)
                {

                    DataTable dtoTable;
                    // A row here means ProcessedDateTime was still NULL, so the record had no
                    // earlier result; a failed query gives zero rows and leaves sRecordProcessed
                    // as passed.
                    dtoTable = DataAccess("SELECT ProcessedDateTime FROM AISRecords WHERE id=@RecordId AND ProcessedDateTime IS NULL", DAL_SELECT, DAL_LOCALDB, new SQLiteParameter("@RecordId", sRecordId)).Tables["dsRecords"];
                    if (dtoTable.Rows.Count > 0)
                    {
                        // Setting RecordProcessed to 0 keeps the record eligible for another
                        // attempt instead of closing it after a busy result.
                        sRecordProcessed = "0";
                    }

                }

                // Same test over 35 characters, the length of the 480 status text, with the same
                // effect on never-processed records.
                if (string.Compare(sExtendedTermInfo, 0, "SIP/2.0 480 Temporarily Unavailable", 0, 35) == 0)
                {

                    DataTable dtoTable;
                    dtoTable = DataAccess("SELECT ProcessedDateTime FROM AISRecords WHERE id=@RecordId AND ProcessedDateTime IS NULL", DAL_SELECT, DAL_LOCALDB, new SQLiteParameter("@RecordId", sRecordId)).Tables["dsRecords"];
                    if (dtoTable.Rows.Count > 0)
                    {
                        sRecordProcessed = "0";
                    }

                }

                LogMessage(iChannelDAL, __LINE__, LF_INFO, "UPDATE AISRecords SET RecordProcessed=" + sRecordProcessed +
                    ",ProcessedDateTime='" + sProcessedDateTime + 
                    "',Result=" + sResult + 
                    ",ASRText='" + sASRText + 
                    "',CallSystemStatus='" + sCallSystemStatus + 
                    "',ExtendedTermInfo='" + sExtendedTermInfo + 
                    "' WHERE Id=" + sRecordId + " AND WaitDays IS NULL", bDebugDB);

                // Rows with a WaitDays value are excluded by the WHERE clause and stay unchanged.
                DataAccess("UPDATE AISRecords SET RecordProcessed=@RecordProcessed" +
                    ",ProcessedDateTime=@ProcessedDateTime" +
                    ",Result=@Result" +
                    ",ASRText=@ASRText" +
                    ",CallSystemStatus=@CallSystemStatus" +
                    ",ExtendedTermInfo=@ExtendedTermInfo" +
                    " WHERE Id=@RecordId AND WaitDays IS NULL", DAL_UPDATEINSERT, DAL_LOCALDB,
                    new SQLiteParameter("@RecordProcessed", sRecordProcessed),
                    new SQLiteParameter("@ProcessedDateTime", sProcessedDateTime),
                    new SQLiteParameter("@Result", sResult),
                    new SQLiteParameter("@ASRText", sASRText),
                    new SQLiteParameter("@CallSystemStatus", sCallSystemStatus),
                    new SQLiteParameter("@ExtendedTermInfo", sExtendedTermInfo),
                    new SQLiteParameter("@RecordId", sRecordId));

                // The DataAccess result is not examined, so a failed update still yields
                // DAL_SUCCESS; DAL_FAIL comes only from an exception raised in this method, such
                // as from the lookup queries.
                return DAL_SUCCESS;
            }
            catch (Exception)
            {
                return DAL_FAIL;
            }
        }

        /// <summary>
        /// Changes the termination status of every CallRecords row with the given CallRecordID.
        /// </summary>
        private int UpdateCallRecord(string sRecordId, string sCallTermStatus)
        {
            try
            {
                DataAccess("UPDATE CallRecords SET CallTermStatus=@CallTermStatus WHERE CallRecordID=@RecordId", DAL_UPDATEINSERT, DAL_LOCALDB,
                    new SQLiteParameter("@CallTermStatus", sCallTermStatus),
                    new SQLiteParameter("@RecordId", sRecordId));

                return DAL_SUCCESS;
            }
            catch (Exception ex)
            {
                // Errors are logged to the database channel's file before DAL_FAIL is returned.
                LogMessage(iChannelDAL, __LINE__, LF_ERROR, ex.ToString(), bDebugDB);
                return DAL_FAIL;
            }
        }

        /// <summary>
        /// Convenience overload for statements with no parameters; it passes an empty array so the
        /// main overload adds none.
        /// </summary>
        public DataSet DataAccess(string sQueryString, int iTypeOfAccess, int iLocalRemoteDB)
        {
            return DataAccess(sQueryString, iTypeOfAccess, iLocalRemoteDB, new SQLiteParameter[0]);
        }

        /// <summary>
        /// Runs one statement against the local SQLite file: DAL_SELECT fills and returns a DataSet
        /// with table dsRecords, DAL_UPDATEINSERT executes and returns an empty DataSet; any other
        /// type only opens and closes the connection.
        /// </summary>
        public DataSet DataAccess(string sQueryString, int iTypeOfAccess, int iLocalRemoteDB, params SQLiteParameter[] arrParameters)
        {
            string sDBConnectionString = "";
            DataSet dsReturn = new DataSet();
            SQLiteConnection sqlite_conn = null;
            // Progress marker written into the error log, so a failure shows which step it
            // reached, e.g. 3 while opening the connection or 52 while filling.
            int iPointer = 0;

            try
            {
                iPointer = 1;
                // When sMyIPAddress equals this one fixed address, the database file is read from
                // the current directory instead of ApplicationData.
                if (String.Compare(sMyIPAddress, "203.0.113.24") == 0)
                {
                    sDBConnectionString = Directory.GetCurrentDirectory() + "\\SAAD.db"; // debugging
                }
                else
                {
                    sDBConnectionString = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\SAAD.db";
                }

                iPointer = 2;

                // New=False opens an existing file, and datetimeformat=CurrentCulture makes date
                // columns follow the machine's culture settings.
                sqlite_conn = new SQLiteConnection("Data Source=" + sDBConnectionString + ";Version=3;New=False;Compress=True;datetimeformat=CurrentCulture;");

                iPointer = 3;
                sqlite_conn.Open();
                iPointer = 4;

                if (iTypeOfAccess == DAL_SELECT)
                {
                    iPointer = 5;
                    SQLiteDataAdapter ad = new SQLiteDataAdapter(sQueryString, sqlite_conn);
                    // Parameter names must match the @ placeholders in sQueryString; unmatched
                    // placeholders bind as NULL.
                    ad.SelectCommand.Parameters.AddRange(arrParameters);
                     
                    iPointer = 51;
                    dsReturn = new DataSet();
                    iPointer = 52;
                    // Every caller reads results through the table name dsRecords, so this name
                    // has to stay the same.
                    ad.Fill(dsReturn, "dsRecords");
                    iPointer = 53;
                }
                else if (iTypeOfAccess == DAL_UPDATEINSERT)
                {
                   
                    iPointer = 6;
                    SQLiteCommand mycommand = sqlite_conn.CreateCommand();
                    mycommand.CommandText = sQueryString;
                    mycommand.Parameters.AddRange(arrParameters);
                    // The affected-row count is discarded; an update that matches no row still
                    // counts as success.
                    mycommand.ExecuteNonQuery();
                }

                iPointer = 7;
                // Each call opens and closes its own connection, so no connection or transaction
                // state carries between calls.
                sqlite_conn.Close();

                bRecordUpdatedOK = true;
                return dsReturn;
            }
            catch (Exception exs)
            {
                LogMessage(iChannelDAL, __LINE__, LF_ERROR, "DataAccess(" + iPointer + ")[" + sQueryString + "]:" + exs.ToString(), bDebugDB);
                // Closes the connection if it was created, whether or not it got as far as
                // opening.
                if (sqlite_conn != null)
                    sqlite_conn.Close();
                // A failed SELECT hands back an empty dsRecords table, so its callers find no rows;
                // a failed update or insert returns null.
                if (iTypeOfAccess != DAL_SELECT)
                    return null;
                dsReturn = new DataSet();
                dsReturn.Tables.Add("dsRecords");
                return dsReturn;
            }
        }

        /// <summary>
        /// Replaces each agent-screen label with the text stored in the first AgentInterfaceLabels
        /// row; empty or NULL columns keep the built-in label.
        /// </summary>
        private void ShowAgentInterfaceLabelsFromDB()
        {
            DataSet dsLabels = new DataSet();

            // A failed query returns an empty dsRecords table, so the row check below leaves every
            // label unchanged.
            dsLabels = DataAccess("SELECT * FROM AgentInterfaceLabels", DAL_SELECT, 0);
            if (dsLabels.Tables["dsRecords"].Rows.Count > 0)
            {
                // DBNull converts to an empty string, so a NULL column is skipped like an empty
                // one.
                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["RecordID"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtID, dsLabels.Tables["dsRecords"].Rows[0]["RecordID"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["CallerID"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCallerID, dsLabels.Tables["dsRecords"].Rows[0]["CallerID"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["CampaignID"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCampaign, dsLabels.Tables["dsRecords"].Rows[0]["CampaignID"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["FirstName"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtFirstName, dsLabels.Tables["dsRecords"].Rows[0]["FirstName"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["LastName"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtLastName, dsLabels.Tables["dsRecords"].Rows[0]["LastName"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Email"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtEmail, dsLabels.Tables["dsRecords"].Rows[0]["Email"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Address1"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtAddress1, dsLabels.Tables["dsRecords"].Rows[0]["Address1"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Address2"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtAddress2, dsLabels.Tables["dsRecords"].Rows[0]["Address2"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["City"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCity, dsLabels.Tables["dsRecords"].Rows[0]["City"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["State"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtState, dsLabels.Tables["dsRecords"].Rows[0]["State"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["PostalCodeZip"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtPostalCode, dsLabels.Tables["dsRecords"].Rows[0]["PostalCodeZip"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Company"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCompany, dsLabels.Tables["dsRecords"].Rows[0]["Company"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["TrackingID"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtTrackingID, dsLabels.Tables["dsRecords"].Rows[0]["TrackingID"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Custom1"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCustom1, dsLabels.Tables["dsRecords"].Rows[0]["Custom1"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Custom2"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCustom2, dsLabels.Tables["dsRecords"].Rows[0]["Custom2"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Custom3"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCustom3, dsLabels.Tables["dsRecords"].Rows[0]["Custom3"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Custom4"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCustom4, dsLabels.Tables["dsRecords"].Rows[0]["Custom4"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Custom5"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCustom5, dsLabels.Tables["dsRecords"].Rows[0]["Custom5"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Custom6"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtCustom6, dsLabels.Tables["dsRecords"].Rows[0]["Custom6"].ToString());
                }

                if (String.Compare(dsLabels.Tables["dsRecords"].Rows[0]["Comments"].ToString(), "") != 0)
                {
                    ShowCustomLabelsNormal(txtComments, dsLabels.Tables["dsRecords"].Rows[0]["Comments"].ToString());
                }
            }
        }


        /// <summary>
        /// Reloads the CallLists grid while keeping the user's scroll position and selected row.
        /// </summary>
        private void CallListRecords()
        {
            int iPointer = 0;
            try
            {
                int iLastSelectedRow = 0;
                DataSet dsCallLists = new DataSet();
                int iScrollBarPosition = 0;
                // Read before rebinding, because changing DataSource resets the grid's scroll
                // position and selection.
                iScrollBarPosition = dgvCallLists.FirstDisplayedScrollingRowIndex;
                iPointer = 1;

                if (dgvCallLists.SelectedRows.Count >= 1)
                {
                    iPointer = 2;
                    iLastSelectedRow = dgvCallLists.SelectedRows[0].Index;
                }

                iPointer = 3;
                dsCallLists = DataAccess("Select * FROM CallLists", DAL_SELECT, DAL_LOCALDB);

                iPointer = 4;
                // With no rows the grid keeps its previous DataSource and contents.
                if (dsCallLists.Tables["dsRecords"].Rows.Count >= 1)
                {
                    iPointer = 5;
                    dgvCallLists.DataSource = dsCallLists.Tables[0];

                    iPointer = 6;
                    dgvCallLists.Rows[0].Selected = true;

                    iPointer = 7;
                    // If the list shrank below the saved index this throws, the catch swallows it,
                    // and the scroll position is not restored.
                    dgvCallLists.Rows[iLastSelectedRow].Selected = true;

                    iPointer = 8;
                }
                iPointer = 9;
                dgvCallLists.FirstDisplayedScrollingRowIndex = iScrollBarPosition;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Rebuilds both disposition drop-downs: fixed entries first, then each Description from
        /// the Dispositions table in query order.
        /// </summary>
        private void LoadDispositions()
        {
            DataSet dsDispositions = new DataSet();

            cbDisposition.Items.Clear();
            cbSelectDisposition.Items.Clear();
            cbDisposition.Items.Add("NOT SET");
            cbSelectDisposition.Items.Add("Add To Do Not Call List");
            // Exact, case-sensitive match on Yes; the field holds a registry value only after
            // Get3CXAndApplicationSettings has run.
            if(String.Compare(sAppointmentReminder,"Yes")==0)
            {
                cbSelectDisposition.Items.Add("Changed Appointment");
            }

            dsDispositions = DataAccess("Select Description FROM Dispositions", DAL_SELECT, DAL_LOCALDB);
            if (dsDispositions.Tables["dsRecords"].Rows.Count >= 1)
            {
                for (int i = 0; i < dsDispositions.Tables["dsRecords"].Rows.Count; i++)
                {
                    cbDisposition.Items.Add(dsDispositions.Tables["dsRecords"].Rows[i]["Description"].ToString());
                    cbSelectDisposition.Items.Add(dsDispositions.Tables["dsRecords"].Rows[i]["Description"].ToString());
                }
            }
        }

        /// <summary>
        /// Returns the hardware address of the first adapter that is up, as hex digits without
        /// separators, or an empty string on error.
        /// </summary>
        private string GetMacAddress()
        {
            try
            {
                string macAddress = string.Empty;

                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {

                    if (adapter.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    // An adapter with no hardware address, such as loopback, adds nothing, and the
                    // break still ends the search with an empty result.
                    macAddress += adapter.GetPhysicalAddress().ToString();
                    break;
                }

                return macAddress;
            }
            catch (Exception exs)
            {
                MessageBox.Show(this, "Error[" + exs.ToString() + "].", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return "";
            }
        }

        /// <summary>
        /// Loads phone-system and application settings from the current user's registry key,
        /// creating the key if it is missing.
        /// </summary>
        private void Get3CXAndApplicationSettings()
        {
            RegistryKey myKey = Registry.CurrentUser.CreateSubKey("PrileDorWindowsDesktopAutoDialer");

            // A new, empty key has no values, so on first start every field keeps its default.
            if (myKey.ValueCount >= 1)
            {
                // Each value in this block must exist once any value does: GetValue returns null
                // for a missing name, and ToString on it throws out of this method before the key
                // is closed.
                sPhoneSystemIPAddress = myKey.GetValue("PhoneSystemIPDomain").ToString();
                txtPhoneSystemIPDomain.Text = sPhoneSystemIPAddress;
                sAgentExtension = myKey.GetValue("AgentExtension").ToString();
                sDialerExtension = myKey.GetValue("DialerExtension").ToString();
                sDialerUsername = myKey.GetValue("DialersUsername").ToString();
                sDialerPassword = myKey.GetValue("DialersDialerPassword").ToString();
                sOriginatingCallerID = myKey.GetValue("OriginatingCallerID").ToString();
                sTextToSpeechMessage = myKey.GetValue("TTSstring").ToString();
                sTTSMessage = myKey.GetValue("DisconnectAfterMessage").ToString();
                sKeyTones = myKey.GetValue("SendKeyTones").ToString();
                txtStatus.Text = myKey.GetValue("Status").ToString();
                sAspectRatio = myKey.GetValue("AspectRatio").ToString();
                sSimChannels = myKey.GetValue("SimChannels").ToString();

                try
                {
                // Missing appointment values fall back to No and an empty day count; if the first
                // is missing, the second is not read.
                sAppointmentReminder = myKey.GetValue("AppointmentReminder").ToString();
                sCallDaysBeforeAppointment= myKey.GetValue("CallDaysBeforeAppointment").ToString();
                }
                catch (Exception)
                {
                    sAppointmentReminder = "No";
                    sCallDaysBeforeAppointment = "";
                }

                try
                {
                // A missing TTSVoice also skips ExternalIPAddress, and both keep their earlier
                // values.
                sTTSVoice = myKey.GetValue("TTSVoice").ToString();
                sExternalIPAddress = myKey.GetValue("ExternalIPAddress").ToString();
                }
                catch (Exception)
                {

                }
            }
            myKey.Close();        
        }

        /// <summary>
        /// Builds up m_AppendedSQLString; callers clear it first so text from an earlier statement
        /// is not carried over.
        /// </summary>
        private void AppendToSQLString(string sAppendString)
        {
            m_AppendedSQLString = m_AppendedSQLString + sAppendString;
        }

        /// <summary>
        /// Adds the AppointmentDateTime column to AISRecords when the table lacks it.
        /// </summary>
        private void CheckAndCreateAppointmentDateTime()
        {
            DataSet dsCheckColumns = new DataSet();
            Boolean bLocalAppointmentColumnFound = false;

            dsCheckColumns = DataAccess("PRAGMA table_info(AISRecords)", DAL_SELECT, DAL_LOCALDB);
            if (dsCheckColumns.Tables["dsRecords"].Rows.Count >= 1)
            {
                for (int i = 0; i < dsCheckColumns.Tables["dsRecords"].Rows.Count; i++)
                {
                    if(String.Compare(dsCheckColumns.Tables["dsRecords"].Rows[i]["name"].ToString(),"AppointmentDateTime")==0)
                    {
                        bLocalAppointmentColumnFound=  true;
                    }
                }
            }

            if (!bLocalAppointmentColumnFound)
            {
                m_AppendedSQLString = "";
                AppendToSQLString("ALTER TABLE AISRecords ADD AppointmentDateTime TEXT NULL");
                DataAccess(m_AppendedSQLString, DAL_SELECT, DAL_LOCALDB);
            }
        }

        /// <summary>
        /// Encrypts the UTF-16 bytes of text with DES using the shared key and iv, and returns
        /// Base64; an 8-character string gives 16 bytes, padded to 24, which becomes 32 Base64
        /// characters.
        /// </summary>
        private string EnCrypt(string text) // DES Encryption
        {
            SymmetricAlgorithm algorithm = DES.Create();
            ICryptoTransform transform = algorithm.CreateEncryptor(key, iv);
            byte[] inputbuffer = Encoding.Unicode.GetBytes(text);
            byte[] outputBuffer = transform.TransformFinalBlock(inputbuffer, 0, inputbuffer.Length);
            return Convert.ToBase64String(outputBuffer);
        }

        /// <summary>
        /// Reverses EnCrypt; an empty input returns an empty string without touching DES, while
        /// invalid Base64 or padding throws to the caller.
        /// </summary>
        private string Decrypt(string text) // DES Decryption
        {
            if (String.Compare(text, "") == 0) return "";

            SymmetricAlgorithm algorithm = DES.Create();
            ICryptoTransform transform = algorithm.CreateDecryptor(key, iv);
            byte[] inputbuffer = Convert.FromBase64String(text);
            byte[] outputBuffer = transform.TransformFinalBlock(inputbuffer, 0, inputbuffer.Length);
            return Encoding.Unicode.GetString(outputBuffer);
        }

        /// <summary>
        /// Keeps the trial start date in the SerialInfo value under the current user's Environment
        /// key.
        /// </summary>
        private void SetTrialStartDate()
        {
            RegistryKey myKey = Registry.CurrentUser.CreateSubKey("Environment");

            try
            {
                // An existing value is loaded still encrypted; a missing value makes GetValue
                // return null, and ToString throws into the catch.
                sTrialStartDate = myKey.GetValue("SerialInfo").ToString();
            }
            catch (Exception)
            {
                // Stores today's date as month/day/year without leading zeros, encrypted;
                // sTrialStartDate is left unchanged on this first run.
                myKey.SetValue("SerialInfo", EnCrypt(System.DateTime.Now.Month.ToString() + "/" + System.DateTime.Now.Day.ToString() + "/" + System.DateTime.Now.Year.ToString()));
            }

            myKey.Close();
        }

        /// <summary>
        /// Returns the address of the first Ethernet or Wi-Fi adapter that has a hardware address,
        /// whether connected or not, or null after telling the user none was found.
        /// </summary>
        private string GetMACAddress()
        {
            Boolean bEthernetOrWifiFound = false;
            IPGlobalProperties adapterProperties = IPGlobalProperties.GetIPGlobalProperties();

            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface netAdapter in nics)
            {
                // An empty address string rules out adapters without hardware, such as loopback or
                // tunnels.
                if (String.Compare(netAdapter.GetPhysicalAddress().ToString(),"")!=0)
                {
                    if ((String.Compare(netAdapter.NetworkInterfaceType.ToString(),"Ethernet")==0)||(String.Compare(netAdapter.NetworkInterfaceType.ToString(),"Wireless80211")==0))
                    {
                        bEthernetOrWifiFound = true;
                        return netAdapter.GetPhysicalAddress().ToString();
                    }
                }
            }

            if (!bEthernetOrWifiFound)
            {
                MessageBox.Show(this, "Windows Desktop Auto Dialer was unable to find a valid network connection. Please enable your current network connection and make sure it is connected to the Internet. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return null;
        }

        /// <summary>
        /// True only when the decrypted key carries this machine's Ethernet or Wi-Fi address
        /// between index 3 and its first closing bracket.
        /// </summary>
        private bool CheckProductionKeyMatchesMACAddress(string sProductionKey)
        {
            string sMACAddress = "";

            try
            {
                if (String.Compare(sProductionKey, "") != 0)
                {
                    // If the first ] is at index 15, the 12 characters at indexes 3 to 14 are
                    // compared; a key with no ] gives a negative length, which throws into the
                    // catch and returns false.
                    sMACAddress = sProductionKey.Substring(3, sProductionKey.IndexOf("]") - 3);
                    // A null result from GetMACAddress never compares equal, so a machine without
                    // an Ethernet or Wi-Fi adapter is never licensed.
                    if (String.Compare(GetMACAddress(), sMACAddress) == 0)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception exs)
            {
                MessageBox.Show(this, "Exception [" + exs.ToString() + "]", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// Sets bProductionVersion from the stored, encrypted production key and renames the window
        /// title when the key matches this machine.
        /// </summary>
        private void IsThisAProductionVersion()
        {
            string sEncryptedProductionKey = "";
            string sDecryptedProductionKey = "";

            try
            {
                RegistryKey myKey = Registry.CurrentUser.CreateSubKey("PrileDorWindowsDesktopAutoDialer");
                // A missing ProductionKey throws into the empty catch and leaves the key empty,
                // which Decrypt and the check below turn into false.
                sEncryptedProductionKey = myKey.GetValue("ProductionKey").ToString();
                myKey.Close();
            }
            catch (Exception)
            {

            }

            sDecryptedProductionKey = Decrypt(sEncryptedProductionKey);

            bProductionVersion = CheckProductionKeyMatchesMACAddress(sDecryptedProductionKey);
            if (bProductionVersion)
            {
                // Only the Free Trial part of the title changes; a title without that text stays
                // as it is.
                this.Text = this.Text.Replace("Free Trial", "Production Version");
            }
        }
    }
}
