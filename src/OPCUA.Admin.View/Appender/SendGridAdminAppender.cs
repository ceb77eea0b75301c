/*
 * Sends each log4net event as an email through SendGrid. log4net calls Append once per event,
 * which renders the event with the appender's layout and mails it from FromAddress to ToAddress. A
 * new SendGrid client is created for every event.
 */
using SendGrid;
using SendGrid.Helpers.Mail;
using log4net.Appender;
using log4net.Core;

namespace OPCUA.Admin.View.Appender
{
    /// <summary>
    /// SendGrid委托类
    /// </summary>
    public class SendGridAdminAppender : AppenderSkeleton
    {
        /// <summary>
        /// ApiKey
        /// </summary>
        public string ApiKey { get; set; }
        /// <summary>
        /// 发件人地址
        /// </summary>
        public string FromAddress { get; set; }
        /// <summary>
        /// 收件人地址
        /// </summary>
        public string ToAddress { get; set; }
        /// <summary>
        /// 邮件标题
        /// </summary>
        public string Subject { get; set; }

        protected override void Append(LoggingEvent loggingEvent)
        {
            // Events are dropped without error when the key or either address is null or empty. A
            // missing Subject falls back to a default.
            if (!string.IsNullOrEmpty(ApiKey) && !string.IsNullOrEmpty(FromAddress) && !string.IsNullOrEmpty(ToAddress))
            {
                var client = new SendGridClient(ApiKey);
                var from = new EmailAddress(FromAddress);
                var to = new EmailAddress(ToAddress);
                var subject = Subject ?? "OPCUA Admin SendGrid";
                var content = RenderLoggingEvent(loggingEvent);
                // The plain-text slot gets null, so the rendered event is sent only as the HTML
                // body.
                var email = MailHelper.CreateSingleEmail(from, to, subject, null, content);
                // 发送邮件
                client.SendEmailAsync(email);
            }
        }
    }
}
