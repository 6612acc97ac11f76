-- 009 also reads tables named face_md_data_related_info_<suffix>; those are not created here.
CREATE TABLE face_md_data_related_info (
    object_id varchar,
    mddb_id varchar,
    detect_id varchar,
    date_ge timestamp
);
