using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Multimedia;		//Multimedia.Timer, defined in BelraVio.RtpPlaybackAndTimer.cs

namespace fenrilia
{
    public partial class BelraVio
    {
        /// <summary>
        /// Create the socket
        /// </summary>
        Socket mainSocket;
        Socket RTPSocket;
        private DateTime dtEndDateTime;
        private DateTime dtCurrentDateTime;
        /// <summary>
        /// Create the IP end point...
        /// </summary>
        IPEndPoint ipeSender;					//Same
        UdpClient udpClient;
        private DateTime dtSegmentDateTime;		//All RTP packs in ms
        private MemoryStream msRTPstream;		//Same
        // Create an instance of BinaryWriter to write binary data to the stream...
        private BinaryWriter bwRecordingRTP;	//Same
        private FileStream fsRecordingRTP;		//Same
        /// <summary>
        ///  DEPRECATED
        /// </summary>
        private BinaryWriter bwRecordToFileRTP;	//Deprecated, and causes high CPU
        /// <summary>
        /// GLOBAL Multimedia for event processing
        /// </summary>
        private Multimedia.Timer mmTimer;
        /// <summary>
        /// Can/Should allow for a instance without Events
        /// </summary>
        public BelraVio pOriginalInstance;
        /// <summary>
        ///  ONLY USED FOR SIP INTRUDER
        /// </summary>
        BinaryReader brG711FileReader;
        /// <summary>
        /// USED FOR SIP REGISTRATIONS
        /// </summary>
        public event EventHandler cbhSIPClientRegInfo;
        /// <summary>
        /// USED FOR INBOUND SIP INVITE CALLS
        /// </summary>
        public event CallBackSIPInboundCall cbhSIPIncomingCall;
        
        /// <summary>
        /// Captured once at construction. Frame 1 is the caller of the field initialiser's context,
        /// not the caller of any later method.
        /// </summary>
        public StackFrame sfCallStack = new StackFrame(1, true);
        
        /// <summary>
        /// RTP globals
        /// </summary>
        private bool bSIPStopped = false; private int iGlobalRTPport = 0;
        private int iGlobalSrcRTPport = 0;
        private int iGlobalRTPportSecondRTP = 0; 
        private int iGlobalSrcRTPportSecondRTP = 0;
        private bool bStopRTPReceive = false;

        /// <summary>
        /// 172 bytes is one RTP packet: a 12-byte header plus 160 bytes of G.711 payload, which at
        /// 8000 samples per second is 20 ms of audio.
        /// </summary>
        private byte[] byteData = new byte[172];		//160 data + 12 header
        private byte[] byteDataSIPPrimaryIn = new byte[8192];
        //
        public string sIPAddress = "";		//If you know the address, you can assign it here
        private string sCurrentPhoneSystemIPAddress = "";
        private string sInviteUsername = "";
        private string sInvitePassword = "";
        private string sInviteCallerID = "";
        /// <summary>
        /// UDP Port needs to be set by the calling program.  This is used for SIP connections only
        /// </summary>
        public int iChannelPort = 0;			//Socket port.. UDP port.
        public int iCurrentChannelNum = 0;		//REally, this is your instance number for Thread instance usage
        /// <summary>
        /// Our globals
        /// </summary>
        public AutoResetEvent SIPRegisterEvent = new AutoResetEvent(false);
        //
        private string sRegistrationTag = "";
        private string sRegistrationInstanceTag = "";
        private string sRegistrationCallerIDTag = "";
        private string sInvitePhoneNumber = "";
        public bool bExitSystem = false;
        private string sInviteNonce = "";
        private string sRingingBranch = "";
        private string sRegisterBranch = "";
        private string sPhoneSystemTagRinging = "";		//THis is our INVITE tag but the VG Response..not our use
        private string sSessionProgressSequenceNumber = "";
        private bool bProxyAuthenticationWasRequired = false;
        private bool bSentByeToVoIPProvider = false;
        private string sPhoneSystemTag = "";
        private bool bCallComplete = false;
        private int iCountSilenceInTheRelayForRecording = 0;
        private int iWasLastRTPPacketSound = 0;
       
