-- The database that CaravanMobileApplicationEntities maps (DataAccess/CaravanModel.*), for SQLite.
CREATE TABLE Vehicles (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Sref TEXT,
    Reference TEXT,
    Brand TEXT,
    "Range" TEXT,
    "Current" TEXT,
    IntroDate TEXT,
    DiscDate TEXT,
    Type TEXT,
    Body TEXT,
    Mass INTEGER NOT NULL,
    Gross INTEGER NOT NULL,
    Load INTEGER NOT NULL,
    TowCap INTEGER NOT NULL,
    Model TEXT
);

CREATE TABLE Caravans (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Make TEXT,
    Model TEXT,
    LicenseWeight INTEGER NOT NULL,
    GVM INTEGER NOT NULL
);

CREATE TABLE ErrorLogs (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DateCreated DATETIME NOT NULL,
    Message TEXT
);
