/*
 * Shows a crowdfunding project's figures and reports, and lets staff open a feedback survey and
 * download its answers as CSV. On first load Page_Load checks the ProjectID query value, fills the
 * labels and survey panel through InitPage, then binds the amount, reward, source and reward-list
 * controls. The checked id is kept in ViewState so the two button handlers can reach it on
 * postback. Creating a survey saves it, queues an email and calls InitPage again; downloading
 * writes the survey feedback rows straight to the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuasaLia.WAModel.Projects;
using QuasaLia.WADAL.Projects;
using QuasaLia.WAModel.ViewModels;
using Bingo.Infrastructure.Logs;
using Bingo.Infrastructure.Emails;
using System.Data;
using QuasaLia.WAModel.Admin;

public partial class Project_MaintainProject : Page
{
    private QuasaLia.WADAL.Projects.Project projectDAL = new QuasaLia.WADAL.Projects.Project();

    /// <summary>
    /// Returns 0 until a checked id has been stored, so the report binders in Page_Load then run
    /// with ProjectID 0.
    /// </summary>
    public int ProjectID
    {
        set
        {
            ViewState["ProjectID"] = value;
        }
        get
        {
            if (ViewState["ProjectID"] != null)
            {
                return int.Parse(ViewState["ProjectID"].ToString());
            }
            return 0;
        }
    }
    /// <summary>
    /// These three are not persisted between requests; they hold values only after InitPage has run
    /// during the current request.
    /// </summary>
    public string PrjStatus { set; get; }
    public QuasaLia.WAModel.Projects.Project ProjectModel { set; get; }
    public string BackAmountPercentage { set; get; }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Title = "维护项目 - 云帆众筹";
            if (Request["ProjectID"] != null)
            {
                int iProjectID = 0;
                // The id is kept only if it parses and the lookup returns at least one row;
                // otherwise ProjectID stays 0 and the labels keep their markup defaults.
                if (int.TryParse(Request["ProjectID"], out iProjectID) && projectDAL.GetProjectViewModelByProjectID(iProjectID).Count > 0)
                {
                    ProjectID = iProjectID;
                    InitPage();
                }
            }

            BindAmountReport();
            BindRewardReport();
            BindSourceReport();
            BindRewardList();
        }
    }

    private void InitPage()
    {
        // Taking row 0 relies on the row-count check that Page_Load makes before storing
        // ProjectID.
        ProjectViewModel projectViewModel = projectDAL.GetProjectViewModelByProjectID(ProjectID)[0];

        lblBackAmountPercentage.Text = projectViewModel.Percentage.ToString() + "%";
        // The label shows the raw percentage, while this property holds it rounded to one decimal,
        // e.g. 66.666 becomes "66.7".
        BackAmountPercentage = Math.Round(projectViewModel.Percentage,1).ToString();
        lblBackCount.Text = projectViewModel.BackCount.ToString();
        lblProjectName.Text = projectViewModel.ProjectName;
        lblDueDays.Text = projectViewModel.DueDays.ToString();
        lblTotalBackAmount.Text = projectViewModel.TotalBackAmount.ToString();
        lblProjectEditor.Text = projectViewModel.Editor;

        ProjectModel = projectDAL.GetModel(ProjectID);

        InitSurveyPanel(ProjectModel);
    }

    private void BindAmountReport()
    {
        this.gvBackReport.DataSource = projectDAL.GetAmountReport(ProjectID);
        gvBackReport.DataBind();
    }

    private void BindRewardReport()
    {
        this.gvRewardReport.DataSource = projectDAL.GetRewardDistributeReport(ProjectID);
        gvRewardReport.DataBind();
    }
    private void BindRewardList()
    {
        ProjectReward projectRewardDAL = new ProjectReward();
        ddlRewardList.DataSource = projectRewardDAL.GetBackedRewardList(ProjectID);
        // Each option's value is the RewardID and its visible text is the reward Amount.
        ddlRewardList.DataValueField = "RewardID";
        ddlRewardList.DataTextField = "Amount";
        ddlRewardList.DataBind();
    }
    private void BindSourceReport()
    {
        PopularizeSource sourceDAL = new PopularizeSource();
        gvSourceReport.DataSource = sourceDAL.GetList("ProjectID=" + ProjectID, "AccessCount");
        gvSourceReport.DataBind();
    }

    private void InitSurveyPanel(QuasaLia.WAModel.Projects.Project model)
    {
        QuasaLia.WADAL.Projects.ProjectSurvey DAL_ProjectSurvey = new QuasaLia.WADAL.Projects.ProjectSurvey();
        QuasaLia.WAModel.Projects.ProjectSurvey modelSurvey = DAL_ProjectSurvey.GetModel(ProjectID);

        // PrjStatus stays "true" while no survey exists and becomes "false" once one has been
        // saved.
        PrjStatus = "true";
        if (modelSurvey == null)//只有当项目结束的时候才能设置（为避免BUG把结束条件改为3）
        {
            this.pnlSurveyRpt.Visible = true;
            this.pnlSurveyFinish.Visible = false;
            // Status is compared as a string against the Ended enum's number, so the create button
            // is enabled only for ended projects.
            btnCreateRpt.Enabled = model.Status == ((int)ProjectStatus.Ended).ToString();
        }
        else
        {
            this.pnlSurveyFinish.Visible = true;
            this.pnlSurveyRpt.Visible = false;
            this.litCreateDate.Text = modelSurvey.StartDate.Value.ToString("yyyy年MM月dd日");
            this.litDeadLine.Text = modelSurvey.Deadline.Value.ToString("yyyy年MM月dd日");
            this.btnDownloadRpt.Enabled = modelSurvey.Deadline < DateTime.Now;//大于截止日期才能下载
            PrjStatus = "false";

            // The feedback list appears under the same deadline condition that enables the
            // download button.
            if (modelSurvey.Deadline < DateTime.Now)
            {
                this.panRepList.Visible = true;
                ProjectBack DAL_ProjectBack = new ProjectBack();
                repSurveyReport.DataSource = DAL_ProjectBack.GetBackReportList(ProjectID);
                repSurveyReport.DataBind();
            }
        }

    }

    //添加调查对比
    protected void btnCreateRpt_Click(object sender, EventArgs e)
    {
        string deadLine;
        // An empty box marks the required validator invalid, and text that does not parse marks
        // the range validator invalid; either way nothing is saved.
        if (!string.IsNullOrEmpty(txtDeadline.Text))
            deadLine = txtDeadline.Text.Trim();
        else
        {
            rfvDeadline.IsValid = false; return;
        }

        DateTime deadLineDate = DateTime.MinValue;
        if (!DateTime.TryParse(deadLine, out deadLineDate))
        {
            rgvDeadline.IsValid = false; return;
        }


        QuasaLia.WADAL.Projects.ProjectSurvey DAL_ProjectSurvey = new QuasaLia.WADAL.Projects.ProjectSurvey();
        QuasaLia.WAModel.Projects.ProjectSurvey modelSurvey = new QuasaLia.WAModel.Projects.ProjectSurvey();
        modelSurvey.Deadline = deadLineDate;
        // The survey starts at the moment of creation, and the deadline is not compared with that
        // start.
        modelSurvey.StartDate = DateTime.Now;
        modelSurvey.ProjectID = ProjectID;

        try
        {
            // The survey is saved first, then the email is queued, then InitPage refreshes the
            // panels to show the finish panel; an exception from any step is logged and shown as a
            // message.
            DAL_ProjectSurvey.Add(modelSurvey);
            SurveyReportEmail runMail = new SurveyReportEmail(ProjectID, "no-reply");
            MailServer.Instance.SendWithThread(runMail);//发送调查对比邮件
            InitPage();
        }
        catch (Exception ex)
        {
            Logger.WriteErrorLog(ex);
            lblMessage.Text = "添加失败，多次尝试后请联系管理员！";
        }
    }

    //下载调查数据
    protected void btnDownloadRpt_Click(object sender, EventArgs e)
    {
        System.IO.StringWriter sb = new System.IO.StringWriter();
        ProjectSurveyFeedback DAL_Feedback = new ProjectSurveyFeedback();
        DataTable dtReport = DAL_Feedback.GetFeedbackReport(ProjectID);
        sb.WriteLine("奖励金额,用户名,承诺日期,承诺金额,反馈信息");

        foreach (DataRow row in dtReport.Rows)
        {
            // Nickname and feedback are quoted with inner quotes doubled, so commas in them stay
            // in one cell; the other fields are written unquoted, and the feedback column is
            // filled from the Address field.
            sb.WriteLine("{0},\"{1}\",{2},{3},\"{4}\"",
                row["RewardAmount"].ToString(),
                row["NickName"].ToString().Replace("\"", "\"\""),
                row["BackTime"].ToString(),
                row["BackAmount"].ToString(),
                row["Address"].ToString().Replace("\"", "\"\""));
        }
        sb.Close();

        // The name is URL-encoded so its non-ASCII date text survives in the header.
        Response.AddHeader("Content-Disposition", "attachment; filename="
               + Server.UrlEncode(createFileName()) + ".csv");
        Response.ContentType = "application/ms-excel";
        // The body is encoded as GB2312 so the Chinese header and values are written in that
        // encoding.
        Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
        Response.Write(sb);
        Response.End();
        InitPage();
    }

    protected string createFileName()
    {
        // For project 12 the name is "P12" followed by the formatted current date and report text;
        // the caller appends ".csv".
        return "P" + ProjectID + DateTime.Now.ToString("yyyy年MM月dd日调查报告");
    }
}
