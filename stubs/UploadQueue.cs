// Stand-in for the back office's upload queue (MSMQ on the portal's servers), which cannot be had here:
// as a queue holds messages, each message is written (UTF-16, as the serialized XML declares) to a file of its own in the folder that UPLOAD_QUEUE_PATH names.
using System;
using System.IO;
using System.Text;
using FT.GenericBL;

public static class UploadQueue
{
    public static void Send(string body)
    {
        string folder = ConfigManager.SettingPath("UPLOAD_QUEUE_PATH");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, DateTime.Now.Ticks + "_" + Guid.NewGuid().ToString("N") + ".xml"), body, Encoding.Unicode);
    }
}
