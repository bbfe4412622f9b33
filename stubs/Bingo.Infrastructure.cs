// Stand-in for the outside library Bingo.Infrastructure: only the members the site calls.
using System;
using System.IO;
using System.Net.Mail;
using System.Threading;
using System.Web;

namespace Bingo.Infrastructure.Logs
{
    public static class Logger
    {
        public static void WriteErrorLog(Exception ex)
        {
            File.AppendAllText(HttpRuntime.AppDomainAppPath + "App_Data/error.log", DateTime.Now + " " + ex + "\n");
        }
    }
}

namespace Bingo.Infrastructure.Emails
{
    public class MailServer
    {
        public static readonly MailServer Instance = new MailServer();

        public void SendWithThread(MailMessage mail)
        {
            new Thread(() =>
            {
                try
                {
                    new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = HttpRuntime.AppDomainAppPath + "App_Data/mail" }.Send(mail);
                }
                catch (Exception ex)
                {
                    Logs.Logger.WriteErrorLog(ex);
                }
            }).Start();
        }
    }
}
