/*
 * Builds a mail to every user who backed the project, asking for delivery details before the
 * project survey's deadline.
 */
using System.Data;
using System.Net.Mail;
using QuasaLia.WADAL;

public class SurveyReportEmail : MailMessage
{
    public SurveyReportEmail(int projectID, string sender)
    {
        From = new MailAddress(sender + "@localhost");
        // DISTINCT sends one copy per user despite repeated backs.
        foreach (DataRow row in Db.Query("SELECT DISTINCT Email FROM ProjectBack JOIN Users USING (UserID) WHERE ProjectID = ?", projectID).Rows)
        {
            To.Add(row["Email"].ToString());
        }
        Subject = "项目调查";
        Body = "请在" + new QuasaLia.WADAL.Projects.ProjectSurvey().GetModel(projectID).Deadline.Value.ToString("yyyy年MM月dd日") + "前反馈收货信息。";
    }
}
