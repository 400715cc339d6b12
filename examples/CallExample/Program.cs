using System;
using fenrilia;

namespace CallExample
{
    /// <summary>
    /// A caller of the fenrilia library: registers an extension, dials a number, plays a G.711 WAV
    /// file to the answered call, sends key tones, transfers the call to another extension, hangs
    /// up and cleans up, printing one line per step. The licence values are the caller's own.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exactly nine arguments, in the order of the usage line; any other count prints that
            // line and exits with 1.
            if (args.Length != 9)
            {
                Console.WriteLine("usage: CallExample <phone system> <extension> <user name> <password> <number> <transfer to> <G.711 WAV file> <SIP licence key> <playback serial number>");
                return 1;
            }
            string sPhoneSystemIPAddress = args[0], sExtension = args[1], sUsername = args[2], sPassword = args[3];
            string sPhoneNumber = args[4], sTransferTo = args[5], sWAVFile = args[6], sSIPKey = args[7], sPlaySerialNumber = args[8];
            // One local RTP port serves the resource, the INVITE, the playback and the key tones,
            // so each call below must get this same value.
            int iRTPPort = 54002;

            // Registration: its own object on local port 5001, as the dialer does.
            BelraVio oRegister = new BelraVio();
            oRegister.sContactIPAddress = oRegister.sIPAddress;
            bool bRegistered = oRegister.RegisterExtensionWithPhoneSystem(sPhoneSystemIPAddress, sUsername, sPassword, sExtension, sSIPKey);
            Console.WriteLine("RegisterExtensionWithPhoneSystem: " + bRegistered);

            // The media timer paces the RTP packets of every channel that points at it.
            BelraVio oMediaTimer = new BelraVio();
            oMediaTimer.StartPrimaryMediaTimer();

            BelraVio oChannel = new BelraVio();
            oChannel.sContactIPAddress = oChannel.sIPAddress;
            oChannel.pOriginalInstance = oMediaTimer;
            oChannel.CreateSIPChannel(1, sSIPKey, false);
            Console.WriteLine("CreateSIPChannel: " + oChannel.bSIPChannelIsInitialized);
            if (oChannel.bSIPChannelIsInitialized)
            {
                oChannel.CreateRTPResource(iRTPPort);
                Console.WriteLine("CreateRTPResource: port " + iRTPPort);

                oChannel.SIPInvite(sPhoneNumber, sPhoneSystemIPAddress, sUsername, sPassword, sExtension, false, iRTPPort, 5060, true);
                // Waits up to 30 seconds for one of the four outcomes; only EV_CALL_CONNECTED
                // leads on to media, transfer and hang-up.
                int iEvent = oChannel.WaitForEventFourNotifications(30000, oChannel.EV_CALL_CONNECTED, oChannel.EV_CALL_DISCONNECTED, oChannel.EV_NOT_FOUND, oChannel.EV_CALL_NOT_ANSWERED);
                Console.WriteLine("SIPInvite " + sPhoneNumber + ": " + oChannel.sReturnCallStatusString(iEvent) + " " + oChannel.sExtendedTermInfo);

                if (iEvent == oChannel.EV_CALL_CONNECTED)
                {
                    // The far end's audio port comes as text; a value that is not a number throws
                    // FormatException, which nothing here catches.
                    int iDestPort = Convert.ToInt32(oChannel.sDestAudioPort);
                    oChannel.PlayG711MediaFile(sWAVFile, iRTPPort, oChannel.sOnClientOKAudioIPAddress, iDestPort, sPlaySerialNumber);
                    Console.WriteLine("PlayG711MediaFile: played to " + oChannel.sOnClientOKAudioIPAddress + ":" + iDestPort);

                    foreach (char cKey in "123")
                        oChannel.SendDTMFDigits(cKey, iRTPPort, oChannel.sOnClientOKAudioIPAddress, iDestPort);
                    Console.WriteLine("SendDTMFDigits: 123");

                    oChannel.SIPRefer(sPhoneSystemIPAddress, sUsername, sPassword, sPhoneSystemIPAddress, sTransferTo);
                    iEvent = oChannel.WaitForEventNotification(5000, oChannel.EV_ACCEPTED, "CallExample");
                    Console.WriteLine("SIPRefer " + sTransferTo + ": " + (iEvent == oChannel.EV_ACCEPTED ? "EV_ACCEPTED" : iEvent.ToString()));
                    // After the REFER, EV_NOTIFY is read as the transfer being refused.
                    iEvent = oChannel.WaitForEventThreeNotifications(5000, oChannel.EV_CALL_TRANSFERRED, oChannel.EV_NOTIFY, oChannel.EV_CALL_DISCONNECTED);
                    Console.WriteLine("Transfer: " + oChannel.sReturnCallStatusString(iEvent) + (iEvent == oChannel.EV_NOTIFY ? " (refused)" : ""));

                    oChannel.SIPBye(sPhoneSystemIPAddress, sUsername, sPassword, false, 5060);
                    iEvent = oChannel.WaitForEventNotification(2000, oChannel.EV_CALL_DISCONNECTED, "CallExample");
                    Console.WriteLine("SIPBye: " + oChannel.sReturnCallStatusString(iEvent));
                }
                // Runs for any call outcome once the channel was created.
                oChannel.CloseRTPPort();
                oChannel.DestroySIPChannel();
                Console.WriteLine("CloseRTPPort, DestroySIPChannel: done");
            }
            // Stopped only after the channel is destroyed, because the channel points at this
            // timer for its packet pacing.
            oMediaTimer.StopPrimaryMediaTimer();

            bool bUnRegistered = oRegister.UnRegisterExtensionWithPhoneSystem(sPhoneSystemIPAddress, sUsername, sPassword, sExtension, sSIPKey);
            Console.WriteLine("UnRegisterExtensionWithPhoneSystem: " + bUnRegistered);
            // Exit code is 0 whatever the call and registration results; only a wrong argument
            // count gives 1.
            return 0;
        }
    }
}
