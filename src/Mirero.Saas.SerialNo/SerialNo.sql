CREATE TABLE WeltenexBillSerial (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    TenantId INTEGER NULL,
    BillType TEXT NOT NULL,
    "Group" TEXT NOT NULL,
    Code TEXT NOT NULL,
    Rule INTEGER NOT NULL,
    Size INTEGER NOT NULL
);

CREATE TABLE WeltenexBillSerialSni (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    TenantId INTEGER NULL,
    "Group" TEXT NOT NULL,
    YearMoth INTEGER NOT NULL,
    Serial INTEGER NOT NULL
);

CREATE UNIQUE INDEX IX_WeltenexBillSerialSni ON WeltenexBillSerialSni (IFNULL(TenantId, 0), "Group", YearMoth);
