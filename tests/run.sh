#!/usr/bin/env bash
# Serves a copy of src/ with tests/data.sql; curl drives the page.
cd "$(dirname "$0")/.."
site=$(mktemp -d)/site
db=$site/App_Data/WA.db
mkdir -p "$site/App_Data" && cp -r src/*.* src/App_Code "$site"
cat schema.sql tests/data.sql | sqlite3 "$db"
setsid bash start.sh "$site" 8090 > "$site/log" 2>&1 &
trap 'kill -- -$!' EXIT
url=http://127.0.0.1:8090/MaintainProject.aspx
pass=0 fail=0
open() { curl -s "$url?ProjectID=$1" > "$site/page"; }
state() { grep -oP "$1\" value=\"\K[^\"]*" "$site/page"; }
click() { curl -s "$url" --data-urlencode "__VIEWSTATE=$(state __VIEWSTATE)" --data-urlencode "__EVENTVALIDATION=$(state __EVENTVALIDATION)" --data-urlencode "$@" > "$site/${out:-page}"; }
create() { click btnCreateRpt=x --data-urlencode "txtDeadline=$1"; }
has() { grep -q -- "$1" "$site/page"; }
says() { sed 's/<[^>]*>//g' "$site/page" | tr -d '[:space:]' | grep -q "$1"; }
surveys() { sqlite3 "$db" "SELECT COUNT(*) FROM ProjectSurvey"; }
t() { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }
curl -s --retry 60 --retry-connrefused --retry-delay 2 "$url" > "$site/page"
t "no ProjectID: empty reports" 'says 云帆众筹发起人：已筹元 && ! has "<table"'
open 1
t "figures and reports" 'says 书屋.*林一.*210.*21%.*3.*2天.*2026-11-0121502026-11-02160.*50210012000.*豆瓣12微博30.*50100调查'
create ""
t "empty deadline" 'says 请填写截止日期 && [ $(surveys) = 1 ]'
create abc
t "deadline that is no date" 'says 日期格式不正确 && [ $(surveys) = 1 ]'
create 2026-12-10
sleep 2
t "create a survey" 'says 2026年12月10日.*小红.*北京 && ! has "disabled\" id=\"btnDownloadRpt" && [ $(surveys) = 2 ] \
    && grep -l hong@example.com "$site"/App_Data/mail/* | xargs grep -q ming@example.com'
out=csv click btnDownloadRpt=x
t "download" 'iconv -f GB2312 "$site/csv" | tr "\n" / | grep -q "^奖励金额,用户名,承诺日期,承诺金额,反馈信息/[^/]*/100,\"小红\",2026-11-01,100,\"北京,海淀\"/[^/]*/$"'
open 2
t "not ended: no survey" 'has "disabled\" id=\"btnCreateRpt"'
open 3
t "before the deadline: no download" 'has "disabled\" id=\"btnDownloadRpt" && ! has panRepList'
echo "$pass passed, $fail failed"
[ $fail = 0 ]