        //---------------------------

        /// <summary>
        /// UDP Information and string search
        /// </summary>
        public string sUDPInformation = "";
        public string sSourceDestination = "";
        public bool bFoundUDPSearchString = false;
        public string sError = "";
        public string sUDPSearchString = "";
        /// <summary>
        /// RTP Processing globals
        /// </summary>
        private int iLastSequenceNumber = 0;
        private int iLastDTMFDuration = 0;
        private bool bGotGoodDTMFDigit = false;
        private double dSegmentCount255Bytes = 0;		//Total of packets 24 per second where UDP packet is 255 bytes
        private double dSegmentCount177Bytes = 0;		//Total of packets 24 per second where UDP ps 177 bytes
        private double dSegmentRemainderBytes = 0;		//Used to tell us remauin=nder not 177 or 255
        private double dSegmentTotalBytes = 0;			//All the bytes in the file we can used to see if all bytes in a segment are processed
        private double dSegmentTotalPackets = 0;		//All the packats in the file we can use to see if all packats in the sagment are processed
        private double dSegmentCountFax = 0;			//Total of packets 24 per second where UDP is of type Fax (All are the type pus they are marked as fax)
        private double dSegmentCountSilence = 0;
        private double dSegmentCountVoice = 0;
        //-----------------------------------------------------
        private bool bGotGoodVoice = false;
        private bool bGotGoodSilenceAfterVoice = false;
        private int iCountVoiceSegments = 0;			//how many seg are voice segments
        private int iCountGotVoiceSegments = 0;			//How many voice segments did we get (We skip over weird cases...possible)
        private int iCountSilenceSegments = 0;			//How many silence seg do we have
        private int iCheckCountSilence = 0;
        //
        //
        //(turn on for error messages in the log)
        public bool bNotifiedThatSilenceHasBeenToLong = false;
        private int iCountChunkOfSilence = 0;			//Just a local counter of silence after ALL voice segments are complete for the good voice packet recording
        //
        private bool bFirstSegmentComplete = false;		//Boolean used to see when to send an ACK if Asterisk sends us an INVITE RE-INVITE...
        //---------------------------------------------------------

        public bool bSIPChannelIsInitialized = false;
        public int iCallMessageResponse = 0;
        //
        public bool bRegistrationResult = false;
        public bool bUnRegister = false;
        //
        public string sDestAudioPort = "";
        public string sExtendedTermInfo = "";
        public string sPCM_ULAW_ALAW = ""; //Indicate //a=rtpmap:0 PCMU/8000\r\n or //a=rtpmap:8 PCMA/8000\r\n  or //a=rtpmap:8 PCMU/8000\r\n
        private string sPhoneSystemRegisterIPAddress = "";
        private string sUserNameRegister = "";
        private string sPasswordRegister = "";
        private string sCallerIDLabelRegister = "";
        private bool bCallOnHold = false;
        public string sRegisterRealm = "";
        private string sContactInformation = "";
        private string sFinalRouteString = "";
        //
        public string sRTPRelayIPAddressOrDomain = "";
        public string sRTPRelayIPAddressOrDomainSecondRTP = "";
        public string sContactIPAddress = "";
        /// <summary>
        /// Route, final route and Via lists hold at most ten entries each, and the parsers below
        /// depend on that size.
        /// </summary>
        private string[] arrRoutes = new string[10];
        private string[] arrRoutesFinal = new string[10];
        private string[] arrByeVia = new string[10];
        private StringBuilder sbCalculateMD5HashToHex = new StringBuilder(512);			//Lower Case MD5
        private StringBuilder sbCalculateMD5HashToHexUPPER = new StringBuilder(512);	//Upper Case MD5
        private MD5 md5CalculateMD5HashToHexUPPER = MD5.Create();
        private MD5 md5CalculateMD5HashToHex = MD5.Create();
        public string sClientExtAndIPAddress = "";
        public bool bSIPClientIsInDB = false;
        public string sViarPort = "";
        private int iSequenceNotifyCounters = 0;
        private int iSequenceInviteCounters = 0;
        private int iSequenceAckCounters = 0;
        private int iTryRegister = 0;
        private int iTryInvite = 0;
        private int iGblInviteAudioPort = 0;
        //
        // If you are testing with you phone to receive audio, these are the best IP addresses and Ports to use 
        // based on a NAT Router serial number and its IP address
        public string sOnClientOKAudioIPAddress = "";
        //
        //Passed from the outside world..if we need to enumerat our port we should use them.	
        private int iPassedDestPortOne = 0;
        private int iPassedDestPortTwo = 0;
        private string sPassedDestAddressOne = "";
        private string sPassedDestAddressTwo = "";

