/*
 * Registration data work on the WebAdmin PostgreSQL database, and the hand-off of a registered
 * user to the back office. Each static method on User builds one parameterized statement and hands
 * Execute a callback that turns the command's result into a GenericResponse. Execute owns the
 * connection, the parameters and the error handling. The OTP flow saves a code with mode 1, sends
 * it by SMS, checks it with mode 3 and removes it with mode 2. Activation first reads the status
 * by GUID, then sets it to 1. SendUserDataToODIN inserts a new user before queuing its XML, so a
 * failed insert stops the queue message.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using FT.GenericBL;
using Npgsql;

namespace FT.UserBL
{
    /// <summary>
    /// A portal user, and the registration's work on the WebAdmin database
    /// </summary>
    public class User
    {
        public string IncrementalId { get; set; }
        public int ProductsAllowed { get; set; }
        public string Mode { get; set; }
        public string NewUserRegistrationId { get; set; }
        public string GroupId { get; set; }
        public string UserId { get; set; }
        public int Category { get; set; }
        public int Status { get; set; }
        public string Role { get; set; }
        public bool LoginThroughOdin { get; set; }
        public bool OdinUser { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DateOfBirth { get; set; }
        public string Gender { get; set; }
        public string FatherHusbandName { get; set; }
        public string PANNo { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string PINCode { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// MobileNo and EMailId are byte arrays, matched in the queries below by exact byte
        /// equality. They must be encoded exactly as they were stored; the user control passes GZip
        /// bytes of the trimmed mobile text.
        /// </summary>
        public byte[] MobileNo { get; set; }
        public string Fax { get; set; }
        public byte[] EMailId { get; set; }
        public string Occupation { get; set; }
        public string TaxStatus { get; set; }
        public bool IsKYCCompleted { get; set; }
        public bool IsForm60Submitted { get; set; }
        public int PwdSendMode { get; set; }
        public string Password { get; set; }
        public string ActivationGUID { get; set; }

        public static GenericResponse CheckNewUserRegsIdAvailability(string userId)
        {
            // ResponseStatus true means the ID is free, because ExecuteScalar returns null when no
            // row matches. A database error also ends in false, with Execute's message added.
            return Execute("CheckNewUserRegsIdAvailability", GenericConfigManager.WEBADMIN_CONN_STRING,
                (command, response) => response.ResponseStatus = command.ExecuteScalar() == null,
                "SELECT 1 FROM newuserregistration WHERE newuserregistrationid = @p0", userId);
        }

        public static GenericResponse CheckNewUserMobileNoAvailability(byte[] mobileNo)
        {
            return Execute("CheckNewUserMobileNoAvailability", GenericConfigManager.WEBADMIN_CONN_STRING,
                (command, response) => response.ResponseStatus = command.ExecuteScalar() == null,
                "SELECT 1 FROM newuserregistration WHERE mobileno = @p0", mobileNo);
        }

        /// <summary>
        /// Mode 1 keeps the OTP as the phone's only one, 3 checks it (ResponseCode 1 match, 2 no match), 2 deletes the phone's OTP
        /// </summary>
        public static GenericResponse SaveCheckAndDeleteOTP(string phone, string otp, int mode)
        {
            // Mode 1 sends delete and insert as one command text, so each save replaces any OTP
            // the phone had before. Any mode other than 1 or 3 falls through to the delete.
            string sql = mode == 1 ? "DELETE FROM userotp WHERE phone = @p0; INSERT INTO userotp (phone, otp) VALUES (@p0, @p1)"
                : mode == 3 ? "SELECT otp FROM userotp WHERE phone = @p0"
                : "DELETE FROM userotp WHERE phone = @p0";
            return Execute("SaveCheckAndDeleteOTP", GenericConfigManager.WEBADMIN_CONN_STRING, (command, response) =>
            {
                // For modes 1 and 2 the statements return no rows, so ExecuteScalar gives null and
                // the value matters only in mode 3.
                object savedOtp = command.ExecuteScalar();
                // Modes 1 and 2 succeed whenever nothing throws. Mode 3 fails when the phone has
                // no stored OTP.
                response.ResponseStatus = mode != 3 || savedOtp != null;
                // Example: stored "123456" and otp "123456" give Status true with Code 1. Otp
                // "000000" gives true with Code 2. No stored row gives false with Code 2. The
                // comparison is exact ordinal string equality.
                response.ResponseCode = mode != 3 ? 0 : otp == (savedOtp as string) ? 1 : 2;
            }, sql, phone, otp);
        }

        public static GenericResponse SendOTPForVTS(string phone, string otp, string textTemplate, string subjectTemplate)
        {
            // Every "#OTP#" in the template is replaced. Nothing here catches an exception from
            // the gateway, so it reaches the caller. Once Send returns, ResponseStatus is true.
            SmsGateway.Send(phone, subjectTemplate, textTemplate.Replace("#OTP#", otp));
            return new GenericResponse { ResponseStatus = true };
        }

        public static GenericResponse GetVTSUserDetails(string activationGuid, int status, string connectionString)
        {
            // Unlike the availability checks, this method and the two activation methods take the
            // connection string as an argument.
            return Execute("GetVTSUserDetails", connectionString, (command, response) =>
            {
                response.ResponseDataset = new DataSet();
                // Fills one table with all matching rows. ResponseStatus is true even when the
                // table is empty, so callers must check the row count.
                new NpgsqlDataAdapter(command).Fill(response.ResponseDataset);
                response.ResponseStatus = true;
            }, "SELECT * FROM newuserregistration WHERE activationguid = @p0 AND status = @p1", activationGuid, status);
        }

        public static GenericResponse verifyAndAddUserDetails(string userId, string activationGuid, byte[] emailId, int status)
        {
            // True only when a single row matches all four values, including the email bytes.
            return Execute("verifyAndAddUserDetails", GenericConfigManager.WEBADMIN_CONN_STRING,
                (command, response) => response.ResponseStatus = command.ExecuteScalar() != null,
                "SELECT 1 FROM newuserregistration WHERE newuserregistrationid = @p0 AND activationguid = @p1 AND emailid = @p2 AND status = @p3",
                userId, activationGuid, emailId, status);
        }

        public static GenericResponse GetActivationGuidStatus(string activationGuid, string connectionString)
        {
            return Execute("GetActivationGuidStatus", connectionString, (command, response) =>
            {
                object status = command.ExecuteScalar();
                // Only status 2 counts as waiting for activation. A missing GUID gives false with
                // "not valid", and status 1 gives false with "already activated". The (int) cast
                // needs the column to come back as Int32; any other type throws, and Execute
                // catches it.
                response.ResponseStatus = status != null && (int)status == 2;
                if (!response.ResponseStatus)
                    response.Messages.Add(status == null ? "The activation link is not valid." : "This account is already activated.");
            }, "SELECT status FROM newuserregistration WHERE activationguid = @p0", activationGuid);
        }

        public static GenericResponse ActivateUserRegistration(string activationGuid, string connectionString)
        {
            return Execute("ActivateUserRegistration", connectionString, (command, response) =>
            {
                // The update sets status 1 on matching rows whatever their current status. So on
                // an already active account it still reports success, and only
                // GetActivationGuidStatus tells a pending row from an active one.
                response.ResponseStatus = command.ExecuteNonQuery() > 0;
                response.Messages.Add(response.ResponseStatus ? "Your account is activated. You can now log in." : "The activation link is not valid.");
            }, "UPDATE newuserregistration SET status = 1 WHERE activationguid = @p0", activationGuid);
        }

        /// <summary>
        /// Runs one statement with its values as parameters @p0, @p1, ...; a database error is logged and answers ResponseStatus false
        /// </summary>
        internal static GenericResponse Execute(string method, string connectionString, Action<NpgsqlCommand, GenericResponse> run, string sql, params object[] values)
        {
            // A new response for each call. ResponseStatus starts false, so a callback that sets
            // nothing reports failure.
            GenericResponse response = new GenericResponse();
            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                {
                    // Values are named p0, p1, … in the order given, and must line up with the @p
                    // placeholders in the SQL. Null becomes DBNull, so the column gets SQL NULL.
                    // AddWithValue infers the database type from each value's .NET type.
                    for (int i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    // The connection opens only after all parameters are in place. It and the
                    // command are disposed once the callback returns, so the callback must not
                    // keep the command.
                    connection.Open();
                    run(command, response);
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from opening the connection and from the callback alike. It
                // logs them under page "User" with the calling method's name.
                ErrorLog.WriteLog("User", method, GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                response.ResponseStatus = false;
                // The general message comes after any message the callback had added before it
                // threw.
                response.Messages.Add("The request could not be completed, please try again later.");
            }
            return response;
        }
    }

    public static class UserMSMQUpload
    {
        /// <summary>
        /// Stores a new registration (Mode A), then sends the user as XML to the back office's upload queue
        /// </summary>
        public static void SendUserDataToODIN(User user)
        {
            // Only mode "A" inserts a row. Every other mode goes straight to the queue message.
            if (user.Mode == "A")
            {
                // The 21 values map in order to @p0 through @p20 and to the column list.
                // Reordering either one shifts values into the wrong columns without any error.
                GenericResponse stored = User.Execute("SendUserDataToODIN", GenericConfigManager.WEBADMIN_CONN_STRING, (command, response) => response.ResponseStatus = command.ExecuteNonQuery() > 0,
                    "INSERT INTO newuserregistration (firstname, lastname, dateofbirth, gender, addressline1, addressline2, addressline3, pincode, city, state, phone, fax, mobileno, emailid, panno, password, category, status, activationguid, newuserregistrationid, groupid) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20)",
                    user.FirstName, user.LastName, user.DateOfBirth, user.Gender, user.AddressLine1, user.AddressLine2, user.AddressLine3, user.PINCode, user.City, user.State,
                    user.Phone, user.Fax, user.MobileNo, user.EMailId, user.PANNo, user.Password, user.Category, user.Status, user.ActivationGUID, user.NewUserRegistrationId, user.GroupId);
                // Throwing here means no queue message is sent for a user that was not stored. The
                // exception is not caught in this method.
                if (!stored.ResponseStatus)
                    throw new InvalidOperationException("The registration of " + user.NewUserRegistrationId + " could not be stored.");
            }
            using (StringWriter writer = new StringWriter())
            {
                // XmlSerializer writes every public read/write property of User, byte arrays as
                // base64. Serializing through a StringWriter gives an XML declaration with UTF-16
                // encoding.
                new XmlSerializer(typeof(User)).Serialize(writer, user);
                UploadQueue.Send(writer.ToString());
            }
        }
    }
}
