-- These programs only TRUNCATE terminal_info in OMM, so it has no columns here.
CREATE TABLE terminal_info ();
