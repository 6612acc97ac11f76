CREATE TABLE alive_monitoring_info (
    alive_monitoring_info_id bigserial,
    ip_address varchar,
    port varchar,
    node_type smallint,
    node_no smallint,
    node_br_no smallint,
    server_state smallint,
    unavailable_flg smallint,
    last_communication_datetime timestamp,
    delete_flg smallint,
    create_user varchar,
    create_datetime timestamp,
    update_user varchar,
    update_datetime timestamp
);
