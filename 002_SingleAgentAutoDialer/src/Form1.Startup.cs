/*
 * Runs the main form's startup and the handlers that keep its agent screen in step with the local
 * database. At first display the form either walks the user through setup or loads saved settings,
 * depending on how many values the per-user registry key holds. It then checks the trial cutoff,
 * creates the data folders and loads the field captions from the AgentInterfaceLabels table,
 * seeding that table when it is empty. Finally it fills the call lists, starts the timers,
 * registers with SIP and draws the graph. Later handlers edit those captions, refresh call-list
 * progress, fill the record fields from AISRecords and hand out channel numbers from a slot array.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Speech.Synthesis;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using System.Timers;
using System.Windows.Forms.DataVisualization.Charting;

namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs once, when the form first appears, so the dialogs opened here have a visible owner.
        /// Order matters: bProductionVersion is tested after IsThisAProductionVersion, and settings
        /// such as sAppointmentReminder are tested after Get3CXAndApplicationSettings. Setup must
        /// also finish before the timers and SIP registration start.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            IsThisAProductionVersion();  //check regiestry and see if we are free or dev or paid (Production version)

            // RegistryObject is opened and closed here if used after this needs created again in whatever function needs it.
             RegistryKey RegistryObject = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("PrileDorWindowsDesktopAutoDialer");
             // CreateSubKey opens the key, or creates it empty if it is missing. On a fresh
             // machine it has 0 values and goes to QuickConfigure. More than nine values is taken
             // as an already configured install, whose settings are read directly.
             if (RegistryObject.ValueCount > 9)
             {
                 Get3CXAndApplicationSettings();

                 if (bProductionVersion == false)
                 {
                     // A copy not flagged as production whose sAspectRatio is exactly "5" is
                     // handled as an expired trial. Dialing is stopped through the Stop button's
                     // own handler and the start and import buttons are disabled. The purchase
                     // dialog is modal, so startup only continues once it closes.
                     if (String.Compare(sAspectRatio, "5") == 0)  // 5 is expired trial please buy
                     {
                         //disable dialing?? If free/trial and sAspectRatio =5 then expired...stop dialing and make the user buy.
                         bStopDialing_Click(sender, e);
                         bStartDialing.Enabled = false;
                         bImportCallList.Enabled = false;
                         MessageBox.Show(this, "PrileDor Free/Trial Windows Desktop Auto Dialer (WDAD) has expired, please buy a licensed version. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                         PurchaseDialer oPurchaseDialerObject = new PurchaseDialer();
                         oPurchaseDialerObject.ShowDialog();
                     }
                 }
             }
             else
             {
                 QuickConfigure oQuickConfigure = new QuickConfigure();
                 oQuickConfigure.ShowDialog();  //new quick start information to walk the user through install and config

                 // The user did not finish setup. SIP unregistering is flagged, the key is closed
                 // and the form is closed. The return keeps the rest of startup from running on a
                 // closing form.
                 if (oQuickConfigure.bGoodToGo == false)
                 {
                     //Close this down, had to be a cancel or close somehow
                     oCSIPRegisterObject.bUnRegister = true;
                     RegistryObject.Close();
                     this.Close();
                     return;
                 }
                 else
                 {
                     // Support mode leaves the form open with dialing disabled. It returns before
                     // the folders, captions, timers, SIP registration and graph are set up, so
                     // none of those exist in this mode.
                     if (oQuickConfigure.bSupportModeQS == true)
                     {
                         txtStatus.Text = "SUPPORT MODE";
                         bStartDialing.Enabled = false;  //disable starting to dial
                         RegistryObject.Close();
                         return;
                     }
                     else
                     {
                         // Help is opened modeless with Show, so startup carries on while it stays
                         // open. The settings are read only after the configuration dialog has
                         // closed.
                         Help oHelpObject = new Help();
                         oHelpObject.Show();

                         Get3CXAndApplicationSettings();
                     }
                 }
             }
             // The early returns above close the key themselves.
             RegistryObject.Close();

             // Calling the tick handler directly runs the check now instead of after the timer's
             // first interval. The sender and event arguments are passed through unchanged.
             if (bProductionVersion == false)  //is it flagged as a paid version
             {
                 tmrCheckTrialStartDate_Tick(sender, e);  // the expiry check the timer repeats hourly
             }  

             // The three folders sit under the user's roaming application data folder.
             // CreateDirectory also creates any missing parent folders, so the shared parent needs
             // no separate step.
             if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "PrileDor\\Prompts"))
             {
                 Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "PrileDor\\Prompts");
             }

             if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "PrileDor\\Recordings"))
             {
                 Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "PrileDor\\Recordings");
             }

             if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "PrileDor\\SIPMessages"))
             {
                 Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "PrileDor\\SIPMessages");
             }

             oGlobalOutboundBelraVioObject.StartPrimaryMediaTimer();

             // If no usable adapter is found, the user sees a message and sMyIPAddress is set to
             // "". Startup still continues after that.
             sMyIPAddress = ReturnLocalIPAddress();   //get my ip address and store it

             //start loading in agent interface text or values 
             DataSet ds = new System.Data.DataSet();
             // Results are read from the table named "dsRecords" in the returned DataSet. Only the
             // first row of AgentInterfaceLabels is ever used.
             ds = DataAccess("SELECT * FROM AgentInterfaceLabels", DAL_SELECT, 0);

             // With no row yet, the default captions are shown and the same strings are inserted
             // as one row, so later starts take the else branch. The captions passed to
             // ShowCustomLabelsNormal must match the values in the INSERT, or the first run will
             // show different text from later runs.
             if (ds.Tables["dsRecords"].Rows.Count < 1)  //need to create the record
             {
                 ShowCustomLabelsNormal(txtID, "Record ID:");
                 ShowCustomLabelsNormal(txtCallerID, "Caller ID:");
                 ShowCustomLabelsNormal(txtCampaign, "Campaign:");
                 ShowCustomLabelsNormal(txtFirstName, "First Name:");
                 ShowCustomLabelsNormal(txtLastName, "Last Name:");
                 ShowCustomLabelsNormal(txtEmail, "Email:");
                 ShowCustomLabelsNormal(txtAddress1, "Address 1:");
                 ShowCustomLabelsNormal(txtAddress2, "Address 2:");
                 ShowCustomLabelsNormal(txtCity, "City:");
                 ShowCustomLabelsNormal(txtState, "State:");
                 ShowCustomLabelsNormal(txtPostalCode, "Postal Cosde/Zip:");
                 ShowCustomLabelsNormal(txtCompany, "Company:");
                 ShowCustomLabelsNormal(txtTrackingID, "Tracking ID:");
                 ShowCustomLabelsNormal(txtCustom1, "Product:");
                 ShowCustomLabelsNormal(txtCustom2, "Category:");
                 ShowCustomLabelsNormal(txtCustom3, "Service:");
                 ShowCustomLabelsNormal(txtCustom4, "Type:");
                 ShowCustomLabelsNormal(txtCustom5, "Process:");
                 ShowCustomLabelsNormal(txtCustom6, "Amount:");
                 ShowCustomLabelsNormal(txtComments, "Comments:");


                 //default label titles
                 DataAccess("INSERT INTO AgentInterfaceLabels (RecordID, CallerID, CampaignID, FirstName, LastName, Email, Address1, Address2, City, State, PostalCodeZip, Company, TrackingID, Custom1, Custom2, Custom3, Custom4, Custom5, Custom6, Comments) VALUES ('Record ID:', 'Caller ID:', 'Campaign:', 'First Name:', 'Last Name:','Email:','Address 1:','Address 2:','City:','State:','Postal Cosde/Zip:','Company:','Tracking ID:','Product:','Category:','Service:','Type:','Process:','Amount:','Comments:')", DAL_UPDATEINSERT, 0);
             }
             else
             {
                 // A stored caption replaces the textbox text only when it is non-empty. ToString
                 // on a NULL column gives "", so NULL and empty both leave the textbox with the
                 // text set in the designer. The same rule repeats for all twenty columns.
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["RecordID"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtID, ds.Tables["dsRecords"].Rows[0]["RecordID"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["CallerID"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCallerID, ds.Tables["dsRecords"].Rows[0]["CallerID"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["CampaignID"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCampaign, ds.Tables["dsRecords"].Rows[0]["CampaignID"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["FirstName"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtFirstName, ds.Tables["dsRecords"].Rows[0]["FirstName"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["LastName"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtLastName, ds.Tables["dsRecords"].Rows[0]["LastName"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Email"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtEmail, ds.Tables["dsRecords"].Rows[0]["Email"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Address1"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtAddress1, ds.Tables["dsRecords"].Rows[0]["Address1"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Address2"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtAddress2, ds.Tables["dsRecords"].Rows[0]["Address2"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["City"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCity, ds.Tables["dsRecords"].Rows[0]["City"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["State"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtState, ds.Tables["dsRecords"].Rows[0]["State"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["PostalCodeZip"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtPostalCode, ds.Tables["dsRecords"].Rows[0]["PostalCodeZip"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Company"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCompany, ds.Tables["dsRecords"].Rows[0]["Company"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["TrackingID"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtTrackingID, ds.Tables["dsRecords"].Rows[0]["TrackingID"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Custom1"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCustom1, ds.Tables["dsRecords"].Rows[0]["Custom1"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Custom2"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCustom2, ds.Tables["dsRecords"].Rows[0]["Custom2"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Custom3"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCustom3, ds.Tables["dsRecords"].Rows[0]["Custom3"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Custom4"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCustom4, ds.Tables["dsRecords"].Rows[0]["Custom4"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Custom5"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCustom5, ds.Tables["dsRecords"].Rows[0]["Custom5"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Custom6"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtCustom6, ds.Tables["dsRecords"].Rows[0]["Custom6"].ToString()); }
                 if (String.Compare(ds.Tables["dsRecords"].Rows[0]["Comments"].ToString(), "") != 0) { ShowCustomLabelsNormal(txtComments, ds.Tables["dsRecords"].Rows[0]["Comments"].ToString()); }
             }


             //For Disp Buttons, load them in
             LoadDispositions();

             // The comparison is case-sensitive, so only "Yes" shows the appointment controls. The
             // picker then uses a 12-hour clock with an AM/PM marker.
             if (String.Compare(sAppointmentReminder, "Yes") == 0)
             {
                 dateTimePickerAppointment.Format = DateTimePickerFormat.Custom;
                 dateTimePickerAppointment.CustomFormat = "MM/dd/yyyy hh:mm tt";
                 lblAppointment.Visible = true;
                 txtFCurrentAppointment.Visible = true;
                 dateTimePickerAppointment.Visible = true;
             }

             // The call lists are filled once now. The refresh timer then keeps the progress
             // counts and the grid current.
             CallListRecords();
             tmrRefreshCallLists.Enabled = true;
             tmrChannelStatus.Enabled = true;

             // The hourly trial timer runs only for a copy not flagged as production. Otherwise it
             // is switched off explicitly.
             if (bProductionVersion == false)  //turn on production version true or false check
             {
                 tmrCheckTrialStartDate.Enabled = true;
             }
             else
             {
                 tmrCheckTrialStartDate.Enabled = false;
             }

             // Registration is attempted once here, and tmrRegister is started right after it.
             RegisterWithSIPClient();  
             tmrRegister.Enabled = true;


             //Real-time graph to track call time vs records processed
             SetupGraphNoAnswerVSTransfer();
             // Drawing once here means the graph is not empty until the first tick of
             // tmrGraphCallRecords.
             GraphNoAnswerVSTransfer();  //call one time at load...
             tmrGraphCallRecords.Enabled = true;


             // These two setup steps run last, after registration and the timers have started.
             IfNeededCreateChannelStatusRecords();  //create our ChannelStatus record if needed

             CheckAndCreateAppointmentDateTime();  //if the column AppointmentDateTime dont exist in DB make it.
        }

        /// <summary>
        /// The trial expiry check: made at start for a copy not flagged as production, and
        /// repeated hourly while the program runs.
        /// </summary>
        private void tmrCheckTrialStartDate_Tick(object sender, EventArgs e)
        {
            // CompDates is positive only when the current local time is strictly later than this
            // fixed cutoff. Equal or earlier times take the else branch.
            DateTime oExpireDateTime = new DateTime(2017, 11, 15, 1, 0, 0);
            int CompDates = DateTime.Compare(DateTime.Now, oExpireDateTime);

            if (CompDates > 0)  //trial verion, let's do the expired checking for it
            {
                // Writing "5" to AspectRatio in the same per-user key records the expired state
                // there. "5" is the same string Form1_Shown compares sAspectRatio with.
                RegistryKey EditRegKey;
                EditRegKey = Registry.CurrentUser.CreateSubKey("PrileDorWindowsDesktopAutoDialer");
                EditRegKey.SetValue("AspectRatio", "5");
                EditRegKey.Close();

                //disable dialing?? If free/trial and sAspectRatio =5 then expired...stop dialing and make the user buy.
                bStopDialing_Click(sender, e);
                bStartDialing.Enabled = false;
                bImportCallList.Enabled = false;
                MessageBox.Show(this, "PrileDor Free/Trial Windows Desktop Auto Dialer (WDAD) has expired, please buy a licensed version. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                PurchaseDialer oPurchaseDialerObject = new PurchaseDialer();
                oPurchaseDialerObject.ShowDialog();
            }
            else
            {
                SetTrialStartDate(); // we are free/trial and SetTrialStart is wrong, let's set the trial start date correctly so software works as designed
            }
        }

        /// <summary>
        /// Handle the updating of the call lists in the UI from the DB
        /// </summary>
        private void GetCallListInformationThread()
        {
            // For each list whose Status is Activated or Deactivated, counts records with
            // RecordProcessed=1, a ProcessedDateTime and no WaitDays, then compares that count
            // with the list's stored Records value. Example: with Records 100, a count of 100
            // marks the list Complete, clears Selected and sets CallListReprocessed to '0'. A
            // count of 40 only writes RecordsProcessed=40. One exception ends the loop for this
            // run, skipping the remaining lists, and is logged as info.
            try
            {
                System.Data.DataTable dtCallLists = DataAccess("SELECT CallListName FROM CallLists WHERE Status='Activated' OR Status='Deactivated'", DAL_SELECT, DAL_LOCALDB).Tables[0];

                //go through the records, you are not drawing anything but the """Records Processed""" so count the number of records that are iRecordProcessed=1
                foreach (DataRow drCallList in dtCallLists.Rows)
                {
                    // Doubling quotes lets names with apostrophes sit inside the string-built SQL,
                    // so O'Hara becomes O''Hara.
                    string sCallListName = drCallList["CallListName"].ToString().Replace("'", "''");

                    System.Data.DataTable dtRecordsProcessed = DataAccess("SELECT COUNT(Id) as CountProcRec FROM AISRecords WHERE CallList='" + sCallListName + "' AND RecordProcessed=1 AND ProcessedDateTime IS NOT NULL AND WaitDays IS NULL", DAL_SELECT, DAL_LOCALDB).Tables["dsRecords"];

                    System.Data.DataTable dtCountNumberOfDBRecords = DataAccess("SELECT Records as CountProcRec FROM CallLists WHERE CallListName='" + sCallListName + "'", DAL_SELECT, DAL_LOCALDB).Tables["dsRecords"];

                    // Using >= means a processed count above the stored total also completes the
                    // list. A NULL Records value gives "", which Convert.ToInt32 rejects with an
                    // exception that the catch logs.
                    if (Convert.ToInt32(dtRecordsProcessed.Rows[0]["CountProcRec"].ToString()) >= Convert.ToInt32(dtCountNumberOfDBRecords.Rows[0]["CountProcRec"].ToString()))
                    {
                        // The Convert round trip writes the count as plain integer text. The
                        // second UPDATE resets the reprocessed flag once the list has no records
                        // left.
                        DataAccess("UPDATE CallLists SET RecordsProcessed=" + Convert.ToString(Convert.ToInt32(dtRecordsProcessed.Rows[0]["CountProcRec"].ToString())) + ", Status='Complete', Selected=0 WHERE CallListName='" + sCallListName + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                        DataAccess("UPDATE CallLists SET CallListReprocessed='0' WHERE CallListName='" + sCallListName + "'", DAL_UPDATEINSERT, DAL_LOCALDB);  //we are complete no more records, ensure we have reprocessed set to false.
                    }
                    else
                    {
                        DataAccess("UPDATE CallLists SET RecordsProcessed=" + Convert.ToString(Convert.ToInt32(dtRecordsProcessed.Rows[0]["CountProcRec"].ToString())) + " WHERE CallListName='" + sCallListName + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                    }
                }
            }
            catch (Exception e)
            {
                LogMessage(0, 0, LF_INFO, e.ToString(), false);
            }
        }


        /// <summary>
        /// Update custom label in DB field
        /// </summary>
        /// <param name="DBField"></param>
        /// <param name="DBValue"></param>
        private void UpdateCustomLabelInDB(string DBField, string DBValue)
        {
            // An empty value is skipped, so clearing a caption keeps the stored one. The UPDATE
            // has no WHERE clause, so it sets the column on every row of the table; startup
            // inserts a row only when there are none.
            if (string.Compare(DBValue, "") != 0)
            {
                DataAccess("UPDATE AgentInterfaceLabels SET " + DBField + "='" + DBValue.Replace("'", "''") + "'", DAL_UPDATEINSERT, 0);
            }
        }

        /// <summary>
        /// Leaves edit mode by hiding Apply and re-enabling Edit, then saves all twenty captions
        /// one column at a time. It then redisplays the captions from the database, so the form
        /// shows what was actually saved.
        /// </summary>
        private void bApplyLabelChanges_Click(object sender, EventArgs e)
        {
            bApplyLabelChanges.Visible = false;
            bEditCustomLabels.Enabled = true;

            UpdateCustomLabelInDB("RecordID", txtID.Text);
            UpdateCustomLabelInDB("CallerID", txtCallerID.Text);
            UpdateCustomLabelInDB("CampaignID", txtCampaign.Text);
            UpdateCustomLabelInDB("FirstName", txtFirstName.Text);
            UpdateCustomLabelInDB("LastName", txtLastName.Text);
            UpdateCustomLabelInDB("Email", txtEmail.Text);
            UpdateCustomLabelInDB("Address1", txtAddress1.Text);
            UpdateCustomLabelInDB("Address2", txtAddress2.Text);
            UpdateCustomLabelInDB("City", txtCity.Text);
            UpdateCustomLabelInDB("State", txtState.Text);
            UpdateCustomLabelInDB("PostalCodeZip", txtPostalCode.Text);
            UpdateCustomLabelInDB("Company", txtCompany.Text);
            UpdateCustomLabelInDB("TrackingID", txtTrackingID.Text);
            UpdateCustomLabelInDB("Custom1", txtCustom1.Text);
            UpdateCustomLabelInDB("Custom2", txtCustom2.Text);
            UpdateCustomLabelInDB("Custom3", txtCustom3.Text);
            UpdateCustomLabelInDB("Custom4", txtCustom4.Text);
            UpdateCustomLabelInDB("Custom5", txtCustom5.Text);
            UpdateCustomLabelInDB("Custom6", txtCustom6.Text);
            UpdateCustomLabelInDB("Comments", txtComments.Text);


            ShowAgentInterfaceLabelsFromDB();
        }

        /// <summary>
        /// Shows Apply and disables Edit, then turns each caption into an editable box with its own
        /// length limit. MaxLength only limits typing, so existing text longer than the limit is
        /// left as it is.
        /// </summary>
        private void bEditCustomLabels_Click(object sender, EventArgs e)
        {
            bApplyLabelChanges.Visible = true;
            bEditCustomLabels.Enabled = false;

            bEditLabelsState = true;  //mark the labels as in edit mode
            ShowCustomLabelsEditMode(txtID, 10);
            ShowCustomLabelsEditMode(txtCallerID, 25);
            ShowCustomLabelsEditMode(txtCampaign, 12);   
            ShowCustomLabelsEditMode(txtFirstName, 12);
            ShowCustomLabelsEditMode(txtLastName, 12);
            ShowCustomLabelsEditMode(txtEmail, 12);
            ShowCustomLabelsEditMode(txtAddress1, 15);
            ShowCustomLabelsEditMode(txtAddress2, 15);
            ShowCustomLabelsEditMode(txtCity, 15);
            ShowCustomLabelsEditMode(txtState, 10);
            ShowCustomLabelsEditMode(txtPostalCode, 20);
            ShowCustomLabelsEditMode(txtCompany, 15);
            ShowCustomLabelsEditMode(txtTrackingID, 25);
            ShowCustomLabelsEditMode(txtCustom1, 15);
            ShowCustomLabelsEditMode(txtCustom2, 20);
            ShowCustomLabelsEditMode(txtCustom3, 15);
            ShowCustomLabelsEditMode(txtCustom4, 20);
            ShowCustomLabelsEditMode(txtCustom5, 15);
            ShowCustomLabelsEditMode(txtCustom6, 20);
            ShowCustomLabelsEditMode(txtComments, 15);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /////// ShowCustomLabelsNormal - Takes TextBox -----------------------------------
        // The normal view, changes out the txtbox properties to a label look
        /////========================================================================
        private void ShowCustomLabelsNormal(TextBox oTextBox, string sText)
        {
            oTextBox.ReadOnly = true;
            oTextBox.BorderStyle = BorderStyle.None;
            oTextBox.BackColor = panel1.BackColor;
            oTextBox.Text = sText;
        }

        /////// ShowCustomLabelsEditMode - Takes TextBox -----------------------------------
        // The Edit Mode view, changes out the txtbox properties to a textbox look
        /////========================================================================
        private void ShowCustomLabelsEditMode(TextBox oTextBox,int MaxChar)
        {
            oTextBox.ReadOnly = false;
            oTextBox.BorderStyle = BorderStyle.Fixed3D;
            oTextBox.BackColor = System.Drawing.Color.White;
            oTextBox.Text = oTextBox.Text;
            oTextBox.MaxLength = MaxChar;
        }

        /// <summary>
        /// Load call record based upon phone number key word
        /// </summary>
        /// <param name="sPhoneNumber"></param>
        private void LoadCallRecord(string sPhoneNumber)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            ds = DataAccess("SELECT * FROM AISRecords WHERE AISPhoneNumber='" + (sPhoneNumber ?? "").Replace("'", "''") + "'", DAL_SELECT, 0);
            if (ds.Tables["dsRecords"].Rows.Count >= 1)
            {
                txtFRecordID.Text = ds.Tables["dsRecords"].Rows[0]["Id"].ToString();
                txtFCallerID.Text = ds.Tables["dsRecords"].Rows[0]["AISPhoneNumber"].ToString();
                txtFCampaign.Text = ds.Tables["dsRecords"].Rows[0]["Campaign"].ToString();
                txtFFirstName.Text = ds.Tables["dsRecords"].Rows[0]["FirstName"].ToString();
                txtFLastName.Text = ds.Tables["dsRecords"].Rows[0]["LastName"].ToString();
                txtFEmail.Text = ds.Tables["dsRecords"].Rows[0]["EmailAddress"].ToString();
                txtFAddressOne.Text = ds.Tables["dsRecords"].Rows[0]["Address1"].ToString();
                txtFAddressTwo.Text = ds.Tables["dsRecords"].Rows[0]["Address2"].ToString();
                txtFCity.Text = ds.Tables["dsRecords"].Rows[0]["City"].ToString();
                txtFState.Text = ds.Tables["dsRecords"].Rows[0]["State"].ToString();
                txtFPostalCode.Text = ds.Tables["dsRecords"].Rows[0]["Zip"].ToString();
                txtFCompany.Text = ds.Tables["dsRecords"].Rows[0]["Company"].ToString();
                txtFTrackingID.Text = ds.Tables["dsRecords"].Rows[0]["TrackingID"].ToString();
                txtFCustom1.Text = ds.Tables["dsRecords"].Rows[0]["CustomField1"].ToString();
                txtFCustom2.Text = ds.Tables["dsRecords"].Rows[0]["CustomField2"].ToString();
                txtFCustom3.Text = ds.Tables["dsRecords"].Rows[0]["CustomField3"].ToString();
                txtFCustom4.Text = ds.Tables["dsRecords"].Rows[0]["CustomField4"].ToString();
                txtFCustom5.Text = ds.Tables["dsRecords"].Rows[0]["CustomField5"].ToString();
                txtFCustom6.Text = ds.Tables["dsRecords"].Rows[0]["CustomField6"].ToString();
                txtFComments.Text = ds.Tables["dsRecords"].Rows[0]["Comments"].ToString();

                
            }
        }

        /// <summary>
        /// Loads whatever record has this fixed phone number, through the same path a real number
        /// would take.
        /// </summary>
        private void bTest_Click(object sender, EventArgs e)
        {
            LoadCallRecord("5551111");
        }

        /// <summary>
        /// The Import form is modal and owned by this form. It is given the form and the chosen
        /// path, and the call lists are reloaded when it closes, whatever it did. Cancelling the
        /// file dialog does nothing.
        /// </summary>
        private void importCallListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog oOpenFileDialog = new OpenFileDialog();
            oOpenFileDialog.Title = "Import ";
            oOpenFileDialog.Filter = "Comma Delimited (*.csv;*.txt)|*.csv;*.txt";
            oOpenFileDialog.FilterIndex = 1;

            if (oOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                Import oImport = new Import();
                oImport.pForm = this;
                oImport.pPath = oOpenFileDialog.FileName;
                oImport.ShowDialog(this);

                CallListRecords();
            }
        }

        /// <summary>
        /// Refresh the dataGridView thread
        /// </summary>
        private void tmrRefreshCallLists_Tick(object sender, EventArgs e)
        {
            // The progress counts are updated before the grid reloads, so the grid shows the new
            // Status and RecordsProcessed values.
            GetCallListInformationThread();
            CallListRecords();  
        }

        /// <summary>
        /// Slot i of arrChannelIndexes holds i+1 while in use and 0 while free. Assign takes the
        /// first free slot and returns its 1-based number; if slots 0 and 1 are used, slot 2 gets
        /// and returns 3. Delete takes that 1-based number and clears the slot before it, so
        /// deleting 3 clears slot 2. Init zeroes 10000 slots. A return of 0 means no slot was
        /// assigned, including after an exception, which is shown to the user.
        /// </summary>
        public int ChannelIndexManagement(int iIndexToDelete,int iTypeOfManagement)
        {
           try
           {
               if (iTypeOfManagement == ASSIGN_CHANNEL_INDEX)
               {
                   for (int i = 0; i < 10000; i++)
                   {
                       if (arrChannelIndexes[i] == 0)  // find the first one not used
                       {
                           arrChannelIndexes[i] = (i+1); //when i in loop is 0, that is extension one which means the ACD masters a channel.
                                       
                           return arrChannelIndexes[i]; //return value does not start at zero based index
                       }
                   }
               }
               else if (iTypeOfManagement == DELETE_CHANNEL_INDEX)
               {
                   //delete based on the zero based index
                   arrChannelIndexes[iIndexToDelete-1] = 0;
                   
               }
               else if (iTypeOfManagement == INIT_CHANNEL_INDEX)
               {
                   for (int i = 0; i < 10000; i++)
                   {
                       arrChannelIndexes[i] = 0;
                   }
 
               }

               return 0; //0 is invalid as our AIS indexing starts at one, that's why I did return arrChannelIndexes[i]; not i
           }
           catch(Exception oChannelIndexManagementException)
           {
                MessageBox.Show(this, "Error, please email support@autodialer.example with this error [" + oChannelIndexManagementException.ToString() + "]", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return 0;
           }
            
        }


        //return the iP address, if they dont have one or have not networked correctly exit and tell they need to fix there network connection
        public string ReturnLocalIPAddress()
        {
            // Returns the first IPv4 unicast address found on a wireless or Ethernet interface
            // whose Speed is not -1 and whose description lacks "Virtual" (case-sensitive).
            // Interfaces are taken in the order GetAllNetworkInterfaces gives. If none qualifies,
            // or the lookup throws, the user sees a message and gets "".
            try
            {
                foreach (NetworkInterface oNetworkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (oNetworkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || oNetworkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        foreach (UnicastIPAddressInformation oAddress in oNetworkInterface.GetIPProperties().UnicastAddresses)
                        {
                            if (oAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                if (oNetworkInterface.Speed != -1 && oNetworkInterface.Description.IndexOf("Virtual") == -1)
                                {
                                    return oAddress.Address.ToString();
                                }
                            }
                        }
                    }
                }

                MessageBox.Show(this, "No available network connections. Please enable a network connection and try again.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return "";
            }
            catch (Exception)
            {
                MessageBox.Show(this, "No available network connections. Please enable a network connection and try again.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return "";
            }
        }

        /// <summary>
        /// This will load a call record when a AIS extension is hooked up to from agent interface
        /// if it is a human agent we will load the details of the person they are speaking to...we
        /// know about them since the computer "dialed" the number for them.
        /// </summary>
        private void LoadCallRecordIntoFormFields(string sId)
        {
            // Keeps the query result in the field dsLoadCallRecord, so the loaded row stays
            // available after this method returns. The Id is compared as quoted text. Unlike
            // LoadCallRecord, it also fills the appointment field. With no match, the fields are
            // left as they were.
            dsLoadCallRecord = DataAccess("SELECT * FROM AISRecords WHERE Id='" + (sId ?? "").Replace("'", "''") + "'", DAL_SELECT, DAL_LOCALDB);

            if (dsLoadCallRecord.Tables["dsRecords"].Rows.Count >= 1)
            {

                    txtFRecordID.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["Id"].ToString();
                    txtFCallerID.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["AISPhoneNumber"].ToString();
                    txtFCampaign.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["Campaign"].ToString();
                    txtFFirstName.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["FirstName"].ToString();
                    txtFLastName.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["LastName"].ToString();
                    txtFEmail.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["EmailAddress"].ToString();
                    txtFAddressOne.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["Address1"].ToString();
                    txtFAddressTwo.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["Address2"].ToString();
                    txtFCity.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["City"].ToString();
                    txtFState.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["State"].ToString();
                    txtFPostalCode.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["Zip"].ToString();
                    txtFCompany.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["Company"].ToString();
                    txtFTrackingID.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["TrackingID"].ToString();
                    txtFCustom1.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["CustomField1"].ToString();
                    txtFCustom2.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["CustomField2"].ToString();
                    txtFCustom3.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["CustomField3"].ToString();
                    txtFCustom4.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["CustomField4"].ToString();
                    txtFCustom5.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["CustomField5"].ToString();
                    txtFCustom6.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["CustomField6"].ToString();
                    txtFComments.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["Comments"].ToString();
                    txtFCurrentAppointment.Text = dsLoadCallRecord.Tables["dsRecords"].Rows[0]["AppointmentDateTime"].ToString();
            }
        }
    }
}
