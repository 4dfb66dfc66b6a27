/*
 * End-to-end checks of the registration form on a site with OTP authentication on. A Browser posts
 * form fields and reads page elements by id. One OtpSite is shared by the whole class, so each
 * test takes a fresh ID and mobile from Registration.NewUser to keep its rows apart. Setting
 * browser.Html back to an earlier page replays old postbacks, which shows that the server, not the
 * page, decides whether a registration can still finish.
 */
namespace Security.Tests;

public class OtpRegistrationTests : IClassFixture<OtpSite>
{
    readonly OtpSite site;

    public OtpRegistrationTests(OtpSite site)
    {
        this.site = site;
    }

    [Fact]
    public void FormOpensWithHeadersPolicyAndCaptcha()
    {
        // Creating a Browser loads the registration page once.
        Browser browser = new Browser(site);

        Assert.Equal("New User Registration", browser.Text("Vts_header1"));
        Assert.Equal("Disclaimer", browser.Text("Disclaimer_Hd"));
        Assert.Contains("name=\"btnSubmit\" value=\"Submit\"", browser.Html);
        Assert.Contains("<h4>Password Policy</h4>", browser.Html);
        // The OTP panel is not rendered until the form has been submitted.
        Assert.Null(browser.Text("divOTP"));
        browser.Get("JpegImage.aspx");
        Assert.Equal("image/jpeg", browser.Response.Content.Headers.ContentType.MediaType);
        // JPEG data starts with the bytes FF D8, so only the first two bytes are checked.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, browser.Response.Content.ReadAsByteArrayAsync().Result.Take(2));
    }

    [Fact]
    public void RefreshGivesNewCaptcha()
    {
        Browser browser = new Browser(site);
        string captcha = browser.Captcha();

        // Clicking an image button posts its x and y coordinates; the values do not matter.
        browser.Post(("imgbtn_RefreshCaptcha.x", "3"), ("imgbtn_RefreshCaptcha.y", "3"));

        // The new captcha must be six upper-case letters or digits and differ from the one shown
        // before.
        Assert.Matches("^[0-9A-Z]{6}$", browser.Captcha());
        Assert.NotEqual(captcha, browser.Captcha());
    }

    [Fact]
    public void FreeUserIdAndMobileAreShownAvailable()
    {
        Browser browser = new Browser(site);
        (string id, string mobile) = Registration.NewUser();

        // Posting the text box's name as __EVENTTARGET triggers its TextChanged handler, just as
        // the auto postback does.
        browser.Post(("__EVENTTARGET", "ucUserRegister$txtUserId"), ("ucUserRegister$txtUserId", id));
        Assert.Equal(site.Message("WAVTS1"), browser.Text("ucUserRegister_lblUserID"));
        browser.Post(("__EVENTTARGET", "ucUserRegister$txtMobile"), ("ucUserRegister$txtMobile", mobile));
        Assert.Equal(site.Message("WAVTS4"), browser.Text("ucUserRegister_lblMobileNoAvail"));
        // The user ID message survives the mobile number's postback.
        Assert.Equal(site.Message("WAVTS1"), browser.Text("ucUserRegister_lblUserID"));
        // The page restores the label from the posted hidden field, so any text the form sends
        // comes back in the label.
        browser.Post(("hidUserIDAvail", "User ID " + id + " < 10 characters"));
        Assert.Equal("User ID " + id + " < 10 characters", browser.Text("ucUserRegister_lblUserID"));
    }

    [Fact]
    public void SubmitSendsOtpAndTheRightOtpRegisters()
    {
        Browser browser = new Browser(site);
        (string id, string mobile) = Registration.NewUser();

        Registration.Submit(browser, id, mobile);
        Assert.EndsWith(mobile, browser.Text("lblOTPHeaderMessage"));
        // LastOtp reads the OTP the site last sent to that mobile.
        string otp = site.LastOtp(mobile);
        Assert.Matches("^[0-9]{6}$", otp);
        browser.Post(("txtOPT", otp), ("btnRegister", "Register"));

        Assert.StartsWith("Your registration is received.", browser.Text("lblLogonMsg"));
        Assert.Contains("<Mode>A</Mode>", Assert.Single(site.QueuedMessages(id)));
    }

