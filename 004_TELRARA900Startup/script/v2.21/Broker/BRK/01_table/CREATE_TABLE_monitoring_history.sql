CREATE TABLE monitoring_history (
    alive_monitoring_info_id bigint,
    service_name varchar,
    state_update_datetime timestamp,
    remarks varchar,
    history_division smallint,
    history_number bigint,
    notification_flag smallint,
    create_user varchar,
    create_datetime timestamp,
    update_user varchar,
    update_datetime timestamp
);
