-- The activity, session and groups 103, 104 and 105 that HomeController.Register takes.
insert into Activity (ActivityID, ActivityName, IsDelete) values (1, '2018 親子混搭活動', 0);

insert into Session (SessionID, ActivityID, SessionName, Fields, IsSendMail, MailSubject, MailContent, Lecturer, Place, Time) values
(1, 1, '親子混搭', '<Field><Name DataType="string" ShowText="姓名" IsRequired="true" /><EMail DataType="email" ShowText="電子郵件" IsRequired="true" /><Mobile DataType="mobile" ShowText="手機" IsRequired="true" /></Field>',
 1, '<!--ActivityName--> 報名成功 <!--RegNO-->',
 '<p><!--Name--> 您好：</p><p>您已完成 <!--ActivityName--> <!--GroupName--> 的報名，報名編號 <!--RegNO-->。</p><p>時間：<!--Time--><br />地點：<!--Place--><br />講師：<!--Lecturer--></p>',
 '親子教養講師群', '台北市親子館', '2018/8/18-8/19');

insert into SessionGroup (GroupID, SessionID, GroupName, RegStartDate, RegEndDate, [Limit], Time) values
(103, 1, '8/18(六) 上午場', '2018-07-01 00:00:00', null, 100, '2018/8/18 09:30-12:00'),
(104, 1, '8/18(六) 下午場', '2018-07-01 00:00:00', null, 100, '2018/8/18 14:00-16:30'),
(105, 1, '8/19(日) 上午場', '2018-07-01 00:00:00', null, 100, '2018/8/19 09:30-12:00');
