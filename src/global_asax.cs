namespace ASP
{
    /// <summary>
    /// The application class that the page's ApplicationInstance names
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
