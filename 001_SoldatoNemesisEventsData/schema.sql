-- Sewen page store (003)
-- One row per saved page version; Version keeps milliseconds, as in the version strings of the history pages.
-- Title is citext so title searches ignore case, as on the original's case-insensitive collation.
CREATE TABLE Pages (
    Slug varchar(100) NOT NULL,
    Version timestamp(3) NOT NULL,
    UserName varchar(100) NULL,
    IpAddress varchar(50) NULL,
    Title citext NOT NULL,
    Body text NOT NULL,
    Comment text NULL,
    CONSTRAINT PK_Pages PRIMARY KEY (Slug, Version)
);
