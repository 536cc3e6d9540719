/*--------------------------------------------------------------------------------*/
/*
 * Description: This file is  derivative of  IMessageService Interface.
 *  It contains description of methods  that  implements the abstract method of interface.
 */
/*--------------------------------------------------------------------------------*/
using System;
using System.Net;
using System.Diagnostics;
using System.Net.Mail;
using USB_link.Properties;

namespace USB_link.ErrorService
{
    /// <summary>
    /// Sends error reports by SMTP with STARTTLS on port 587 of the SmtpHost setting; receiving is not
    /// supported and always returns false.
    /// </summary>
    public class EmailService : IMessageService
    {
        #region IMessageService - Members
        /// <summary>
        ///Inplemented abstract function 
        /// </summary>

        public bool RecieveMessage()
        {
            // Receiving is not supported; callers always get false.
            return false;
        }

        /// <summary>
        /// Sends subject and body from the fixed report account to the fixed support address
        /// through the SmtpHost setting. Any failure while building or sending is written to debug
        /// output and returned as false rather than thrown.
        /// </summary>
        public bool SendMessage(string subject, string body)
        {
            try
            {
                //Build e  Message
                using (MailMessage mailMsm = new MailMessage())
                {
                    mailMsm.From = new MailAddress("reports@examplecorp.example");
                    mailMsm.To.Add("support@examplecorp.example");
                    mailMsm.Subject = subject;
                    mailMsm.Body = body;
                    // The body is sent as HTML, so plain text with line breaks or angle brackets
                    // will be rendered as HTML by the mail reader.
                    mailMsm.IsBodyHtml = true;


                    //Setup client
                    using (SmtpClient client = new SmtpClient(Settings.Default.SmtpHost, 587))
                    {
                        // The report account is both the From address and the SMTP login, so the
                        // server accepts it as the sender.
                        client.Credentials = new NetworkCredential("reports@examplecorp.example", "PASSWORD_PLACEHOLDER");
                        client.EnableSsl = true;
                        //Send Message
                        client.Send(mailMsm);
                        // True is returned only after Send has completed without throwing. The two
                        // using blocks dispose the client and the message on the way out.
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is only logged to the debugger output; the caller sees just false,
                // not the cause.
                Debug.WriteLine("SendMessage1: " + ex.Message.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Same sending path, but the sender, receiver and password come from the caller. Nothing
        /// is caught here, so an invalid address or an SMTP failure throws to the caller instead of
        /// returning false.
        /// </summary>
        public bool SendMessage(String sender, String reciever, String senderPassword, String subject, String body)
        {
            using (MailMessage mailMsm = new MailMessage())
            {
                mailMsm.From = new MailAddress(sender);
                mailMsm.To.Add(reciever);
                mailMsm.Subject = subject;
                mailMsm.Body = body;
                mailMsm.IsBodyHtml = true;

                //Setup client
                using (SmtpClient client = new SmtpClient(Settings.Default.SmtpHost, 587))
                {
                    // The caller's sender address doubles as the SMTP login name.
                    client.Credentials = new NetworkCredential(sender, senderPassword);
                    client.EnableSsl = true;
                    //Send Message
                    client.Send(mailMsm);
                    return true;
                }

            }

        }
        /// <summary>
        /// Sends a fixed subject and body from the report account. Like the five-argument overload
        /// it has no catch, so any failure throws instead of returning false.
        /// </summary>
        public bool SendMessage()
        {
            //Build e  Message
            using (MailMessage mailMsm = new MailMessage())
            {
                mailMsm.From = new MailAddress("reports@examplecorp.example");
                mailMsm.To.Add("support@examplecorp.example");
                mailMsm.Subject = "Object program";
                mailMsm.Body = "anna----Din meddelelse til  er blevet blokeret. Se flere oplysninger i de tekniske oplysninger nedenfor";
                // The fixed body is also sent as HTML, matching the other overloads.
                mailMsm.IsBodyHtml = true;


                //Setup client
                using (SmtpClient client = new SmtpClient(Settings.Default.SmtpHost, 587))
                {
                    client.Credentials = new NetworkCredential("reports@examplecorp.example", "PASSWORD_PLACEHOLDER");
                    client.EnableSsl = true;
                    //Send Message
                    client.Send(mailMsm);
                    return true;
                }

            }
        }

        #endregion
    }
}
