-- The RanchView reports that SlingshotDBRecordReport.Parse reads, one row a report sent by a device.
CREATE TABLE IF NOT EXISTS DeviceReports (
    ReportID BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    EventID VARCHAR(8) NOT NULL,
    TimeStamp BIGINT NOT NULL,          -- Unix seconds, UTC, when the device sent the report
    deviceID VARCHAR(32) NOT NULL,
    cellLevel INT NOT NULL,             -- dBm
    Valid CHAR(1) NOT NULL,             -- '0': no GPS fix
    Lat DOUBLE NOT NULL DEFAULT 0,
    Lon DOUBLE NOT NULL DEFAULT 0,
    SOG DOUBLE NOT NULL DEFAULT 0,      -- KPH
    Alt DOUBLE NOT NULL DEFAULT 0,
    COG DOUBLE NOT NULL DEFAULT 0,
    Time VARCHAR(32) NOT NULL DEFAULT '', -- GPS time, as 02/18/2010 11:33:10 AM
    Voltage DOUBLE NOT NULL DEFAULT 0,
    INDEX (deviceID, TimeStamp)
);
