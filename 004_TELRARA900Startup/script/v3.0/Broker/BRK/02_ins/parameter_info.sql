-- Rows of parameter_info that the programs update in BRK (they never insert them).
-- Placeholder values; the setup and configuration tools overwrite them.
INSERT INTO parameter_info (key1, key2, value, update_datetime) VALUES
    ('broker_1', 'brokermanager_ip_address', '127.0.0.1', now() AT TIME ZONE 'UTC'),
    ('broker_1', 'img_save_path_uri', 'http://127.0.0.1:80', now() AT TIME ZONE 'UTC'),
    ('broker_1', 'ip_address', '127.0.0.1', now() AT TIME ZONE 'UTC'),
    ('broker_1', 'port', '80', now() AT TIME ZONE 'UTC'),
    ('broker_1', 'mac_address', '', now() AT TIME ZONE 'UTC'),
    ('basic_Message', 'ip_address', '127.0.0.1', now() AT TIME ZONE 'UTC'),
    ('img_save_path', 'URI', 'http://127.0.0.1:80', now() AT TIME ZONE 'UTC'),
    ('rt_alarm', 'ip_address', '127.0.0.1', now() AT TIME ZONE 'UTC'),
    ('server', 'ip_address', '127.0.0.1', now() AT TIME ZONE 'UTC'),
    ('server', 'mac_address', '', now() AT TIME ZONE 'UTC'),
    ('server', 'id', '', now() AT TIME ZONE 'UTC'),
    ('node', 'no', '', now() AT TIME ZONE 'UTC');
