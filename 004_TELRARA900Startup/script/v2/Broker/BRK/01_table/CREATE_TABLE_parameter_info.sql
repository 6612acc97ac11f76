CREATE TABLE parameter_info (
    key1 varchar,
    key2 varchar,
    value varchar,
    update_datetime timestamp
);
