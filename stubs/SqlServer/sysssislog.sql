-- SQL Server's SSIS log table (dbo.sysssislog) in PostgreSQL types, served by the SQL Server
-- stand-in tds_server.py: psql -f sysssislog.sql
CREATE TABLE sysssislog (
    id serial PRIMARY KEY,
    event text NOT NULL,
    computer text NOT NULL,
    operator text NOT NULL,
    source text NOT NULL,
    sourceid uuid NOT NULL,
    executionid uuid NOT NULL,
    starttime timestamp NOT NULL,
    endtime timestamp NOT NULL,
    datacode integer NOT NULL,
    databytes bytea,
    message text NOT NULL
);
