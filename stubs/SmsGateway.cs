// Stand-in for the portal's SMS gateway, which cannot be had here:
// each message is appended as one line (mobile, subject, text) to the file that SMS_GATEWAY_FILE names.
using System;
using System.IO;
using FT.GenericBL;

public static class SmsGateway
{
    private static readonly object fileLock = new object();

    public static void Send(string mobile, string subject, string text)
    {
        lock (fileLock)
        {
            File.AppendAllText(ConfigManager.SettingPath("SMS_GATEWAY_FILE"), mobile + "\t" + subject + "\t" + text + Environment.NewLine);
        }
    }
}
