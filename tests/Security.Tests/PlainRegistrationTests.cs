/*
 * End-to-end checks of registration with OTP authentication off (PlainSite sets VTS_OTP_AUTH=OFF),
 * where clicking Register finishes sign-up at once. The Register helper submits a fresh user,
 * asserts one Mode A queue message and reads the activation GUID from its XML, which the
 * activation test then uses. The tests cover: an ID and mobile showing as taken once stored,
 * invalid fields and a wrong captcha refused with their messages, an activation link that works
 * once, the login redirect after registration and the redirect to the customized view.
 */
namespace Security.Tests;

public class PlainRegistrationTests : IClassFixture<PlainSite>
{
    readonly PlainSite site;

    public PlainRegistrationTests(PlainSite site)
    {
        this.site = site;
    }

    /// <summary>
    /// Registers a new user and answers its ID and activation GUID
    /// </summary>
    (string Id, string Mobile, string Guid) Register(Browser browser)
    {
        (string id, string mobile) = Registration.NewUser();
        // The extra change replaces Submit's default button, so the click is Register.
        Registration.Submit(browser, id, mobile, ("btnSubmit", "Register"));
        Assert.StartsWith("Your registration is received.", browser.Text("lblLogonMsg"));
        string message = Assert.Single(site.QueuedMessages(id));
        Assert.Contains("<Mode>A</Mode>", message);
        // The GUID is the text of the serialized User's ActivationGUID element.
        return (id, mobile, System.Text.RegularExpressions.Regex.Match(message, "<ActivationGUID>(.*)</ActivationGUID>").Groups[1].Value);
    }

    [Fact]
    public void RegisterStoresTheUserSoItsIdAndMobileAreTaken()
    {
        Browser registered = new Browser(site);
        // The captcha is read before registering so that its answer can be posted again later.
        string captcha = registered.Captcha();
        (string id, string mobile, _) = Register(registered);
        Browser browser = new Browser(site);

        browser.Post(("__EVENTTARGET", "ucUserRegister$txtUserId"), ("ucUserRegister$txtUserId", id));
        // A stored ID now gives WAVTS2, and a stored mobile gives WAVTS5.
        Assert.Equal(site.Message("WAVTS2"), browser.Text("ucUserRegister_lblUserID"));
        browser.Post(("__EVENTTARGET", "ucUserRegister$txtMobile"), ("ucUserRegister$txtMobile", mobile));
        Assert.Equal(site.Message("WAVTS5"), browser.Text("ucUserRegister_lblMobileNoAvail"));
        // the form posted once more for another user, with the captcha answered before
        (string otherId, string otherMobile) = Registration.NewUser();
        registered.Html = registered.PreviousHtml;
        Registration.Submit(registered, otherId, otherMobile, ("txtCode", captcha), ("btnSubmit", "Register"));
        // An answer that was already used for a registration is refused with 11005, and nothing is
        // queued for the other user.
        Assert.Equal(site.Message("11005"), registered.Text("lblCaptchaError"));
        Assert.Empty(site.QueuedMessages(otherId));
    }

    [Fact]
    public void InvalidInputIsRefusedWithItsMessage()
    {
        Browser browser = new Browser(site);
        (string id, string mobile) = Registration.NewUser();
        (string Field, string Value, string Confirm, string Error)[] cases =
        {
            ("ucUserRegister$txtFirstName", "", null, "FirstName should not empty"),
            ("ucUserRegister$txtEmail", "", null, "Email should not be empty"),
            ("ucUserRegister$txtEmail", "asha.rao", null, "Email should not be proper format"),
            ("ucUserRegister$txtMobile", "", null, "Mobile No should not be empty"),
            ("txtRegPassword", "onlyletters", "onlyletters", site.Message("WAVTS9")),
            ("txtRegPassword", "Secret#124", Registration.Password, site.Message("WAVTS10")),
            ("txtRegPassword", id, id, "UserId,PWD should not be same " + site.Message("WAVTS9")),
        };
        foreach ((string field, string value, string confirm, string error) in cases)
        {
            // A null confirmation uses the default password, so only the field under test is
            // wrong. The "Secret#124" row pairs with "Secret#123" to produce the mismatch message
            // WAVTS10.
            Registration.Submit(browser, id, mobile, (field, value), ("txtConfirmPwd", confirm ?? Registration.Password), ("btnSubmit", "Register"));
            Assert.Equal(error, browser.Text("lblErrorMsg"));
        }
        // A wrong captcha with every other field valid.
        Registration.Submit(browser, id, mobile, ("txtCode", "WRONG1"), ("btnSubmit", "Register"));
        Assert.Equal(site.Message("11005"), browser.Text("lblCaptchaError"));
        // None of the refused submissions queued a message.
        Assert.Empty(site.QueuedMessages(id));
    }

    [Fact]
    public void ActivationLinkActivatesOnce()
    {
        (string id, _, string guid) = Register(new Browser(site));

        // The link with mode=act activates the account and queues a Mode M message for the user.
        Browser browser = new Browser(site, "EndUser/frmNewUserRegistration.aspx?mode=act&Id=" + guid);
        Assert.Equal("Your account is activated. You can now log in.", browser.Text("lblActivationMessage"));
        Assert.Contains("Login.aspx\">Login</a>", browser.Html);
        Assert.Contains("<Mode>M</Mode>", site.QueuedMessages(id).Last());

        // Loading the same link again finds the account active, and a random GUID matches no row.
        browser.Get(browser.Page);
        Assert.Equal("This account is already activated.", browser.Text("lblActivationMessage"));
        browser.Get("EndUser/frmNewUserRegistration.aspx?mode=act&Id=" + Guid.NewGuid());
        Assert.Equal("The activation link is not valid.", browser.Text("lblActivationMessage"));
    }

    [Fact]
    public void LoginButtonAfterRegistrationGoesToTheLoginPage()
    {
        Browser browser = new Browser(site);
        Register(browser);

        browser.Post(("Vts_Login_btn", "Login"));

        // The Login button answers with a 302 redirect to Login.aspx.
        Assert.Equal(302, (int)browser.Response.StatusCode);
        Assert.EndsWith("/Login.aspx", browser.Response.Headers.Location.OriginalString);
    }

    [Fact]
    public void CustomizedViewRedirectsToTheCustomizedPage()
    {
        using Site customized = new Site("VTS_CUSTOMIZED_VIEW=1");

        // The lang parameter is carried over into the customized page's URL.
        Browser browser = new Browser(customized, "EndUser/frmNewUserRegistration.aspx?lang=en");

        Assert.Equal(302, (int)browser.Response.StatusCode);
        Assert.EndsWith("/EndUser/frmNewUserRegistrationS.aspx?lang=en", browser.Response.Headers.Location.OriginalString);
    }
}
