namespace Security.Tests;

public class OtpSite : Site
{
}

public class PlainSite : Site
{
    public PlainSite() : base("VTS_OTP_AUTH=OFF") { }
}

/// <summary>
/// What a new user types into the form
/// </summary>
public static class Registration
{
    public const string Password = "Secret#123";

    /// <summary>
    /// A user ID and a mobile number of this run's own
    /// </summary>
    public static (string Id, string Mobile) NewUser()
    {
        string number = Random.Shared.Next(100000000).ToString("D8");
        return ("U" + number, "98" + number);
    }

    /// <summary>
    /// Types the ID and the mobile (each posts back as it changes), then the other details and the captcha, and clicks Submit or Register
    /// </summary>
    public static void Submit(Browser browser, string id, string mobile, params (string, string)[] changes)
    {
        browser.Post(("__EVENTTARGET", "ucUserRegister$txtUserId"), ("ucUserRegister$txtUserId", id));
        browser.Post(("__EVENTTARGET", "ucUserRegister$txtMobile"), ("ucUserRegister$txtMobile", mobile));
        List<(string, string)> form = new List<(string, string)>
        {
            ("ucUserRegister$txtFirstName", "Asha"), ("ucUserRegister$txtLastName", "Rao"), ("ucUserRegister$txtDob", "01/02/1990"),
            ("ucUserRegister$txtAddress1", "12 Park Street"), ("ucUserRegister$ddlState", "Karnataka"), ("ucUserRegister$ddlCity", "Bengaluru"),
            ("ucUserRegister$txtEmail", "asha.rao@example.com"), ("txtRegPassword", Password), ("txtConfirmPwd", Password),
            ("txtCode", browser.Captcha()), ("btnSubmit", "Submit")
        };
        form.AddRange(changes);
        browser.Post(form.ToArray());
    }
}
