/*
 * Shared helpers of the registration pages: typed reads of appSettings and of the WebAdmin
 * connection string, the GenericResponse shape that the data methods fill, GZip of text, an
 * append-only error log and lookup of message texts in an XML file. ConfigManager.Setting is the
 * one read of appSettings that the other settings go through, including the log path and the
 * message-file path. SettingPath turns an app-relative setting into a server path. The properties
 * keep no value of their own and read their setting again on each access.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Xml.XPath;

namespace FT.GenericBL
{
    /// <summary>
    /// Settings of the registration pages, from Web.config appSettings
    /// </summary>
    public static class ConfigManager
    {
        public static string PWD_STRENGTH => Setting("PWD_STRENGTH");
        public static string TERMS_AND_CONDITION_URL => Setting("TERMS_AND_CONDITION_URL");
        public static string VTS_CUSTOMIZED_VIEW => Setting("VTS_CUSTOMIZED_VIEW");
        public static string VTS_FillDetail_Header => Setting("VTS_FillDetail_Header");
        public static string VTS_Disclaimer_msg => Setting("VTS_Disclaimer_msg");
        public static string VTS_OTP_AUTH => Setting("VTS_OTP_AUTH");
        /// <summary>
        /// Convert.ToInt32 turns a missing setting (null) into 0. A non-numeric value throws
        /// FormatException on every read of these three properties.
        /// </summary>
        public static int PASSWORD_LENGTH => Convert.ToInt32(Setting("PASSWORD_LENGTH"));
        public static int MIN_PASSWORD_LENGTH => Convert.ToInt32(Setting("MIN_PASSWORD_LENGTH"));
        public static int VTS_OTP_MAX_ATTEMPTS => Convert.ToInt32(Setting("VTS_OTP_MAX_ATTEMPTS"));
        public static string VTS_OTP_LENGTH => Setting("VTS_OTP_LENGTH");
        public static string VTS_OTP_SMS_TEXT_TEMPLATE => Setting("VTS_OTP_SMS_TEXT_TEMPLATE");
        public static string VTS_OTP_SMS_SUBJECT_TEMPLATE => Setting("VTS_OTP_SMS_SUBJECT_TEMPLATE");
        public static string VTS_OTP_HEAD_MESSAGE => Setting("VTS_OTP_HEAD_MESSAGE");
        public static string VTS_OTP_LABEL => Setting("VTS_OTP_LABEL");
        public static string VTS_REGISTRATION_MESSAGE => Setting("VTS_REGISTRATION_MESSAGE");
        public static string VTS_LOGIN_URL_POST_REGISTRATION => Setting("VTS_LOGIN_URL_POST_REGISTRATION");
        public static string VTS_DEFAULT_GROUP_NUR => Setting("VTS_DEFAULT_GROUP_NUR");

        public static string Setting(string name)
        {
            // Answers null when the key is absent, and callers receive that null as it is.
            return ConfigurationManager.AppSettings[name];
        }

        /// <summary>
        /// The file that a setting names, as a path on this server
        /// </summary>
        public static string SettingPath(string name)
        {
            return HostingEnvironment.MapPath(Setting(name));
        }
    }

    public static class GenericConfigManager
    {
        public static string WEBADMIN_CONN_STRING => ConfigurationManager.ConnectionStrings["WEBADMIN_CONN_STRING"].ConnectionString;
        public static string EXCEPTION_STACKTRACE_STATUS => ConfigManager.Setting("EXCEPTION_STACKTRACE_STATUS");
    }

    /// <summary>
    /// Callers test ResponseStatus for the outcome. Messages starts as an empty list, so methods
    /// can add to it without a null check. ResponseCode and ResponseDataset are set only by the
    /// methods that use them.
    /// </summary>
    public class GenericResponse
    {
        public bool ResponseStatus { get; set; }
        public int ResponseCode { get; set; }
        public List<string> Messages { get; set; } = new List<string>();
        public DataSet ResponseDataset { get; set; }
    }

    public static class GenericMethods
    {
        /// <summary>
        /// GZip of the UTF-8 text; the same text always gives the same bytes
        /// </summary>
        public static byte[] Compress(string text)
        {
            // Callers compare these bytes with stored ones, so both sides must pass exactly the
            // same text, trimmed the same way, to get equal bytes.
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (MemoryStream output = new MemoryStream())
            {
                // The GZip stream has to be disposed before output is read, because disposing
                // writes its last block and footer. Reading output inside this block would give
                // cut-off data.
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                // MemoryStream.ToArray still works after the GZipStream has closed the stream
                // beneath it.
                return output.ToArray();
            }
        }
    }

    public static class ErrorLog
    {
        /// <summary>
        /// One lock per process keeps lines from concurrent requests from interleaving in the log
        /// file. Other processes writing the same file are not held by it.
        /// </summary>
        private static readonly object logLock = new object();

        public static void WriteLog(string page, string method, string message)
        {
            lock (logLock)
            {
                // Each entry is a single line with the local time, page, method and message,
                // separated by " | ". ERROR_LOG_PATH is looked up again on every write.
                File.AppendAllText(ConfigManager.SettingPath("ERROR_LOG_PATH"), DateTime.Now + " | " + page + " | " + method + " | " + message + Environment.NewLine);
            }
        }

        public static void WriteLog(string page, string method, string stackTraceStatus, Exception ex)
        {
            // Only the exact text "ON" logs the whole exception, with type, stack trace and inner
            // exceptions. Any other value, null included, logs only ex.Message.
            WriteLog(page, method, stackTraceStatus == "ON" ? ex.ToString() : ex.Message);
        }
    }

    public static class MsgManager
    {
        /// <summary>
        /// The text of a message code, from the message file under App_Data
        /// </summary>
        public static string GetMsgCodeValue(string code)
        {
            // Loads and parses the whole message file on every call, then takes the first Message
            // element whose Code attribute equals the code.
            XPathNavigator message = new XPathDocument(ConfigManager.SettingPath("MESSAGE_FILE_PATH")).CreateNavigator().SelectSingleNode("/Messages/Message[@Code='" + code + "']");
            // An unknown code gives an empty string rather than null, so a label set from it shows
            // blank.
            return message == null ? string.Empty : message.Value;
        }
    }

    public static class CommonMethods
    {
        public static bool CacheCheck(string name)
        {
            // True only while the application cache holds an entry under that name. An entry that
            // has expired or been removed gives false.
            return HttpContext.Current.Cache[name] != null;
        }
    }
}
