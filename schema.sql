CREATE TABLE Project (ProjectID INTEGER PRIMARY KEY, ProjectName, Editor, TargetAmount, DueDate, Status);
CREATE TABLE ProjectReward (RewardID INTEGER PRIMARY KEY, ProjectID, Amount);
CREATE TABLE Users (UserID INTEGER PRIMARY KEY, NickName, Email);
CREATE TABLE ProjectBack (BackID INTEGER PRIMARY KEY, ProjectID, RewardID, UserID, BackAmount, BackTime);
CREATE TABLE PopularizeSource (SourceID INTEGER PRIMARY KEY, ProjectID, SourceName, AccessCount);
CREATE TABLE ProjectSurvey (ProjectID INTEGER PRIMARY KEY, StartDate DATETIME, Deadline DATETIME);
CREATE TABLE ProjectSurveyFeedback (BackID INTEGER PRIMARY KEY, Address);