    [Fact]
    public void EmptyAndWrongOtpsAreRefusedUntilTheLastAttempt()
    {
        Browser browser = new Browser(site);
        (string id, string mobile) = Registration.NewUser();
        Registration.Submit(browser, id, mobile);
        string otpPage = browser.Html, otp = site.LastOtp(mobile);
        // Picks six digits that are certain to differ from the real OTP.
        string wrongOtp = otp == "000000" ? "111111" : "000000";

        browser.Post(("txtOPT", ""), ("btnRegister", "Register"));
        Assert.Equal(site.Message("WAVTS13"), browser.Text("lblOTPMessage"));
        browser.Post(("txtOPT", wrongOtp), ("btnRegister", "Register"));
        // An empty OTP gets WAVTS13 and is not counted. A wrong one counts, which gives "1 of Max.
        // 3".
        Assert.Equal(site.Message("WAVTS11") + " 1 of Max. 3 attempts", browser.Text("lblOTPMessage"));
        // the next attempt from the OTP page as first shown, as the browser's back button shows it
        browser.Html = otpPage;
        browser.Post(("txtOPT", wrongOtp), ("btnRegister", "Register"));
        // The count comes from the server, not the replayed page, so it reaches 2.
        Assert.Equal(site.Message("WAVTS11") + " 2 of Max. 3 attempts", browser.Text("lblOTPMessage"));
        browser.Post(("txtOPT", wrongOtp), ("btnRegister", "Register"));

        // The third wrong attempt ends the OTP step with WAVTS12 and removes the OTP panel.
        Assert.Equal(site.Message("WAVTS12"), browser.Text("lblErrorMsg"));
        Assert.Null(browser.Text("divOTP"));
        browser.Html = otpPage;
        browser.Post(("txtOPT", otp), ("btnRegister", "Register"));
        // Once the limit is reached, even the right OTP posted from the old page queues nothing.
        Assert.Empty(site.QueuedMessages(id));
    }

    [Fact]
    public void BackReturnsToTheFormWithANewCaptcha()
    {
        Browser browser = new Browser(site);
        (string id, string mobile) = Registration.NewUser();
        Registration.Submit(browser, id, mobile);
        string captcha = browser.Captcha(), otpPage = browser.Html;

        // Back returns to the form and draws a new captcha.
        browser.Post(("btnBack", "Back"));

        Assert.NotNull(browser.Text("divLoginRegistration"));
        Assert.Null(browser.Text("divOTP"));
        Assert.NotEqual(captcha, browser.Captcha());
        browser.Html = otpPage;
        browser.Post(("txtOPT", site.LastOtp(mobile)), ("btnRegister", "Register"));
        // After Back, the OTP sent earlier no longer completes the registration.
        Assert.Empty(site.QueuedMessages(id));
    }

    [Fact]
    public void ResetClearsTheForm()
    {
        Browser browser = new Browser(site);
        // The captcha answer "ABC123" is most likely wrong, so the form comes back with the typed
        // values still in it.
        browser.Post(("ucUserRegister$txtFirstName", "Asha"), ("ucUserRegister$ddlState", "Karnataka"), ("txtCode", "ABC123"), ("btnSubmit", "Submit"));
        Assert.Contains("value=\"Asha\"", browser.Html);

        browser.Post(("Reset1", "Reset"));

        // Reset empties the text boxes, the state selection and the captcha answer.
        Assert.DoesNotContain("value=\"Asha\"", browser.Html);
        Assert.DoesNotContain("selected=\"selected\" value=\"Karnataka\"", browser.Html);
        Assert.DoesNotContain("value=\"ABC123\"", browser.Html);
    }
}