        private int iGlobalCounter = 2000000;
        private int iGlobalCounterInbound = 2000000;
        /// <summary>
        /// Starting value for inbound audio ports. Ports above 65535 are not valid for UDP.
        /// </summary>
        private int iGlobalInboundAudioPort = 63000;		//on from 63000//Max UDP = 65,535
        //WAVE File automatic recording globals------------------
        private bool mbCallRecordingOn = false;
        //Note when you create a dll instance object in your app for each TAPI Channel
        //These globals are unique to THAT channel.  IF ALL the channels were in ONE dll, you
        //would need to create a structure or array :)
        private int iChannelInstanceSequenceNumber = 0;
        private string sPARealmTag = "";
        
        //WAVE File automatic recording globals------------------
        public string sRecFileName = "";				//Full path to the recording file
        public int iSizeOfRecordingData = 0;			//Holds the amount of data in the output buffer
        public int iOffsetDiskBuffer = 0;				//Holds the amount for Alaw
        /// <summary>
        /// A short, so incrementing past 32767 wraps to a negative value.
        /// </summary>
        private short usRTPSequenceNumber = 1000;		//Set to any value
        private int iIncrementTS = 80000;
        //
        public int iTimerChannel = 0;					//Generic Create Timer
        private bool bG711MediaFileComplete = false;
        /// <summary>
        /// Same 172-byte layout as byteData: a 12-byte RTP header followed by a 160-byte payload.
        /// </summary>
        private byte[] byteMainRTPData = new byte[172];	//160+12
        private byte[] byteDiskWriteRTPDataBuffer = new byte[32160];
        public string sInboundCallerID = "";			//Caller's phone #
        public string sInboundToNumber = "";			//Called phone #
        public string sUniqueInboundSIPCallerID = "";	//For each inbound SIP call, we need a unique SIP ID, and we use it for DTMF as well
        public string sDTMFValue = "";
        public bool bRegisterOrUnregister = false;
        public bool bTurnOffLogging = false;

        /// <summary>
        /// Inbound SIP Incoming caller info. info for multiple calls.
        /// </summary>
        public strIncomingCallInformation[] arrstrIncomingCallInformation = new strIncomingCallInformation[1000];

        /// <summary>
        /// stuff for thread signals
        /// </summary>
        public int
            //Outbound Dial
            EV_CALL_CONNECTED = 10100,
            EV_CALL_DISCONNECTED = 10101,
            EV_CALL_TRYING = 10102,
            EV_CALL_RINGING = 10103,
            EV_CALL_DIALING = 10104,
            EV_UNKOWN = 10105,
            EV_NONE = 10106,
            EV_CALL_PROGRESS = 10107,
            EV_CALL_NOT_ANSWERED = 10108,
            EV_MERGED_REQUEST = 10109,
            EV_BUSY_HERE = 10110,
            EV_CALL_CANCELLED = 10111,
            EV_NOTIFY = 10112,
            EV_ACCEPTED = 10113,
            EV_CALL_TRANSFERRED = 10114,
            EV_NOT_FOUND = 10115,
            EV_CALL_TIMEOUT = 10116,
            EV_WAIT_FOR_FINAL_RESPONSE = 10117,
            EV_EMPTY_RESPONSE = 10118;

