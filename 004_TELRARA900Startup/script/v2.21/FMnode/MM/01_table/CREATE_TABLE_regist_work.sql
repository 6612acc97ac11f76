-- These programs only TRUNCATE regist_work, so it has no columns.
CREATE TABLE regist_work ();
