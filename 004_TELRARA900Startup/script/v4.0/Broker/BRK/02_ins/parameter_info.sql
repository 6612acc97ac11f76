-- server/version of BRK; 006 requires the OMM value to start with "v4".
-- Guarded so that a second run (006's updateRdbV4 runs this file again) adds no duplicate.
INSERT INTO parameter_info (key1, key2, value, update_datetime)
SELECT 'server', 'version', 'v4.0.0', now() AT TIME ZONE 'UTC'
WHERE NOT EXISTS (SELECT 1 FROM parameter_info WHERE key1 = 'server' AND key2 = 'version');
