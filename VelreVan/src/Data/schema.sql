CREATE TABLE IF NOT EXISTS Profession (
    ProfessionID INTEGER PRIMARY KEY,
    Name TEXT NOT NULL
);

INSERT OR IGNORE INTO Profession (ProfessionID, Name) VALUES
    (1, 'Projektový manažer'),
    (2, 'Analytik'),
    (3, 'Programátor');

CREATE TABLE IF NOT EXISTS Contract (
    ContractID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Price INTEGER NOT NULL DEFAULT 0,
    DeadlineDate TEXT NOT NULL,
    Subject TEXT,
    EstimatedTime INTEGER NOT NULL DEFAULT 0,
    SpendTime INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS EmployeeTask (
    EmployeeTaskID INTEGER PRIMARY KEY AUTOINCREMENT,
    ContractID INTEGER NOT NULL REFERENCES Contract (ContractID),
    EmployeeID TEXT NOT NULL REFERENCES AspNetUsers (Id) ON DELETE CASCADE,
    EstimatedTime INTEGER,
    SpendTime INTEGER NOT NULL DEFAULT 0,
    PercentState INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS TaskSpendTimeHistory (
    EmployeeTaskID INTEGER NOT NULL REFERENCES EmployeeTask (EmployeeTaskID) ON DELETE CASCADE,
    DateCreated TEXT NOT NULL,
    SpendTime INTEGER NOT NULL,
    PercentState INTEGER NOT NULL
);
