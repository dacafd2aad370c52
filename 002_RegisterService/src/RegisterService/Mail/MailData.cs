/*
 * Plain holder for a mail message's subject and body text.
 */
namespace RegisterService.Mail
{
    public class MailData
    {
        public string Subject { get; set; }
        public string Content { get; set; }
    }
}
