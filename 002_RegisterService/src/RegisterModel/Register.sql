-- The registration database (RegisterContext) on SQLite, as RegisterModel.Mapping maps it.
create table Activity (
    ActivityID integer primary key,
    ActivityName nvarchar(200),
    IsDelete bit not null default 0
);

create table Session (
    SessionID integer primary key,
    ActivityID int not null references Activity(ActivityID),
    SessionName nvarchar(200),
    Fields ntext,
    IsSendMail bit,
    MailSubject nvarchar(200),
    MailContent ntext,
    Lecturer nvarchar(200),
    Place nvarchar(200),
    Time nvarchar(200)
);

create table SessionGroup (
    GroupID integer primary key,
    SessionID int not null references Session(SessionID),
    GroupName nvarchar(200),
    RegStartDate datetime,
    RegEndDate datetime,
    [Limit] int,
    Fields ntext,
    IsSendMail bit,
    MailSubject nvarchar(200),
    MailContent ntext,
    Lecturer nvarchar(200),
    Place nvarchar(200),
    Time nvarchar(200)
);

create table Register (
    RegID integer primary key,
    GroupID int not null references SessionGroup(GroupID),
    MemberID int,
    RegNO nvarchar(20),
    Fields ntext,
    IP nvarchar(50),
    CreateDate datetime not null,
    IsDelete bit not null default 0
);

create table RegisterLog (
    LogID integer primary key,
    RegID int not null,
    MemberID int,
    GroupID int not null,
    RegNO nvarchar(20),
    Fields ntext,
    LogDate datetime not null
);
