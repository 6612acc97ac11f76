CREATE TABLE terminal_info (
    seq serial,
    mac_address varchar,
    remarks varchar,
    host varchar,
    port varchar,
    path varchar,
    query varchar,
    rt_alarm_notification_division varchar,
    notification_flag varchar,
    type varchar,
    -- 006's updateRdbV4 inserts terminals without delete_flg and then selects delete_flg=0.
    delete_flg smallint DEFAULT 0,
    create_user varchar,
    create_datetime timestamp,
    update_user varchar,
    update_datetime timestamp
);
