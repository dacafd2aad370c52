/*
 * Builds and sends a templated HTML mail for a registration. GenMailContent takes the subject and
 * body from the registration's session group, falls back to its session, and replaces <!--Name-->
 * placeholders with activity, session, group, registration and posted field values. It returns
 * null when there is nothing to send. SendMail delivers a MailData to one recipient over SMTP on
 * the given host.
 */
using System;
using System.Net.Mail;
using RegisterModel;
using RegisterService.Mail;
using System.Xml.Linq;

namespace RegisterService.Helper
{
    public class MailHelper
    {
        public static void SendMail(MailData mail, string mailhost, string mailfrom, string mailto)
        {
            // The body goes only into a text/html alternate view; the message has no separate
            // plain-text body.
            AlternateView view = AlternateView.CreateAlternateViewFromString(mail.Content, null, "text/html");

            using (var message = new MailMessage())
            {
                message.AlternateViews.Add(view);
                message.From = new MailAddress(mailfrom);
                message.To.Add(new MailAddress(mailto));
                message.Subject = mail.Subject;
                SmtpClient c = new SmtpClient();
                c.Host = mailhost;
                // Port 25 is fixed and only the host comes from the caller; Send throws
                // SmtpException when delivery fails.
                c.Port = 25;
                c.Send(message);
            }
        }

        public static MailData GenMailContent(Register reg)
        {
            // Stays null when reg is null or when no non-empty subject and content can be found,
            // so callers must check it before calling SendMail.
            MailData mail = null;

            if (reg != null)
            {
                // SessionGroup, its Session and the session's Activity must be non-null, or the
                // placeholder steps below throw.
                Session session = reg.SessionGroup.Session;
                SessionGroup groupSession = reg.SessionGroup;
                string subject = "";
                string content = "";

                // A group-level subject or content wins when non-empty, otherwise the session's is
                // used. Each is chosen independently, so a group subject can pair with a session
                // body.
                subject = (String.IsNullOrEmpty(reg.SessionGroup.MailSubject) ? reg.SessionGroup.Session.MailSubject : reg.SessionGroup.MailSubject);
                content = (String.IsNullOrEmpty(reg.SessionGroup.MailContent) ? reg.SessionGroup.Session.MailContent : reg.SessionGroup.MailContent);


                if (!String.IsNullOrEmpty(subject) && !String.IsNullOrEmpty(content))
                {
                    mail = new MailData() { Subject = subject, Content = content };

                    // Fixed placeholders are replaced first, and null values become empty text, so
                    // the marker is removed rather than left in the mail.
                    mail.Subject = mail.Subject.Replace("<!--ActivityName-->", session.Activity.ActivityName ?? "");
                    mail.Content = mail.Content.Replace("<!--ActivityName-->", session.Activity.ActivityName ?? "");
                    mail.Subject = mail.Subject.Replace("<!--SessionName-->", session.SessionName ?? "");
                    mail.Content = mail.Content.Replace("<!--SessionName-->", session.SessionName ?? "");
                    mail.Subject = mail.Subject.Replace("<!--GroupName-->", groupSession.GroupName ?? "");
                    mail.Content = mail.Content.Replace("<!--GroupName-->", groupSession.GroupName ?? "");
                    mail.Subject = mail.Subject.Replace("<!--RegNO-->", reg.RegNO ?? "");
                    mail.Content = mail.Content.Replace("<!--RegNO-->", reg.RegNO ?? "");
                    // GroupID is substituted only in the body.
                    mail.Content = mail.Content.Replace("<!--GroupID-->", reg.GroupID.ToString());

                    // Lecturer, Place and Time each prefer the group's value when it is non-empty,
                    // else the session's; for example, an empty group Place with session Place
                    // "Room 3" yields "Room 3".
                    if (String.IsNullOrEmpty(groupSession.Lecturer))
                    {
                        mail.Subject = mail.Subject.Replace("<!--Lecturer-->", session.Lecturer ?? "");
                        mail.Content = mail.Content.Replace("<!--Lecturer-->", session.Lecturer ?? "");
                    }
                    else
                    {
                        mail.Subject = mail.Subject.Replace("<!--Lecturer-->", groupSession.Lecturer ?? "");
                        mail.Content = mail.Content.Replace("<!--Lecturer-->", groupSession.Lecturer ?? "");
                    }

                    if (String.IsNullOrEmpty(groupSession.Place))
                    {
                        mail.Subject = mail.Subject.Replace("<!--Place-->", session.Place ?? "");
                        mail.Content = mail.Content.Replace("<!--Place-->", session.Place ?? "");
                    }
                    else
                    {
                        mail.Subject = mail.Subject.Replace("<!--Place-->", groupSession.Place ?? "");
                        mail.Content = mail.Content.Replace("<!--Place-->", groupSession.Place ?? "");
                    }

                    if (String.IsNullOrEmpty(groupSession.Time))
                    {
                        mail.Subject = mail.Subject.Replace("<!--Time-->", session.Time ?? "");
                        mail.Content = mail.Content.Replace("<!--Time-->", session.Time ?? "");
                    }
                    else
                    {
                        mail.Subject = mail.Subject.Replace("<!--Time-->", groupSession.Time ?? "");
                        mail.Content = mail.Content.Replace("<!--Time-->", groupSession.Time ?? "");
                    }

                    // Fields must hold well-formed XML whose children carry a DataType attribute;
                    // otherwise Parse or the Attribute lookup throws.
                    XElement xe = XElement.Parse(reg.Fields);
                    foreach (XElement e in xe.Elements())
                    {
                        // Only these five types feed placeholders; check, multiselect, textarea,
                        // int and address fields are not substituted. A field named Phone fills
                        // <!--Phone-->.
                        switch(e.Attribute("DataType").Value)
                        {
                            case "string":
                            case "singleselect":
                            case "mobile": 
                            case "email":
                            case "date":
                                // Value concatenates descendant text, so for a pruned singleselect
                                // this is the chosen option's caption, e.g. "Beta" for <Option
                                // value="b">Beta</Option>, not its value attribute.
                                mail.Subject = mail.Subject.Replace("<!--" + e.Name + "-->", e.Value ?? "");
                                // Only the body copy is HTML-encoded; the subject gets the raw
                                // value.
                                mail.Content = mail.Content.Replace("<!--" + e.Name + "-->", System.Net.WebUtility.HtmlEncode(e.Value ?? ""));
                                break;
                        }
                    }
                }
            }
            return mail;
        }
    }
}
