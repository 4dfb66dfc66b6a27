-- WebAdmin database of the registration page (PostgreSQL); safe to load twice.
-- GetVTSUserDetails reads the registration by column index: keep the columns in this order.
CREATE TABLE IF NOT EXISTS newuserregistration (
    id serial PRIMARY KEY,
    firstname varchar(100),
    lastname varchar(100),
    dateofbirth varchar(20),
    gender varchar(10),
    addressline1 varchar(200),
    addressline2 varchar(200),
    addressline3 varchar(200),
    pincode varchar(10),
    city varchar(100),
    state varchar(100),
    phone varchar(20),
    fax varchar(20),
    mobileno bytea,
    emailid bytea,
    panno varchar(20),
    password varchar(100),
    category int,
    status int,
    activationguid varchar(50),
    createdon timestamp DEFAULT now(),
    newuserregistrationid varchar(50) UNIQUE,
    groupid varchar(20)
);

CREATE TABLE IF NOT EXISTS userotp (
    phone varchar(20) PRIMARY KEY,
    otp varchar(10)
);
