/*
 * Serves the captcha: it draws the text that the session holds as CaptchaImageText onto a 160 by
 * 50 bitmap and writes it to the response as a JPEG. IRequiresSessionState gives the page the
 * session access it needs to read that text. Any exception is logged rather than shown.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FT.GenericBL;

/// <summary>
/// The captcha image: the session's CaptchaImageText as a JPEG
/// </summary>
public class JpegImage : FT.BasePage, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            using (Bitmap bitmap = new Bitmap(160, 50))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 22, FontStyle.Bold))
            {
                graphics.Clear(Color.WhiteSmoke);
                graphics.DrawString(FT.SessionManager.GetSessionValue("CaptchaImageText"), font, Brushes.DarkBlue, 8, 8);
                // Clearing drops any output buffered before, so the response carries only the
                // image bytes with the image/jpeg type.
                Response.Clear();
                Response.ContentType = "image/jpeg";
                bitmap.Save(Response.OutputStream, ImageFormat.Jpeg);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("JpegImage.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
}
