-- These programs only TRUNCATE tmp_receive_info_process_history, so it has no columns.
CREATE TABLE tmp_receive_info_process_history ();
