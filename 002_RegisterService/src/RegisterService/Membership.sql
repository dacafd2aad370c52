-- The membership tables that MemberService's SQL reads (connection strings MembershipContext and Membership) on SQLite.
create table HS_MemberProfile (
    MemberID integer primary key,
    UserName nvarchar(100),
    NickName nvarchar(100),
    PrimaryEmail nvarchar(200),
    SecondaryEmail nvarchar(200),
    HomePhone nvarchar(50),
    MobilePhone nvarchar(50),
    Address nvarchar(200),
    CreatedDate datetime
);

create table hs_childprofile (
    ChildID integer primary key,
    MemberID int not null,
    Name nvarchar(100),
    Gender nvarchar(10),
    Birthdate datetime,
    DueDate datetime,
    IsDelete bit not null default 0
);
