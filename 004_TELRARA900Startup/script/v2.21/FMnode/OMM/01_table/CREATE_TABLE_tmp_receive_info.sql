CREATE TABLE tmp_receive_info (
    camera_id bigint,
    send_time timestamp,
    bs_score_1 smallint,
    bs_score_2 smallint,
    thumbnail_file_path varchar
);
