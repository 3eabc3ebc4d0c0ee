-- Tables of Javelin_Data_Context (PostgreSQL): who used the drillhole service, from which computer
-- and with which application; the collection maps (serialized CollectionData) the host writes.
-- .ci/run applies this file to the database the tests use.
CREATE TABLE IF NOT EXISTS "user" (
    user_name text PRIMARY KEY,
    user_description text,
    created_at timestamp without time zone
);

CREATE TABLE IF NOT EXISTS computer (
    computer_name text PRIMARY KEY,
    computer_fqdn text,
    computer_description text
);

CREATE TABLE IF NOT EXISTS application_version (
    application_name text NOT NULL,
    application_version text NOT NULL,
    application_version_description text,
    PRIMARY KEY (application_name, application_version)
);

CREATE TABLE IF NOT EXISTS data_map (
    map_id text PRIMARY KEY,
    collection_data bytea NOT NULL
);
