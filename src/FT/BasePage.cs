using System.Collections.Specialized;
using System.Web;
using System.Web.UI.WebControls;

namespace FT
{
    /// <summary>
    /// Base class of the portal's pages
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Shows a message in a label, blue for success and red for failure
        /// </summary>
        public void DisplayMessage(string message, bool success, Label label)
        {
            label.Text = message;
            label.Style.Add("color", success ? "#064aae" : "#c60303");
        }
    }

    /// <summary>
    /// Values kept in the ASP.NET session
    /// </summary>
    public static class SessionManager
    {
        public static string GetSessionValue(string name)
        {
            return (string)HttpContext.Current.Session[name];
        }

        public static void AddSession(string name, string value)
        {
            HttpContext.Current.Session[name] = value;
        }
    }

    public static class RequestManager
    {
        /// <summary>
        /// The current request's query string
        /// </summary>
        public static NameValueCollection GetNameValueCollection()
        {
            return HttpContext.Current.Request.QueryString;
        }
    }
}
