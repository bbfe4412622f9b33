INSERT INTO Project VALUES (1, '书屋', '林一', 1000, date('now', 'localtime', '+2 days'), 3), (2, '农场', '周', 500, '2099-01-01', 1), (3, '新生', '吴', 500, '2026-01-01', 3);
INSERT INTO ProjectReward VALUES (1, 1, 50), (2, 1, 100), (3, 1, 200);
INSERT INTO Users VALUES (1, '小明', 'ming@example.com'), (2, '小红', 'hong@example.com');
INSERT INTO ProjectBack VALUES (1, 1, 1, 1, 50, '2026-11-01'), (2, 1, 2, 2, 100, '2026-11-01'), (3, 1, 1, 1, 60, '2026-11-02');
INSERT INTO PopularizeSource VALUES (1, 1, '微博', 30), (2, 1, '豆瓣', 12);
INSERT INTO ProjectSurvey VALUES (3, '2026-01-01', '2099-01-01');
INSERT INTO ProjectSurveyFeedback VALUES (2, '北京,海淀');
