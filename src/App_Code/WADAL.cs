/*
 * Reads and writes project data in one SQLite database. Every query goes through Db.Query, which
 * uses the connection string named WA, binds the arguments in order to the ? placeholders and
 * returns a DataTable. The other classes each wrap single queries and return view models,
 * one-field models or report tables whose Chinese column aliases serve as display headings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;
using QuasaLia.WAModel.ViewModels;
using Model = QuasaLia.WAModel.Projects;

namespace QuasaLia.WADAL
{
    public static class Db
    {
        /// <summary>
        /// Also runs the INSERT in ProjectSurvey.Add, which ignores the empty table returned.
        /// </summary>
        public static DataTable Query(string sql, params object[] values)
        {
            SqliteDataAdapter adapter = new SqliteDataAdapter(sql, ConfigurationManager.ConnectionStrings["WA"].ConnectionString);
            // Unnamed parameters bind by position: the first value fills the first ?.
            adapter.SelectCommand.Parameters.AddRange(Array.ConvertAll(values, value => new SqliteParameter { Value = value }));
            DataTable table = new DataTable();
            adapter.Fill(table);
            return table;
        }
    }
}

namespace QuasaLia.WADAL.Projects
{
    public class Project
    {
        /// <summary>
        /// The WHERE and GROUP BY on one ProjectID give at most one row, so the list is empty or
        /// holds one item.
        /// </summary>
        public List<ProjectViewModel> GetProjectViewModelByProjectID(int projectID)
        {
            List<ProjectViewModel> list = new List<ProjectViewModel>();
            // LEFT JOIN keeps projects with no backs, whose COUNT is 0 and TOTAL 0.0. Example:
            // backs of 300 and 200 against TargetAmount 2000 give Amount 500 and Percentage 25.0;
            // DueDays turns negative after DueDate.
            foreach (DataRow row in Db.Query("SELECT ProjectName, Editor, COUNT(BackID) AS BackCount, TOTAL(BackAmount) AS Amount, ROUND(TOTAL(BackAmount) * 100 / TargetAmount, 2) AS Percentage,"
                + " julianday(DueDate) - julianday(date('now', 'localtime')) AS DueDays FROM Project LEFT JOIN ProjectBack USING (ProjectID) WHERE ProjectID = ? GROUP BY ProjectID", projectID).Rows)
            {
                list.Add(new ProjectViewModel
                {
                    ProjectName = row["ProjectName"].ToString(),
                    Editor = row["Editor"].ToString(),
                    Percentage = Convert.ToDecimal(row["Percentage"]),
                    BackCount = Convert.ToInt32(row["BackCount"]),
                    DueDays = Convert.ToInt32(row["DueDays"]),
                    TotalBackAmount = Convert.ToDecimal(row["Amount"])
                });
            }
            return list;
        }

        public Model.Project GetModel(int projectID)
        {
            // Reads only Status; the project must exist or Rows[0] throws.
            return new Model.Project { Status = Db.Query("SELECT Status FROM Project WHERE ProjectID = ?", projectID).Rows[0][0].ToString() };
        }

        public DataTable GetAmountReport(int projectID)
        {
            // GROUP BY 1 groups by the day of BackTime, giving one row per day.
            return Db.Query("SELECT date(BackTime) AS 日期, COUNT(*) AS 支持次数, SUM(BackAmount) AS 支持金额 FROM ProjectBack WHERE ProjectID = ? GROUP BY 1", projectID);
        }

        public DataTable GetRewardDistributeReport(int projectID)
        {
            // The LEFT JOIN also lists rewards nobody chose, with count 0.
            return Db.Query("SELECT Amount AS 奖励金额, COUNT(BackID) AS 支持次数 FROM ProjectReward r LEFT JOIN ProjectBack USING (RewardID) WHERE r.ProjectID = ? GROUP BY RewardID", projectID);
        }
    }

    public class ProjectReward
    {
        public DataTable GetBackedRewardList(int projectID)
        {
            // The subquery keeps only rewards chosen by at least one back.
            return Db.Query("SELECT RewardID, Amount FROM ProjectReward WHERE ProjectID = ? AND RewardID IN (SELECT RewardID FROM ProjectBack)", projectID);
        }
    }

    public class PopularizeSource
    {
        public DataTable GetList(string strWhere, string orderBy)
        {
            return Db.Query("SELECT SourceName AS 来源, AccessCount AS 访问次数 FROM PopularizeSource WHERE " + strWhere + " ORDER BY " + orderBy);
        }
    }

    public class ProjectSurvey
    {
        public Model.ProjectSurvey GetModel(int projectID)
        {
            foreach (DataRow row in Db.Query("SELECT * FROM ProjectSurvey WHERE ProjectID = ?", projectID).Rows)
            {
                // Returns on the first row; the null below means no survey exists.
                return new Model.ProjectSurvey { ProjectID = projectID, StartDate = (DateTime)row["StartDate"], Deadline = (DateTime)row["Deadline"] };
            }
            return null;
        }

        public void Add(Model.ProjectSurvey model)
        {
            // Values follow the table's column order: ProjectID, StartDate, Deadline.
            Db.Query("INSERT INTO ProjectSurvey VALUES (?, ?, ?)", model.ProjectID, model.StartDate, model.Deadline);
        }
    }

    public class ProjectBack
    {
        public DataTable GetBackReportList(int projectID)
        {
            // Backs lacking a reward or feedback keep a NULL RewardAmount or Address; b.ProjectID
            // names the back's own project.
            return Db.Query("SELECT Amount AS RewardAmount, NickName, BackTime, BackAmount, Address FROM ProjectBack b LEFT JOIN ProjectReward USING (RewardID)"
                + " JOIN Users USING (UserID) LEFT JOIN ProjectSurveyFeedback USING (BackID) WHERE b.ProjectID = ?", projectID);
        }
    }

    public class ProjectSurveyFeedback
    {
        public DataTable GetFeedbackReport(int projectID)
        {
            // Reuses the back report, whose Address column holds the feedback.
            return new ProjectBack().GetBackReportList(projectID);
        }
    }
}
