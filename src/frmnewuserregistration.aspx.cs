/*
 * Runs a self-service registration page that takes one of three paths on each request. A link with
 * mode=act activates a pending account by its GUID: it first passes the stored details on through
 * SendActivationToOdin, then calls Activation. Otherwise Validate checks the form. When config
 * turns OTP on, Page_Init wires the submit button to btnSubmit_Click, which stores and texts a
 * code and keeps the password in session. The OTP step then posts to btnRegister_Click, which
 * checks the code through CheckOTP before it builds a User and sends it with SendUserDataToODIN;
 * with OTP off, the submit button goes straight to btnRegister_Click. Session holds the captcha
 * text, the count of wrong OTP entries and the password between postbacks, and four panels are
 * shown or hidden so that one step appears at a time.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.XPath;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.IO;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using FT.GenericBL;
using FT.UserBL;

/// <summary>
/// Implements IRequiresSessionState so the page gets read and write access to session state, which
/// the captcha check, the OTP attempt count and the Password property all depend on.
/// </summary>
public class NewUserRegistration : FT.BasePage, System.Web.SessionState.IRequiresSessionState
    {
        protected HtmlMeta RegeneratePeriod;
        protected HtmlHead Head1;
        protected ScriptManager ScriptManager1;
        /// <summary>
        /// These hidden inputs carry the user-id and mobile availability messages across postbacks;
        /// Page_Load copies their values into labels inside the user-details control and colours
        /// them.
        /// </summary>
        protected HtmlInputHidden hidUserIDAvail;
        protected HtmlInputHidden hidMobileNoAvail;
        protected UserControls_PopupHeader PopupHeader1;
        protected HtmlTableCell Vts_Tnx;
        protected Label lblLogonMsg;
        protected Button Vts_Login_btn;
        protected HtmlGenericControl VtpSucess_header;
        protected HtmlGenericControl VtpSucess_msg;
        protected HtmlTableCell Th2;
        protected HtmlGenericControl divSuccessMsg;
        protected Label lblActivationMessage;
        protected HyperLink hlkLogin;
        protected HtmlGenericControl divActivated;
        protected HtmlTableCell Vts_header2;
        protected Label lblOTPHeaderMessage;
        protected Literal lblEnterOTP;
        protected TextBox txtOPT;
        protected Button btnBack;
        protected Button btnRegister;
        protected Label lblOTPMessage;
        protected HtmlGenericControl Otp_header;
        protected HtmlGenericControl Otp_msg;
        protected HtmlTableCell Th1;
        /// <summary>
        /// divLoginRegistration, divOTP, divSuccessMsg and divActivated are the step panels; the
        /// handlers that move between steps make one of them visible and hide the rest.
        /// </summary>
        protected HtmlGenericControl divOTP;
        protected HtmlTableCell Vts_header1;
        protected ValidationSummary LoginUserValidationSummary;
        protected Label lblErrorMsg;
        protected UserControls_UserDetails ucUserRegister;
        protected HtmlInputPassword txtRegPassword;
        protected System.Web.UI.WebControls.Image imgHelp;
        protected HtmlInputPassword txtConfirmPwd;
        protected ImageButton imgbtn_RefreshCaptcha;
        protected HtmlGenericControl captcha;
        protected UpdatePanel UpdatePanel1;
        protected Literal Literal1;
        protected TextBox txtCode;
        protected Label lblCaptchaError;
        protected Literal FTWebLiteral9;
        protected CheckBox cbAgree;
        protected Button btnSubmit;
        protected Button Reset1;
        protected HtmlGenericControl Disclaimer_Hd;
        protected HtmlGenericControl Disclaimer_msg;
        protected HtmlTableCell VTS_Declaration;
        protected RequiredFieldValidator rfvRegPwd;
        protected RegularExpressionValidator revPassword;
        protected RequiredFieldValidator rfvCnfrmPwd;
        protected RegularExpressionValidator revConfPwd;
        protected CompareValidator CompareNewConfirmPassword;
        protected RequiredFieldValidator rfvCaptcha;
        protected HtmlGenericControl divLoginRegistration;
        protected HtmlGenericControl dialogform;
        protected HtmlForm frmNewUserRegistration;

        protected string strTNCUrl = "";
        /// <summary>
        /// SetCaptcha replaces this with a URL that carries the current time as a query value, so
        /// the URL changes whenever a new code is stored.
        /// </summary>
        protected string strJpegImagePath = "../JpegImage.aspx";        
        protected string strPwdStrength = ConfigManager.PWD_STRENGTH;
        public string strTnC=ConfigManager.TERMS_AND_CONDITION_URL;
        public string strErrMsg = string.Empty;
        /// <summary>
        /// Static, so one value is shared by every request in the application domain; Page_Load
        /// assigns it again on each non-activation load.
        /// </summary>
        public static string TITLE_USERREGISTRATION;

    /// <summary>
    /// Counts wrong OTP entries under the session key OTPCount; a missing key reads as 0 because
    /// Convert.ToInt32 of null is 0. It is reset on first load, after an OTP is sent and on Back,
    /// and CheckOTP compares it with VTS_OTP_MAX_ATTEMPTS.
    /// </summary>
    public int OTPCounter
    {
        get
        {
            return Convert.ToInt32(Session["OTPCount"]);
        }
        set
        {
            Session["OTPCount"] = value;
        }
    }

    /// <summary>
    /// Holds the typed password between the submit postback and the OTP postback. The password
    /// boxes sit in divLoginRegistration, which is hidden during the OTP step and so not posted
    /// then. An absent value reads as an empty string.
    /// </summary>
    public string Password
    {
        get
        {
            return FT.SessionManager.GetSessionValue("NewUserRegistrationPassword") ?? string.Empty;
        }
        set
        {
            FT.SessionManager.AddSession("NewUserRegistrationPassword", value);
        }
    }
        /// <summary>
        /// Page_Init runs before postback events are raised, so the Click handler attached here
        /// decides which method receives this request's click on btnSubmit.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
    {
            try
            {
                // A value of 1 sends every request to the alternate page along with the query
                // string. The true argument ends the response by throwing ThreadAbortException,
                // which the first catch swallows so that it is not logged.
                if (ConfigManager.VTS_CUSTOMIZED_VIEW == "1")
                {
                    Response.Redirect("~/EndUser/frmNewUserRegistrationS.aspx?" + Request.QueryString, true);
                }
                else
                {
                    
                    string[] getHeaderMessage, messageSplit;
                    string strConfigMessage = ConfigManager.VTS_FillDetail_Header;
                    string strConfigmessageSplit = ConfigManager.VTS_Disclaimer_msg;
                    PopupHeader1.CheckVTSDetails();
                    // Both settings are pipe-separated. With a header setting of
                    // ON|Welcome|Thanks|Login, both headers show Welcome, Vts_Tnx shows Thanks and
                    // the login button reads Login; missing trailing parts leave the markup's own
                    // text in place.
                    messageSplit = strConfigmessageSplit.Split('|');
                    getHeaderMessage = strConfigMessage.Split('|');
                    // Only part 0 of the header setting switches the VTS elements on or off, and
                    // the disclaimer text below is applied only when that part is ON.
                    if (getHeaderMessage[0] == "ON")
                    {
                        Vts_Tnx.Visible = true;
                        VTS_Declaration.Visible = true;
                        Th1.Visible = true; Th2.Visible = true; Vts_header1.Visible = true; Vts_header2.Visible = true; Vts_Login_btn.Visible = true;
                        if (getHeaderMessage != null)
                        {
                            if (getHeaderMessage.Length > 1) { Vts_header1.InnerHtml = getHeaderMessage[1]; Vts_header2.InnerHtml = getHeaderMessage[1]; }
                            if (getHeaderMessage.Length > 2) { Vts_Tnx.InnerHtml = getHeaderMessage[2]; }
                            if (getHeaderMessage.Length > 3) { Vts_Login_btn.Text = getHeaderMessage[3]; }
                        }

                        if (messageSplit != null)
                        {
                            if (messageSplit.Length > 0)
                            {
                                // Part 0 of the disclaimer setting becomes the heading of the
                                // form, OTP and success panels, and part 1 becomes their body
                                // text.
                                Disclaimer_Hd.InnerHtml = messageSplit[0];
                                Otp_header.InnerHtml = messageSplit[0];
                                VtpSucess_header.InnerHtml = messageSplit[0];
                            }

                            if (messageSplit.Length > 1)
                            {
                                Disclaimer_msg.InnerHtml = messageSplit[1];
                                Otp_msg.InnerHtml = messageSplit[1];
                                VtpSucess_msg.InnerHtml = messageSplit[1];
                            }
                        }
                    }
                    else
                    {
                        Vts_Tnx.Visible = false;
                        VTS_Declaration.Visible = false;
                        Th1.Visible = false; Th2.Visible = false; Vts_header1.Visible = false; Vts_header2.Visible = false; Vts_Login_btn.Visible = false;
                    }

                    // With ON, btnSubmit becomes a first step that sends a code, and
                    // bOTPCheckEnabled makes btnRegister_Click check that code instead of the
                    // form. With any other value, btnSubmit registers at once.
                    string strOTPAUTH = ConfigManager.VTS_OTP_AUTH;
                    if (strOTPAUTH == "ON")
                    {
                        bOTPCheckEnabled = true;
                        btnSubmit.Text = "Submit";
                        btnSubmit.Click += new EventHandler(btnSubmit_Click);
                    }
                    else
                    {
                        btnSubmit.Text = "Register";
                        btnSubmit.Click += new EventHandler(btnRegister_Click);
                    }
                   
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (Exception ex)
            {
                // A setup error is logged and the page still renders, keeping whatever controls
                // were set before the failure.
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "Page_Init", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);                
            }             
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // An activation link is handled ahead of everything else and skips the form setup.
                // Its GUID is read from the collection that FT.RequestManager builds, not directly
                // from Request.QueryString.
                if (Request.QueryString["mode"] == "act")
                {
                    System.Collections.Specialized.NameValueCollection nv = FT.RequestManager.GetNameValueCollection();
                    string userguid = nv["Id"];
                    divSuccessMsg.Visible = false;
                    divLoginRegistration.Visible = false;
                    divOTP.Visible = false;
                    divActivated.Visible = true;
                    // The details are forwarded before Activation runs. Each method logs its own
                    // errors, so a failure in the first does not stop the second.
                    SendActivationToOdin(userguid);
                    Activation(userguid);
                }
                else
                {
                    // The captcha, the attempt counter, the length limits and the validator
                    // patterns are set only on the first load; later postbacks do not set them
                    // again.
                    if (!IsPostBack)
                    {
                        OTPCounter = 0;
                        strJpegImagePath = "../JpegImage.aspx";
                        SetCaptcha();
                        txtRegPassword.MaxLength = FT.GenericBL.ConfigManager.PASSWORD_LENGTH;
                        // The two lookaheads reject a password made only of digits or only of
                        // letters, and the character class limits length to
                        // MIN_PASSWORD_LENGTH..PASSWORD_LENGTH. With 8 and 15, abc12345 passes,
                        // while 12345678 and abcdefgh fail.
                        revPassword.ValidationExpression = "(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9<>',._:;~!@#$%^&*(){}+-=\"|`/\\\\\\]\\[]{" + FT.GenericBL.ConfigManager.MIN_PASSWORD_LENGTH + "," + FT.GenericBL.ConfigManager.PASSWORD_LENGTH + "})$";
                        txtConfirmPwd.MaxLength = FT.GenericBL.ConfigManager.PASSWORD_LENGTH;
                        // This is the same rule as for the password box and the same pattern
                        // Validate builds on the server, so the client and the server reject the
                        // same inputs.
                        revConfPwd.ValidationExpression = "(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9<>',._:;~!@#$%^&*(){}+-=\"|`/\\\\\\]\\[]{" + FT.GenericBL.ConfigManager.MIN_PASSWORD_LENGTH + "," + FT.GenericBL.ConfigManager.PASSWORD_LENGTH + "})$";
                    }
                    TITLE_USERREGISTRATION = "User Registration";
                    // Load runs before click events, so cbAgree.Checked is already false by the
                    // time btnSubmit_Click or btnRegister_Click runs.
                    cbAgree.Checked = false;

                    ((Label)(ucUserRegister.FindControl("lblUserID"))).Text = HttpUtility.HtmlEncode(hidUserIDAvail.Value);
                    if (hidUserIDAvail.Value == MsgManager.GetMsgCodeValue("WAVTS1"))
                        ((Label)(ucUserRegister.FindControl("lblUserID"))).Style.Add("color", "#064aae");
                    else
                        ((Label)(ucUserRegister.FindControl("lblUserID"))).Style.Add("color", "#c60303");
                    ((Label)(ucUserRegister.FindControl("lblMobileNoAvail"))).Text = HttpUtility.HtmlEncode(hidMobileNoAvail.Value);
                    if (hidMobileNoAvail.Value == MsgManager.GetMsgCodeValue("WAVTS4"))
                        ((Label)(ucUserRegister.FindControl("lblMobileNoAvail"))).Style.Add("color", "#064aae");
                    else
                        ((Label)(ucUserRegister.FindControl("lblMobileNoAvail"))).Style.Add("color", "#c60303");
                    // The policy HTML is loaded from file or cache on every non-activation
                    // request, under the cache key Password Policy.
                    dialogform.InnerHtml = PasswordPolicy("Password Policy");

                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }

        /// <summary>
        /// Function to Get Password Policy From File or Cache
        /// </summary>
        /// <param name="strCacheName"></param>
        /// <returns></returns>
        public string PasswordPolicy(string strCacheName)
        {
            StreamReader sr = null;
            string strPasswordPolicy = "";
            string strPasswordPolicyPath = "../Files/PasswordPolicy.htm";

            try
            {
                // On a cache miss the file is read and cached for 20 minutes from now, with no
                // sliding renewal. If the file is absent, nothing is cached and an empty string is
                // returned, so the next call looks for the file again.
                if (!CommonMethods.CacheCheck(strCacheName))
                {
                    if (File.Exists(System.Web.HttpContext.Current.Server.MapPath(strPasswordPolicyPath)))
                    {
                        string path = System.Web.HttpContext.Current.Server.MapPath(strPasswordPolicyPath);
                        sr = new StreamReader(path);
                        strPasswordPolicy = sr.ReadToEnd();
                        HttpContext.Current.Cache.Add(strCacheName, strPasswordPolicy, null, DateTime.Now.AddMinutes(20), System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.Normal, null);

                    }
                }
                else
                {
                    strPasswordPolicy = (string)HttpContext.Current.Cache[strCacheName];
                }
            }
            catch
            {
            }
            finally
            {
                // Any read or cache error is swallowed and the method returns whatever text was
                // read so far, possibly empty; the reader is closed here on every path.
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
            }
            return strPasswordPolicy;
        }
        /// <summary>
        /// Send the Activation Details to Odin
        /// </summary>
        public void SendActivationToOdin(string strActivationGuid)
        {
            try
            {
                // A blank GUID does nothing. A null GUID throws on Trim and is logged by the outer
                // catch.
                if (strActivationGuid.Trim().Length != 0)
                {
                    DataTable dtActiveUser = new DataTable();
                    // Looks up the pending registration by GUID with a mode argument of 2. Because
                    // the && short-circuits, Tables[0] is read only when ResponseStatus is true.
                    GenericResponse response = FT.UserBL.User.GetVTSUserDetails(strActivationGuid, 2, GenericConfigManager.WEBADMIN_CONN_STRING);
                    if (response.ResponseStatus && response.ResponseDataset.Tables[0].Rows.Count > 0)
                    {
                        dtActiveUser = response.ResponseDataset.Tables[0];
                        try
                        {
                            // The User is rebuilt from fixed column positions in the returned row:
                            // 21 registration id, 22 group, 1 and 2 names, 5 and 6 address lines,
                            // 9 city, 10 state, 13 and 14 mobile and e-mail, 16 password. A change
                            // to the column order of that result shifts every field, and Mode M
                            // with Status 1 differs from the A and 2 set at registration.
                            User objUser = new User();
                            objUser.IncrementalId = "1";
                            objUser.ProductsAllowed = 0;
                            objUser.Mode = "M";
                            objUser.NewUserRegistrationId = Convert.ToString(dtActiveUser.Rows[0][21]);
                            objUser.GroupId = Convert.ToString(dtActiveUser.Rows[0][22]);
                            objUser.UserId = "";
                            objUser.Category = 4;
                            objUser.Status = 1;
                            objUser.Role = "0";
                            objUser.LoginThroughOdin = false;
                            objUser.OdinUser = true;
                            objUser.FirstName = Convert.ToString(dtActiveUser.Rows[0][1]);
                            objUser.LastName = Convert.ToString(dtActiveUser.Rows[0][2]);
                            objUser.DateOfBirth = "";
                            objUser.Gender = "NA";
                            objUser.FatherHusbandName = string.Empty;
                            objUser.PANNo = string.Empty;
                            objUser.AddressLine1 = Convert.ToString(dtActiveUser.Rows[0][5]);                           
                            objUser.AddressLine2 = Convert.ToString(dtActiveUser.Rows[0][6]);
                            objUser.AddressLine3 = "";
                            objUser.State = Convert.ToString(dtActiveUser.Rows[0][10]);
                            objUser.City = Convert.ToString(dtActiveUser.Rows[0][9]);
                            objUser.PINCode = "";
                            objUser.Phone = null;
                            // Mobile and e-mail come back as byte arrays, the same form
                            // GenericMethods.Compress produces in btnRegister_Click, and are
                            // passed on unchanged; Field<byte[]> gives null for a DBNull cell.
                            objUser.MobileNo = dtActiveUser.Rows[0].Field<byte[]>(13);
                            objUser.Fax = "";
                            objUser.EMailId = dtActiveUser.Rows[0].Field<byte[]>(14); 
                            objUser.Occupation = "";
                            objUser.TaxStatus = "";
                            objUser.IsKYCCompleted = false;
                            objUser.IsForm60Submitted = false;
                            objUser.PwdSendMode = 1;
                            objUser.Password = Convert.ToString(dtActiveUser.Rows[0][16]);
                            objUser.ActivationGUID = strActivationGuid;                            
                            // verifyAndAddUserDetails runs before SendUserDataToODIN, so if it
                            // throws, the send is skipped; either failure is logged by the inner
                            // catch.
                            FT.UserBL.User.verifyAndAddUserDetails(objUser.NewUserRegistrationId , objUser.ActivationGUID, objUser.EMailId , 2);
                            UserMSMQUpload.SendUserDataToODIN(objUser);
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.WriteLog("frmNewUserRegistration.aspx", "SendActivationToOdin", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "SendActivationToOdin", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }

        }

        /// <summary>
        /// Check Activation Premission using GUID From URL
        /// </summary>
        public void Activation(string strActivationGuid)
        {
            try
            {
                if (strActivationGuid.Trim().Length != 0)
                {
                    // A false status shows the first returned message as a failure and stops
                    // there; only a true status goes on to ActivateUserRegistration.
                    GenericResponse response = FT.UserBL.User.GetActivationGuidStatus(strActivationGuid, GenericConfigManager.WEBADMIN_CONN_STRING);
                    if (!response.ResponseStatus)
                    {
                        DisplayMessage(response.Messages[0], false, lblActivationMessage);
                    }
                    else
                    {
                        GenericResponse objActivationResponse = FT.UserBL.User.ActivateUserRegistration(strActivationGuid, GenericConfigManager.WEBADMIN_CONN_STRING);                       
                        if (objActivationResponse.ResponseStatus)
                        {
                            // The login link uses the configured post-registration URL when one is
                            // set, and the site's Login.aspx otherwise. If
                            // ActivateUserRegistration returns false, no message or link is shown.
                            if (!string.IsNullOrEmpty(ConfigManager.VTS_LOGIN_URL_POST_REGISTRATION))
                            {
                                hlkLogin.NavigateUrl = ConfigManager.VTS_LOGIN_URL_POST_REGISTRATION;
                            }
                            else
                            {
                                hlkLogin.NavigateUrl = "~/Login.aspx";
                            }
                            hlkLogin.Visible = true;
                            DisplayMessage(objActivationResponse.Messages[0], true, lblActivationMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "Activation", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }

        /// <summary>
        /// validation Control for Captcha
        /// </summary>
        public void SetCaptcha()
        {
            try
            {
                // DateTime.Now is appended so the image URL differs each time a new code is
                // stored.
                strJpegImagePath = "../JpegImage.aspx?dt=" + DateTime.Now;
                string combination=GenerateRandomCode();
                // The expected text is kept only in session under CaptchaImageText. Once Validate
                // reaches the captcha comparison, a new code replaces the old one whether the
                // entry matched or not.
                FT.SessionManager.AddSession("CaptchaImageText", combination);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "SetCaptcha", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }

        /// <summary>
        /// Builds a six-character code from digits and upper-case letters, 36 choices per position,
        /// using the page's System.Random. All characters are upper case, so the ToUpper applied to
        /// the entry in Validate makes the match case-insensitive.
        /// </summary>
        private string GenerateRandomCode()
        {
            try
            {

                string s = "";
                char[] chars = new char[] {'0','1','2','3','4','5','6','7','8','9',
                                   'A','B','C','D','E','F','G','H','I','J','K','L','M','N',
                                   'O','P','Q','R','S','T','U','V','W','X','Y','Z',};
                for (int i = 0; i < 6; i++)
                {
                    s = s + chars[random.Next(chars.Length)].ToString();
                }
                return s;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "GenerateRandomCode", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                // Rethrown after logging, so the catch in SetCaptcha records the error a second
                // time.
                throw ex;
            }
        }  
      

        /// <summary>
        /// Seeded when the page object is created, giving one generator per request. Field
        /// initialisers run at construction, so its place below GenerateRandomCode does not matter.
        /// </summary>
        System.Random random = new System.Random();
      

        /// <summary>
        /// Event will perform Clear Operation in Register Page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnclear_Click(object sender, EventArgs e)
        {
            // Empties the detail fields, the date of birth, the captcha entry and the agreement
            // box. The password boxes and availability labels keep their contents, and no new
            // captcha code is stored.
            try
            {
                ((TextBox)ucUserRegister.FindControl("txtUserId")).Text = "";
                ((TextBox)ucUserRegister.FindControl("txtFirstName")).Text = "";
                ((TextBox)ucUserRegister.FindControl("txtLastName")).Text = "";
                ucUserRegister.clearDob();
                ((TextBox)ucUserRegister.FindControl("txtAddress1")).Text = "";
                ((TextBox)ucUserRegister.FindControl("txtAddress2")).Text = "";
                ((TextBox)ucUserRegister.FindControl("txtAddress3")).Text = "";
                ((DropDownList)ucUserRegister.FindControl("ddlState")).SelectedIndex = 0;
                ((DropDownList)ucUserRegister.FindControl("ddlCity")).SelectedIndex = 0;
                ((TextBox)ucUserRegister.FindControl("txtMobile")).Text = "";
                ((TextBox)ucUserRegister.FindControl("txtEmail")).Text = "";
                txtCode.Text = "";
                cbAgree.Checked = false;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnclear_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }

        protected void btnRegister_Click(object sender, EventArgs e)
        {
            try
            {
                bool bValidate = false;

                // With OTP on, btnSubmit_Click has already run Validate on the form, so only the
                // code is checked here; with OTP off, the full validation runs now.
                if (bOTPCheckEnabled)
                {
                    bValidate = CheckOTP();
                }
                else
                {
                    bValidate = Validate();
                }

                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnRegister_Click", "Validate :" + bValidate);

            if (bValidate)
            {
                User objUser = new User();
                objUser.IncrementalId = "1";
                objUser.ProductsAllowed = 0;
                objUser.Mode = "A";
                // The requested id is trimmed and upper-cased, the same form Validate used for its
                // availability lookup.
                objUser.NewUserRegistrationId = ((TextBox)ucUserRegister.FindControl("txtUserId")).Text.Trim().ToUpper();
                objUser.GroupId = ConfigManager.VTS_DEFAULT_GROUP_NUR;
                    objUser.UserId = "";
                objUser.Category =4;
                // Mode A and Status 2 are used for a new registration, while SendActivationToOdin
                // later sends Mode M and Status 1 for the same user.
                objUser.Status = 2;
                objUser.Role = "0";
                objUser.LoginThroughOdin = false;
                objUser.OdinUser = true;
                    objUser.FirstName = ((TextBox)ucUserRegister.FindControl("txtFirstName")).Text.Trim();
                    objUser.LastName = ((TextBox)ucUserRegister.FindControl("txtLastName")).Text.Trim();
                    objUser.DateOfBirth = ucUserRegister.getDob();
                    objUser.Gender = "NA";
                    objUser.FatherHusbandName = string.Empty;
                    objUser.PANNo = string.Empty;

                    string strAddress = ((TextBox)ucUserRegister.FindControl("txtAddress1")).Text.Trim().Replace("\r\n", " ");
                    if (strAddress.Length <= 40)
                    {
                        objUser.AddressLine1 = strAddress;
                    }
                    else
                    { 
                        objUser.AddressLine1 = strAddress.Substring(0, 40);
                        objUser.AddressLine2 = strAddress.Substring(40, strAddress.Length - 40);
                    }                   
                    objUser.AddressLine3 = "";
                // SelectedItem.ToString returns the item text, so the state and city names are
                // sent rather than the item values; an empty list leaves SelectedItem null, and
                // the call throws.
                objUser.State = ((DropDownList)ucUserRegister.FindControl("ddlState")).SelectedItem.ToString();
                objUser.City = ((DropDownList)ucUserRegister.FindControl("ddlCity")).SelectedItem.ToString();
                objUser.PINCode = "";
                objUser.Phone = null;
                // Mobile and e-mail are sent in the byte form that GenericMethods.Compress
                // returns, matching the form of the mobile availability lookup.
                objUser.MobileNo = GenericMethods.Compress(((TextBox)ucUserRegister.FindControl("txtMobile")).Text.Trim()); 
                objUser.Fax = "";
                objUser.EMailId = GenericMethods.Compress(((TextBox)ucUserRegister.FindControl("txtEmail")).Text.Trim());
                objUser.Occupation = "";
                objUser.TaxStatus = "";
                objUser.IsKYCCompleted = false;
                objUser.IsForm60Submitted = false;
                    objUser.PwdSendMode = 1;

                    ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnRegister_Click", "bOTPCheckEnabled :" + bOTPCheckEnabled);

                    // In OTP mode the password boxes were not posted on this step, so the session
                    // copy saved by btnSubmit_Click is used.
                    if (bOTPCheckEnabled)
                {
                    objUser.Password = Password;
                }
                else
                {
                    objUser.Password = txtRegPassword.Value.Trim();
                }
                
                // A new GUID is created for each registration attempt and travels with the record.
                objUser.ActivationGUID = Guid.NewGuid().ToString();

                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "NewUserRegistrationId", objUser.NewUserRegistrationId + " ,GroupId : " + objUser.GroupId + " ,Category : " + objUser.Category + " ,Status : " + objUser.Status + " ,FirstName : " + objUser.FirstName + " ,LastName : " + objUser.LastName + " ,DateOfBirth : " + objUser.DateOfBirth + " ,State : " + objUser.State + " ,City : " + objUser.City);

                
                // If sending throws, the error is logged and the current panel stays on screen
                // without the success message.
                UserMSMQUpload.SendUserDataToODIN(objUser);
                DisplaySuccessMessage();
                divSuccessMsg.Visible = true;
                divLoginRegistration.Visible = false;
                divOTP.Visible = false;
                divActivated.Visible = false;

                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnRegister_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);

            }
        }

        /// <summary>
        /// Compares the typed code for the form's mobile number through SaveCheckAndDeleteOTP. On
        /// this page that method is called with 1 right after a code is generated, 3 to compare and
        /// 2 once a code is finished with.
        /// </summary>
        private bool CheckOTP()
        {
            try
            {
                GenericResponse objResp = new GenericResponse();
                string strPhone  = ((TextBox)ucUserRegister.FindControl("txtMobile")).Text.Trim();
                string strOtp = txtOPT.Text.Trim();
                // An empty entry sets WAVTS13 and returns false without calling the business layer
                // or counting an attempt.
                if (strOtp != string.Empty)
                {

                    objResp = FT.UserBL.User.SaveCheckAndDeleteOTP(strPhone,strOtp, 3);
                    if (objResp.ResponseStatus)
                    {
                        // Response code 1 is a match: the stored code is passed to mode 2 before
                        // true is returned, and the result of that call is not checked.
                        if (objResp.ResponseCode == 1)
                        {
                            objResp = FT.UserBL.User.SaveCheckAndDeleteOTP(strPhone,strOtp,2);
                            return true;
                        }
                        else if (objResp.ResponseCode == 2)
                        {
                            // Response code 2 is a mismatch. With a maximum of 3, the first and
                            // second wrong entries leave 2 and 1 tries and show 1 of Max. 3 and 2
                            // of Max. 3. The third leaves 0, so the code is cleared and the user
                            // returns to the form with the fields locked, a new captcha and
                            // message WAVTS12.
                            int iMaxAttempts = ConfigManager.VTS_OTP_MAX_ATTEMPTS;
                            OTPCounter += 1;
                            iMaxAttempts = iMaxAttempts - OTPCounter ; 
                            if (iMaxAttempts > 0)
                            {
                                lblOTPMessage.Text = MsgManager.GetMsgCodeValue("WAVTS11") + " " + OTPCounter + " of Max. " + ConfigManager.VTS_OTP_MAX_ATTEMPTS + " attempts" ;
                            }
                            else
                            {
                                FT.UserBL.User.SaveCheckAndDeleteOTP(strPhone, strOtp, 2);
                                DisableRegistrationControls();
                                divSuccessMsg.Visible = false;
                                divLoginRegistration.Visible = true;
                                divOTP.Visible = false;
                                divActivated.Visible = false;
                                txtCode.Text = string.Empty;
                                SetCaptcha();
                                lblErrorMsg.Text = MsgManager.GetMsgCodeValue("WAVTS12");
                            }
                            return false;
                        }
                    }
                }
                else
                {
                    lblOTPMessage.Text =  MsgManager.GetMsgCodeValue("WAVTS13");
                }
                // Any other response code, or a false status, returns false without changing the
                // OTP message.
                return false;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "CheckOTP", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                // Rethrown; the catch in btnRegister_Click logs it, and no registration is sent.
                throw ex;
            }
        }

        private void DisplaySuccessMessage()
        {
            try
            {
                // Shows the configured registration text. btnRegister_Click also hides the OTP and
                // activation panels after calling this.
                lblLogonMsg.Text = ConfigManager.VTS_REGISTRATION_MESSAGE;
                divLoginRegistration.Visible = false;
                divSuccessMsg.Visible = true;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "DisplaySuccessMessage", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }

        /// <summary>
        /// validation Control
        /// </summary>
        private bool Validate()
        {
            // Checks run in a fixed order and stop at the first failure, which returns false and
            // usually leaves text in lblErrorMsg. The user id is looked up for availability before
            // the name, e-mail, mobile, password and captcha are examined, so an error in those
            // later fields still costs that lookup.
            GenericResponse ObjGrResponse = null;

            try
            {
                //--To Check the User Name--//    
                if (((TextBox)ucUserRegister.FindControl("txtUserId")).Text.Trim().ToUpper() == string.Empty)
                {
                    // An empty user id fails with no message set here.
                    return false;
                }
                if (((TextBox)ucUserRegister.FindControl("txtUserId")).Text.Trim().ToUpper() != string.Empty)
                {
                    // After trimming, an id must be 1 to 10 letters or digits; anything else
                    // fails, again with no message set.
                    Regex objUserIdRegex = new Regex(@"^([a-zA-Z0-9]{1,10})$");
                    string struserId = ((TextBox)ucUserRegister.FindControl("txtUserId")).Text.Trim().ToUpper();
                    Match objUserIdMatch = objUserIdRegex.Match(struserId);
                    if (!objUserIdMatch.Success)
                    {
                        return objUserIdMatch.Success;
                    }
                }
                // On an unavailable id, both the user-id label and the error label get WAVTS2, and
                // the user-id label turns red.
                ObjGrResponse = FT.UserBL.User.CheckNewUserRegsIdAvailability(((TextBox)ucUserRegister.FindControl("txtUserId")).Text.Trim().ToUpper());
                if (!ObjGrResponse.ResponseStatus)
                {
                    ((Label)ucUserRegister.FindControl("lblUserID")).Text = MsgManager.GetMsgCodeValue("WAVTS2");
                    lblErrorMsg.Text = MsgManager.GetMsgCodeValue("WAVTS2");
                    ((Label)ucUserRegister.FindControl("lblUserID")).Style.Add("color", "#c60303");
                    return ObjGrResponse.ResponseStatus;
                }

                //---User Regestration Full Details Valiadtion---//
                if (((TextBox)ucUserRegister.FindControl("txtFirstName")).Text.Trim() == string.Empty)
                {
                    lblErrorMsg.Text = "FirstName should not empty";
                    return false;
                }

                if (((TextBox)ucUserRegister.FindControl("txtFirstName")).Text.Trim() != string.Empty)
                {
                    // Matched against the upper-cased first name. The pattern allows letters,
                    // digits, spaces and a fixed set of symbols, one or more characters long.
                    Regex objFirstNameRegex = new Regex("^(([a-zA-Z0-9~!@#$%^&*()_+=/><.?\\&;:{}' ]+))$");
                    string strFirstName = ((TextBox)ucUserRegister.FindControl("txtFirstName")).Text.Trim().ToUpper();
                    Match objFirstNameMatch = objFirstNameRegex.Match(strFirstName);
                    if (!objFirstNameMatch.Success)
                    {
                        lblErrorMsg.Text = "FirstName has special characters";
                        return false;
                    }
                }               

                if (((TextBox)ucUserRegister.FindControl("txtEmail")).Text.Trim() == string.Empty)
                {
                    lblErrorMsg.Text = "Email should not be empty";
                    return false;
                }
                if (((TextBox)ucUserRegister.FindControl("txtEmail")).Text.Trim() != string.Empty)
                {
                    // The e-mail pattern is matched against the upper-cased text; \w matches
                    // letters of either case, so upper-casing does not change the result.
                    Regex objEmailIdRegex = new Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
                    string strEmailId = ((TextBox)ucUserRegister.FindControl("txtEmail")).Text.Trim().ToUpper();
                    Match objEmailIdMatch = objEmailIdRegex.Match(strEmailId);
                    if (!objEmailIdMatch.Success)
                    {
                        lblErrorMsg.Text = "Email should not be proper format";
                        return false;
                    }
                }

                if (((TextBox)ucUserRegister.FindControl("txtMobile")).Text.Trim() == string.Empty)
                {
                    lblErrorMsg.Text = "Mobile No should not be empty";
                    return false;
                }

                // The label must hold exactly the WAVTS4 text that Page_Load copied from
                // hidMobileNoAvail, so the page must already show the number as available before
                // the server lookup runs. On failure, the same message is set as for an empty
                // number.
                if (((Label)ucUserRegister.FindControl("lblMobileNoAvail")).Text.Trim() != MsgManager.GetMsgCodeValue("WAVTS4"))
                {
                    lblErrorMsg.Text = "Mobile No should not be empty";
                    return false;
                }

                // The server repeats the availability lookup with the compressed number and logs
                // the label text, the user id and the result before acting on it.
                ObjGrResponse = FT.UserBL.User.CheckNewUserMobileNoAvailability(GenericMethods.Compress(((TextBox)ucUserRegister.FindControl("txtMobile")).Text.Trim()));
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "lblMobileNoAvail", ((Label)ucUserRegister.FindControl("lblMobileNoAvail")).Text.Trim() + ":" + ((TextBox)ucUserRegister.FindControl("txtUserId")).Text.Trim().ToUpper() + ":" + ObjGrResponse.ResponseStatus);

                if (!ObjGrResponse.ResponseStatus)
                {
                    ((Label)ucUserRegister.FindControl("lblMobileNoAvail")).Text = MsgManager.GetMsgCodeValue("WAVTS5");
                    ((Label)ucUserRegister.FindControl("lblMobileNoAvail")).Style.Add("color", "#c60303");
                    lblErrorMsg.Text = MsgManager.GetMsgCodeValue("WAVTS5");
                    return ObjGrResponse.ResponseStatus;
                }


                if (txtRegPassword.Value.Trim() == string.Empty)
                {
                    lblErrorMsg.Text = "Password should not be empty";
                    return false;
                }
                if (txtConfirmPwd.Value.Trim() == string.Empty)
                {
                    lblErrorMsg.Text = "Confirm Password should not be empty";
                    return false;
                }
                if (txtRegPassword.Value.Trim() != string.Empty)
                {
                    // This is the same pattern the validators get in Page_Load, written here as a
                    // verbatim string.
                    Regex objPwdRegex = new Regex(@"(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9<>',._:;~!@#$%^&*(){}+-=""|`/\\\]\[]{" + ConfigManager.MIN_PASSWORD_LENGTH + "," + ConfigManager.PASSWORD_LENGTH + "})$");
                    string strPwd = txtRegPassword.Value.Trim();
                    Match objPwdMatch = objPwdRegex.Match(strPwd);
                    if (!objPwdMatch.Success)
                    {
                        lblErrorMsg.Text = MsgManager.GetMsgCodeValue("WAVTS9");
                        return objPwdMatch.Success;
                    }
                }
                if (txtConfirmPwd.Value.Trim() != string.Empty)
                {
                    Regex objConfirmPwdRegex = new Regex(@"(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9<>',._:;~!@#$%^&*(){}+-=""|`/\\\]\[]{" + ConfigManager.MIN_PASSWORD_LENGTH + "," + ConfigManager.PASSWORD_LENGTH + "})$"); 
                    string strConfirmPwd = txtConfirmPwd.Value.Trim();
                    Match objConfirmPwdMatch = objConfirmPwdRegex.Match(strConfirmPwd);
                    if (!objConfirmPwdMatch.Success)
                    {
                        lblErrorMsg.Text = MsgManager.GetMsgCodeValue("WAVTS9");
                        return objConfirmPwdMatch.Success;
                    }
                }
                // Both boxes are compared after trimming, and the result is case-sensitive.
                if (txtRegPassword.Value.Trim() != txtConfirmPwd.Value.Trim())
                {
                    lblErrorMsg.Text = MsgManager.GetMsgCodeValue("WAVTS10");
                    return false;
                }
                // Rejects a password equal to the user id regardless of case: an id of AB12CD34
                // with a password of ab12cd34 fails here.
                if (((TextBox)ucUserRegister.FindControl("txtUserId")).Text.Trim().ToUpper() == txtConfirmPwd.Value.Trim().ToUpper())
                {
                    lblErrorMsg.Text = "UserId,PWD should not be same " + MsgManager.GetMsgCodeValue("WAVTS9");
                    return false;
                }

                if (txtCode.Text.Trim().ToUpper() == string.Empty)
                {
                    lblErrorMsg.Text = "CaptchaVal should not be empty ";
                    return false;
                }
                // The comparison upper-cases the entry without trimming it, unlike the empty check
                // above, so spaces around the code make it fail. On failure the entry is cleared
                // and a new code is stored.
                string captchaString = FT.SessionManager.GetSessionValue("CaptchaImageText");
                if (txtCode.Text.ToUpper() != captchaString)
                {
                    lblCaptchaError.Visible = true;
                    lblCaptchaError.Text = MsgManager.GetMsgCodeValue("11005");
                    txtCode.Text = "";
                    SetCaptcha();
                    return false;
                }
                lblCaptchaError.Visible = false;
                // A new code is stored on success as well, so the same answer cannot pass a second
                // submit.
                SetCaptcha();
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "Validate", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                // Rethrown to the calling click handler, which logs it.
                throw ex;
            }

        }

        protected void imgbtn_RefreshCaptcha_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // Stores a new code and image URL without clearing what the user has typed.
                SetCaptcha();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "imgbtn_RefreshCaptcha_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }

        /// <summary>
        /// To send OTP to Registered Mobile Number  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a form that passes every check, including the captcha, leads to an OTP
                // being generated.
                if (Validate())
                {
                    GenericResponse objResp = new GenericResponse();
                    string strPhone  = ((TextBox)ucUserRegister.FindControl("txtMobile")).Text.Trim();
                    string strOTP = GenerateRandomOTP();
                    // The password is saved to session before the form panel is hidden, because
                    // btnRegister_Click reads it from Password on the OTP postback.
                    Password= txtRegPassword.Value.Trim();
                        // Mode 1 stores the new code against the mobile number. The SMS is sent
                        // only if that succeeds; otherwise the form stays visible and no message
                        // is set.
                        objResp = FT.UserBL.User.SaveCheckAndDeleteOTP(strPhone, strOTP, 1);
                    ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnSubmit_Click", "objResp.ResponseStatus :" + objResp.ResponseStatus + " Phone :" + strPhone + " , " + 1);
                    if (objResp.ResponseStatus)
                        {
                        // Sends the code using the configured text and subject templates, then
                        // locks the detail fields and resets the attempt count for the new code.
                        FT.UserBL.User.SendOTPForVTS(strPhone, strOTP, ConfigManager.VTS_OTP_SMS_TEXT_TEMPLATE, ConfigManager.VTS_OTP_SMS_SUBJECT_TEMPLATE);
                        DisableRegistrationControls();
                        cbAgree.Checked = false;
                        OTPCounter = 0;
                        txtOPT.Text = string.Empty;
                        lblOTPHeaderMessage.Text = ConfigManager.VTS_OTP_HEAD_MESSAGE + " " + strPhone;
                        lblEnterOTP.Text = ConfigManager.VTS_OTP_LABEL + ":";
                        lblOTPMessage.Text = string.Empty;
                        divSuccessMsg.Visible = false;
                        divLoginRegistration.Visible = false;
                        divOTP.Visible = true;
                        divActivated.Visible = false;
                    }
                    // Reset is disabled whenever validation passes, even if storing the OTP
                    // failed.
                    Reset1.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnSubmit_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }

        /// <summary>
        /// Disables the user id, names, first address line, state, city, e-mail and mobile.
        /// btnBack_Click turns only the mobile box back on.
        /// </summary>
        private void DisableRegistrationControls()
        {
            try
            {
                ((TextBox)ucUserRegister.FindControl("txtUserId")).Enabled = false;
                ((TextBox)ucUserRegister.FindControl("txtFirstName")).Enabled = false;
                ((TextBox)ucUserRegister.FindControl("txtLastName")).Enabled = false;
                ((TextBox)ucUserRegister.FindControl("txtAddress1")).Enabled = false;
                ((DropDownList)ucUserRegister.FindControl("ddlState")).Enabled = false;
                ((DropDownList)ucUserRegister.FindControl("ddlCity")).Enabled = false;                
                ((TextBox)ucUserRegister.FindControl("txtEmail")).Enabled = false;
                ((TextBox)ucUserRegister.FindControl("txtMobile")).Enabled = false;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnSubmit_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }
        private string GenerateRandomOTP()
        {
            try
            {
                string availableChars = "1234567890";
                // The length comes from VTS_OTP_LENGTH. A value of 0 gives an empty code, and a
                // non-numeric value throws, which is logged and rethrown.
                int iOTPLength = Convert.ToInt32(ConfigManager.VTS_OTP_LENGTH);
                char[] randNumber = new char[iOTPLength];

                using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                {
                    byte[] randomByte = new byte[1];
                    for (int i = 0; i < iOTPLength; i++)
                    {
                        // Bytes 250 to 255 are drawn again, so the 250 values that are kept split
                        // evenly at 25 per digit and the modulo adds no bias.
                        do { rng.GetBytes(randomByte); } while (randomByte[0] >= 250);
                        // For example, byte 137 gives 137 % 10 = 7, and index 7 of 1234567890 is
                        // the character 8.
                        randNumber[i] = availableChars[randomByte[0] % availableChars.Length];
                    }
                }

                return new string(randNumber);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "GenerateRandomOTP", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                throw ex;
            }
        }

		  /// <summary>
        /// Back to registration form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnBack_Click(object sender, EventArgs e)
        {
			try
			{						
				// Leaves the OTP step: the attempt count is reset, and the stored code for the
				// mobile number is cleared with mode 2 and an empty code.
				OTPCounter = 0;
                FT.UserBL.User.SaveCheckAndDeleteOTP(((TextBox)ucUserRegister.FindControl("txtMobile")).Text.Trim(), string.Empty, 2);
                txtCode.Text = string.Empty;
				// A new captcha is stored because submitting again runs Validate, which checks it.
				SetCaptcha();				
				lblErrorMsg.Text = string.Empty;
                // Every detail field stays locked except the mobile box, so the number is the only
                // detail that can change before the next submit.
                DisableRegistrationControls();
                ((TextBox)ucUserRegister.FindControl("txtMobile")).Enabled = true;
				divSuccessMsg.Visible = false;
				divLoginRegistration.Visible = true;
				divOTP.Visible = false;
                divActivated.Visible = false;
                
			}
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnBack_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }
        protected void btnLoginVts_Click(object sender, EventArgs e)
        {
            try
            {
                string strLoginURL = ConfigManager.VTS_LOGIN_URL_POST_REGISTRATION;
                // Passing false lets the request finish instead of throwing ThreadAbortException,
                // so the catch only logs errors raised by Response.Redirect itself.
                Response.Redirect(strLoginURL, false);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("frmNewUserRegistration.aspx", "btnLoginVts_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }

        }
        /// <summary>
        /// A per-request flag that stays false until Page_Init finds VTS_OTP_AUTH set to ON.
        /// btnRegister_Click reads it in the same request to choose between CheckOTP and Validate.
        /// </summary>
        public bool bOTPCheckEnabled = false;
    }
