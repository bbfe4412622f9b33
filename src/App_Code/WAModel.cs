/*
 * Plain data carriers filled by the data-access classes: Project holds only a status,
 * ProjectSurvey a project's survey window, and ProjectViewModel one project's backing summary.
 */
using System;

namespace QuasaLia.WAModel.Projects
{
    public class Project
    {
        public string Status { get; set; }
    }

    public class ProjectSurvey
    {
        public int ProjectID { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? Deadline { get; set; }
    }
}

namespace QuasaLia.WAModel.ViewModels
{
    public class ProjectViewModel
    {
        public string ProjectName { get; set; }
        public string Editor { get; set; }
        public decimal Percentage { get; set; }
        public int BackCount { get; set; }
        /// <summary>
        /// Whole days until the due date; negative once it has passed.
        /// </summary>
        public int DueDays { get; set; }
        public decimal TotalBackAmount { get; set; }
    }
}

namespace QuasaLia.WAModel.Admin
{
    public enum ProjectStatus
    {
        Ended = 3
    }
}
