CREATE TABLE server_linked_camera_info (
    server_linked_camera_info_id bigserial,
    alive_monitoring_info_id bigint,
    camera_info_id bigint,
    delete_flg smallint,
    create_user varchar,
    create_datetime timestamp,
    update_user varchar,
    update_datetime timestamp
);
