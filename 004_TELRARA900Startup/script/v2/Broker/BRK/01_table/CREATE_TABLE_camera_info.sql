CREATE TABLE camera_info (
    camera_info_id bigserial,
    camera_id bigint,
    guid varchar,
    mac_address varchar,
    ip_address varchar,
    port varchar,
    camera_user varchar,
    camera_password varchar,
    delete_flg smallint,
    create_user varchar,
    create_datetime timestamp,
    update_user varchar,
    update_datetime timestamp
);
