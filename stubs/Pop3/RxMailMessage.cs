// Stand-in for the POP3 MIME client library (namespace Pop3) used by the notification service; hands the MIME parsing on to MailKit (MimeKit).
namespace Pop3
{
	using System;
	using System.IO;
	using System.Net.Mail;

	using MimeKit;

	/// <summary>
	/// A received mail as a System.Net.Mail.MailMessage, with its decoded body text in BodyMessage.
	/// </summary>
	public class RxMailMessage : MailMessage
	{
		/// <summary>The decoded body: the plain text part, else the HTML part.</summary>
		public string BodyMessage { get; set; }

		internal static RxMailMessage FromMime(MimeMessage message)
		{
			RxMailMessage email = new RxMailMessage();
			foreach (MailboxAddress sender in message.From.Mailboxes)
			{
				email.From = new MailAddress(sender.Address, sender.Name);
				break;
			}
			email.Subject = (message.Subject ?? "").Replace("\r", "").Replace("\n", " ");
			email.IsBodyHtml = message.TextBody == null && message.HtmlBody != null;
			email.BodyMessage = message.TextBody ?? message.HtmlBody ?? "";
			email.Body = email.BodyMessage;

			foreach (MimeEntity entity in message.Attachments)
			{
				MemoryStream content = new MemoryStream();
				string name;
				MimePart part = entity as MimePart;
				if (part != null)
				{
					part.Content.DecodeTo(content);
					name = part.FileName;
				}
				else
				{
					((MessagePart)entity).Message.WriteTo(content);
					name = entity.ContentDisposition != null ? entity.ContentDisposition.FileName : null;
				}
				content.Position = 0;
				Attachment attachment = new Attachment(content, name ?? "attachment", entity.ContentType.MimeType);
				email.Attachments.Add(attachment);
			}
			return email;
		}
	}
}
