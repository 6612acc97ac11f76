-- These programs only TRUNCATE rt_alarm_matching_info in BRK, so it has no columns here.
CREATE TABLE rt_alarm_matching_info ();
