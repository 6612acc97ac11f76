CREATE TABLE mddb_info (
    mddb_kind varchar,
    config_file_path varchar,
    mddb_path varchar,
    to_data_id_mem varchar
);