        public int
            //
            LF_INFO = 501,
            //
            LF_DEBUG = 504,
            LF_ERROR = 502,
            LF_WARNING = 503,
            //
            //
            EV_WAIT_SIGNALLED = 601,
            EV_WAIT_TIMED_OUT = 602,
            //
            GET_UNIQUE_SIP_CALLERID_INFO = 801,
            SET_UNIQUE_SIP_CALLERID_INFO = 802,
            DELETE_UNIQUE_SIP_CALLERID_INFO = 803;

        private bool bSwitchRecIntFirstSecond = false;
        private DateTime dtRTPReceiveIntervalFirstTime = new DateTime(); 
        private DateTime dtRTPReceiveIntervalSecondTime = new DateTime();
        public int iRTPReceiveIntervalInMSec = 0;
        public int iRTPReceiveDelayedPackets = 0;
        public int iRTPReceiveOntimePackets = 0;
        public int iRTPPacketCurrentSequenceNumber = 0;
        public int iRTPPacketBadSequenceNumber = 0;
        //
        //This object may need to be used by other objects.
        public bool bThisObjectInstanceIsInbound = false;
        public BelraVio oBelraVioObjectInstanceInbound = null;
        public string sObjectInstanceInboundUniquSIPCllerID = "";

        public BelraVio()
        {
            try
            {
                //Look through the local network interfaces to get the IP
                NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
                // The break only leaves the inner address loop, so later adapters are still
                // scanned. The last Ethernet or Wi-Fi adapter with a known speed and no "Virtual"
                // in its description sets sIPAddress.
                foreach (NetworkInterface adapter in adapters)
                {
                    if ((adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) ||
                        (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet))
                    {
                        IPInterfaceProperties properties = adapter.GetIPProperties();
                        foreach (UnicastIPAddressInformation uipai in properties.UnicastAddresses)
                        {
                            if (uipai.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                // Speed -1 is skipped, as are adapters whose description contains
                                // "Virtual". The check is case-sensitive.
                                if (adapter.Speed != -1 && adapter.Description.IndexOf("Virtual") == -1)
                                {
                                    sIPAddress = uipai.Address.ToString();
                                    // This logs under channel 0 because iCurrentChannelNum has not
                                    // been set yet during construction.
                                    LogMessage(0, 0, LF_INFO, "Local IP Address (New SVT): [" + sIPAddress + "]", bTurnOffLogging);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            // This runs outside the try block, so the incoming-call table is initialised even when
            // the adapter scan throws.
            InitArrStrUniqueSIPIncomingCallInformation();
            //
        }     
        /// <summary>
        /// Names each defined call event code; any other number is reported as "EV_NONE".
        /// </summary>
        public string sReturnCallStatusString(int iResponse)
        {
            try
            {
                if (this.EV_CALL_CONNECTED == iResponse)
                {
                    return "EV_CALL_CONNECTED";
                }
                if (this.EV_CALL_DISCONNECTED == iResponse)
                {
                    return "EV_CALL_DISCONNECTED";
                }
                if (this.EV_CALL_TRYING == iResponse)
                {
                    return "EV_CALL_TRYING";
                }
                if (this.EV_CALL_RINGING == iResponse)
                {
                    return "EV_CALL_RINGING";
                }
                if (this.EV_CALL_DIALING == iResponse)
                {
                    return "EV_CALL_DIALING";
                }
                if (this.EV_UNKOWN == iResponse)
                {
                    return "EV_UNKOWN";
                }
                if (this.EV_NONE == iResponse)
                {
                    return "EV_NONE";
                }
                if (this.EV_CALL_PROGRESS == iResponse)
                {
                    return "EV_CALL_PROGRESS";
                }
                if (this.EV_CALL_NOT_ANSWERED == iResponse)
                {
                    return "EV_CALL_NOT_ANSWERED";
                }
                if (this.EV_MERGED_REQUEST == iResponse)
                {
                    return "EV_MERGED_REQUEST";
                }
                if (this.EV_BUSY_HERE == iResponse)
                {
                    return "EV_BUSY_HERE";
                }
                if (this.EV_NOT_FOUND == iResponse)
                {
                    return "EV_NOT_FOUND";
                }
                if (this.EV_CALL_CANCELLED == iResponse)
                {
                    return "EV_CALL_CANCELLED";
                }
                if (this.EV_NOTIFY == iResponse)
                {
                    return "EV_NOTIFY";
                }
                if (this.EV_ACCEPTED == iResponse)
                {
                    return "EV_ACCEPTED";
                }
                if (this.EV_CALL_TRANSFERRED == iResponse)
                {
                    return "EV_CALL_TRANSFERRED";
                }
                if (this.EV_CALL_TIMEOUT == iResponse)
                {
                    return "EV_CALL_TIMEOUT";
                }
                if (this.EV_WAIT_FOR_FINAL_RESPONSE == iResponse)
                {
                    return "EV_WAIT_FOR_FINAL_RESPONSE";
                }
                if (this.EV_EMPTY_RESPONSE == iResponse)
                {
                    return "EV_EMPTY_RESPONSE";
                }
                return "EV_NONE";
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in sReturnCallStatusString ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            // Reached only if the comparisons throw, in which case the caller gets null rather
            // than a name.
            return null;
        }
        private string GetSIPMessageValueRegNonce(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                // Finds sLabel, skips iOffset characters, and returns everything up to but not
                // including the next sToken. For example, with "nonce=\"abc\"", label "nonce=\""
                // at 0, offset 7 and token at 10, the length is 10 - (0 + 8) = 2, and Substring(7,
                // 3) gives "abc".
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel) + iOffset) - (sMessage.IndexOf(sLabel) + (iOffset + 1));
                return sMessage.Substring(sMessage.IndexOf(sLabel) + iOffset, iTotalLength + 1);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValue ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string[] GetMultipleSIPMessageValue(string sMessage, string sLabel, string sToken, int iOffset, string sSplitString)
        {
            int iTotalLength = 0;
            int iRouteSeq = 0;
            try
            {
                // Clears all ten slots so entries from the previous message never appear in this
                // result. The same array instance is returned on every call, so an earlier result
                // held by a caller is overwritten.
                arrRoutes[0] = "";
                arrRoutes[1] = "";
                arrRoutes[2] = "";
                arrRoutes[3] = "";
                arrRoutes[4] = "";
                arrRoutes[5] = "";
                arrRoutes[6] = "";
                arrRoutes[7] = "";
                arrRoutes[8] = "";
                arrRoutes[9] = "";
                // Each piece of the split is searched on its own, so a label is matched at most
                // once per piece.
                string[] sRoutes = sMessage.Split(new[] { sSplitString }, StringSplitOptions.None);
                foreach (var sEachRoute in sRoutes)
                {
                    if (sEachRoute.Trim() != "" && sEachRoute.IndexOf(sLabel) != -1)
                    {
                        iTotalLength = sEachRoute.IndexOf(sToken, sEachRoute.IndexOf(sLabel) + iOffset) - (sEachRoute.IndexOf(sLabel) + (iOffset + 1));
                        arrRoutes[iRouteSeq] = sEachRoute.Substring(sEachRoute.IndexOf(sLabel) + iOffset, iTotalLength + 1);
                        LogMessage(0, 0, LF_INFO, "Info[Splits][" + arrRoutes[iRouteSeq] + "]", bTurnOffLogging);
                        // More than ten matching pieces push iRouteSeq past the array bound. The
                        // IndexOutOfRangeException is caught, logged, and null is returned.
                        iRouteSeq++;

                    }
                }
                return arrRoutes;
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValue ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string[] GetMultipleSIPMessageValueVia(string sMessage, string sLabel, string sToken, int iOffset, string sSplitString)
        {
            int iTotalLength = 0;
            int iRouteSeq = 0;
            try
            {
                // Clears the ten Via slots for the same reason as arrRoutes. The returned array is
                // shared and is overwritten by the next call.
                arrByeVia[0] = "";
                arrByeVia[1] = "";
                arrByeVia[2] = "";
                arrByeVia[3] = "";
                arrByeVia[4] = "";
                arrByeVia[5] = "";
                arrByeVia[6] = "";
                arrByeVia[7] = "";
                arrByeVia[8] = "";
                arrByeVia[9] = "";
                string[] sRoutes = sMessage.Split(new[] { sSplitString }, StringSplitOptions.None);
                foreach (var sEachRoute in sRoutes)
                {
                    if (sEachRoute.Trim() != "" && sEachRoute.IndexOf(sLabel) != -1)
                    {
                        iTotalLength = sEachRoute.IndexOf(sToken, sEachRoute.IndexOf(sLabel) + iOffset) - (sEachRoute.IndexOf(sLabel) + (iOffset + 1));
                        arrByeVia[iRouteSeq] = sEachRoute.Substring(sEachRoute.IndexOf(sLabel) + iOffset, iTotalLength + 1);
                        LogMessage(0, 0, LF_INFO, "Info[Via Splits][" + arrByeVia[iRouteSeq] + "]", bTurnOffLogging);
                        // An eleventh match throws, and the catch makes the method return null.
                        iRouteSeq++;

                    }
                }
                return arrByeVia;
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValue ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValue(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel) + iOffset) - (sMessage.IndexOf(sLabel) + (iOffset + 1));
                // Unlike the "+ 1" variants, this one returns one character less. Using the nonce
                // example, Substring(7, 2) gives "ab", so callers pick the offset and token with
                // that in mind.
                return sMessage.Substring(sMessage.IndexOf(sLabel) + iOffset, iTotalLength);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValue ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueCallID(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel) + iOffset) - (sMessage.IndexOf(sLabel) + (iOffset + 1));
                // Same span rule as GetSIPMessageValueRegNonce: the value runs from label +
                // iOffset up to, but not including, sToken.
                return sMessage.Substring(sMessage.IndexOf(sLabel) + iOffset, iTotalLength + 1);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValue ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueExtLength(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel) + iOffset) - (sMessage.IndexOf(sLabel) + (iOffset + 1));
                // Same span rule as GetSIPMessageValueRegNonce: the value ends just before sToken.
                return sMessage.Substring(sMessage.IndexOf(sLabel) + iOffset, iTotalLength + 1);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValue ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueStartingAtTO(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                // The length is measured from the same sLabel after "To:" that the read starts at.
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("To:")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("To:")) + (iOffset + 1));
                return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("To:")) + iOffset, iTotalLength);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValueStartingAtTO ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueStartingAtTOACK(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                // Both the start and the end are searched from the first sLabel that follows
                // "To:". This keeps a matching label in an earlier header, such as the tag in
                // From:, from being picked up.
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("To:")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("To:")) + (iOffset + 1));
                return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("To:")) + iOffset, iTotalLength);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValueStartingAtTO ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueStartingAtFROMACK(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                // Both the start and the end are anchored on the first sLabel after "From:", so
                // the From tag is taken rather than the To tag.
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("From:")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("From:")) + (iOffset + 1));
                return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("From:")) + iOffset, iTotalLength);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValueStartingAtTO ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueStartingAtVIAACK(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                // Anchored on the first sLabel after "Via:". The "+ 1" keeps the value up to but
                // not including sToken.
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("Via:")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("Via:")) + (iOffset + 1));
                return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("Via:")) + iOffset, iTotalLength + 1);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValueStartingAtTO ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueStartingAtAudioIPAddress(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                // Anchored on the SDP connection line "c=IN", so the address comes from the media
                // description and not from a SIP header.
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("c=IN")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("c=IN")) + (iOffset + 1));
                return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("c=IN")) + iOffset, iTotalLength);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValueStartingAtTO ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueStartingAtProxyAuthenticate(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                int iTotalLength;
                // With "\n" as the token the length has no "+ 1", so the value stops one character
                // before the newline. On a CRLF line that drops the trailing "\r".
                if (string.Compare(sToken, "\n") == 0)
                {
                    iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("Proxy-Authenticate:")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("Proxy-Authenticate:")) + (iOffset + 1));
                    return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("Proxy-Authenticate:")) + iOffset, iTotalLength);
                }
                //
                iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("Proxy-Authenticate:")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("Proxy-Authenticate:")) + (iOffset + 1));
                // For any other token the "+ 1" keeps the value up to but not including the token.
                // Failures return null without logging here.
                return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("Proxy-Authenticate:")) + iOffset, iTotalLength + 1);
            }
            catch (Exception)
            {
                return null;
            }
        }
        private string GetSIPMessageValueStartingMAUDIO(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                // Anchored on the SDP "m=" line, so the label is matched inside the media line.
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("m=")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("m=")) + (iOffset + 1));
                return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("m=")) + iOffset, iTotalLength);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValueStartingAtTO ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string GetSIPMessageValueStartingAtCSeq(string sMessage, string sLabel, string sToken, int iOffset)
        {
            try
            {
                // The length is measured from the same sLabel after "CSeq:" that the read starts at.
                int iTotalLength = sMessage.IndexOf(sToken, sMessage.IndexOf(sLabel, sMessage.IndexOf("CSeq:")) + iOffset) - (sMessage.IndexOf(sLabel, sMessage.IndexOf("CSeq:")) + (iOffset + 1));
                return sMessage.Substring(sMessage.IndexOf(sLabel, sMessage.IndexOf("CSeq:")) + iOffset, iTotalLength);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in GetSIPMessageValueStartingAtCSeq ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
 
        #region "Registration"
       
        private string CreateShortTag()
        {
            try
            {
                string sTempShortTag = "";
                // A new Random is seeded from the clock on each call, so calls within the same
                // clock tick get the same letters.
                Random rndLetters = new Random();
                // Random.Next excludes the upper bound, so each letter is 'A' to 'Y', then lowered
                // to 'a' to 'y'.
                int iRandomNumberOne = rndLetters.Next(65, 90);
                int iRandomNumberTwo = rndLetters.Next(65, 90);
                int iRandomNumberThree = rndLetters.Next(65, 90);
                // Example: letter, millisecond, letter, second, letter, minute, hour, channel.
                // Letters e, q, k at 10:07:33.482 on channel 2 give "e482q33k7102". The numbers
                // are not zero-padded, so the length varies.
                sTempShortTag = System.Convert.ToChar(iRandomNumberOne).ToString().ToLower() + DateTime.Now.Millisecond.ToString() +
                    System.Convert.ToChar(iRandomNumberTwo).ToString().ToLower() + DateTime.Now.Second.ToString() + System.Convert.ToChar(iRandomNumberThree).ToString().ToLower()
                    + DateTime.Now.Minute.ToString() + DateTime.Now.Hour.ToString() + iCurrentChannelNum.ToString();
                return sTempShortTag;
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in CreatShortTag ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        private string CreateTag(string sCurrentChanNo)
        {
            try
            {
                // DateTime.ToString follows the current culture, so the tag text differs between
                // machines.
                string sTempTag = System.DateTime.Now.ToString();
                byte[] byteTag = System.Text.Encoding.ASCII.GetBytes(sTempTag + sCurrentChanNo);
                // The '=' padding is removed, so the tag contains only Base64 letters, digits, '+'
                // and '/'.
                return System.Convert.ToBase64String(byteTag).Replace("=", "");
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in CreateTag ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
            return null;
        }
        public void CreateSIPChannelRegister(int iChannelNumber, bool bNewInstanceTag, string sSerialNumber)
        {
            try
            {
                //REMEMBER TO CALL THIS AFTER LOADING INI FILE
                if (string.Compare(sSerialNumber, "DVGHESL#V$%W$@!DF1954CXZ&$5#F@3V1") != 0) { return; }
                //
                iChannelPort = 5001;   //Different port
                iCurrentChannelNum = iChannelNumber;
                ipeSender = new IPEndPoint(IPAddress.Any, 5001);
                udpClient = new UdpClient();
                // ReuseAddress must be set before Bind so that several instances can bind port
                // 5001 together. Setting it after Bind has no effect on the bind.
                udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udpClient.Client.Bind(ipeSender);
                //This is FIXED if we are NOT a new instance, we always want the instance tag to be the same.  But if you pass true, we have a new instance.
                if (!bNewInstanceTag && string.Compare(sRegistrationInstanceTag, "") == 0)
                {
                    // Hashing the time plus the channel number makes tags differ between channels
                    // that are created in the same second.
                    sRegistrationInstanceTag = CalculateMD5HashToHex(System.DateTime.Now.ToString() + iChannelNumber.ToString());
                }
                else if (bNewInstanceTag)
                {
                    sRegistrationInstanceTag = CalculateMD5HashToHex(System.DateTime.Now.ToString() + iChannelNumber.ToString());
                }
                bSIPChannelIsInitialized = true;
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "CreateSIPChannelRegister::Port[" + iChannelPort.ToString() + "]", bTurnOffLogging);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "CreateSIPChannelRegister::Port[" + iChannelPort.ToString() + "] Could not create port. [" + ex.ToString() + "]", bTurnOffLogging);
            }
        }
        public void CreateSIPChannel(int iChannelNumber, string sSerialNumber, bool bRTP)
        {
            try
            {
                //REMEMBER TO CALL THIS AFTER LOADING INI FILE
                if (string.Compare(sSerialNumber, "DVGHESL#V$%W$@!DF1954CXZ&$5#F@3V1") != 0) { return; }
                if (bRTP)
                {
                    //Diffenrent from the Port Create for sending RTP audio via UDP
                    iChannelPort = iChannelNumber;  //RTP..the Audio sending port
                }
                else
                {
                    // SIP mode offsets the channel number, so channel 2 listens on 52102. Channels
                    // whose offset port collides with one in use make the UdpClient constructor
                    // throw, which is logged below.
                    iChannelPort = (iChannelNumber + 52100);//SIP..the SIP command port
                }
                //
                iCurrentChannelNum = iChannelNumber;
                // Any address and port 0 act as a receive-from placeholder. The bound port comes
                // from the UdpClient constructor.
                ipeSender = new IPEndPoint(IPAddress.Any, 0);
                udpClient = new UdpClient(iChannelPort);	//52100 + 1....This is UDP..channel 2 = 52102 ;-)
                //This is fixed
                sRegistrationInstanceTag = CalculateMD5HashToHex(System.DateTime.Now.ToString() + iChannelNumber.ToString());
                bSIPChannelIsInitialized = true;
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "CreateSIPChannel::Port[" + iChannelPort.ToString() + "]" + " Version: 7.01 for TORDEREL", bTurnOffLogging);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "CreateSIPChannel::Port[" + iChannelPort.ToString() + "]" + " Version: 7.01 for TORDEREL" + " Could not create port:" + ex.ToString(), bTurnOffLogging);
            }
        }
        public void DestroySIPChannel()
        {
            try
            {
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "DestroySIPChannel", bTurnOffLogging);
                // If no channel was ever created, udpClient is null. The exception is then logged
                // and bSIPChannelIsInitialized is left as it was.
                udpClient.Close();
                bSIPChannelIsInitialized = false;
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "DestroySIPChannel::Port[" + iChannelPort.ToString() + "] Could not destroy port:" + ex.ToString(), bTurnOffLogging);
            }
        }

        #endregion
    }
}
