CREATE TABLE parameter_info (
    key1 varchar,
    key2 varchar,
    value varchar,
    update_datetime timestamp
);

CREATE TABLE license_info (
    seq serial,
    license_key varchar,
    license_key_state smallint,
    product varchar,
    license_name varchar,
    ch_numbar smallint,
    expiration_date timestamp,
    create_user varchar,
    create_datetime timestamp,
    update_user varchar,
    update_datetime timestamp
);

-- Read by position (SELECT *): 1 detect id, 2 camera no, 4 thumbnail path, 5 event_timestamp, 6 score.
CREATE TABLE rt_alarm_history (
    rt_alarm_history_id bigint,
    detect_id bigint,
    camera_id bigint,
    face_id bigint,
    thumbnail_file_path varchar,
    event_timestamp timestamp,
    score numeric
);

-- Read by position (SELECT *): 0 detect id, 2 registered face image path.
CREATE TABLE rt_alarm_matching_info (
    detect_id bigint,
    face_id bigint,
    face_file_path varchar
);

CREATE TABLE camera_info (
    camera_id bigint,
    ip_address varchar
);

-- 006's updateRdbV4 moves these rows into BRK terminal_info and then drops this table.
CREATE TABLE notification_destination_information (
    host varchar,
    port varchar
);
