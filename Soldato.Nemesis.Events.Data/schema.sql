-- GeekCore database (PostgreSQL 15), loaded by ../db.sh as role geekcore into a new database after
-- CREATE EXTENSION citext. User names and e-mail addresses are citext: they compare without regard to case.
-- Names are plain lowercase, so unquoted SQL reaches them in any case.

CREATE TABLE users (
    username citext PRIMARY KEY,
    passwordhash bytea NOT NULL,
    passwordsalt bytea NOT NULL,
    email citext NOT NULL,
    comment text NULL,
    isapproved bool NOT NULL,
    datecreated timestamp NOT NULL,
    datelastlogin timestamp NULL,
    datelastactivity timestamp NULL,
    datelastpasswordchange timestamp NOT NULL,
    displayname text NULL,
    isadministrator bool NOT NULL,
    isorganizer bool NOT NULL,
    iscommercial bool NOT NULL,
    sendsinglemessages bool NOT NULL,
    senddailymessages bool NOT NULL,
    sendweeklymessages bool NOT NULL
);

CREATE TABLE areas (
    areaid serial PRIMARY KEY,
    name text NOT NULL
);

CREATE TABLE venues (
    venueid serial PRIMARY KEY,
    name text NOT NULL,
    areaid int4 NOT NULL REFERENCES areas (areaid)
);

CREATE TABLE events (
    eventid serial PRIMARY KEY,
    name text NOT NULL,
    datebegin timestamp NOT NULL,
    description text NULL,
    organizer text NULL,
    ownerusername citext NOT NULL REFERENCES users (username) ON UPDATE CASCADE,
    useregistration bool NOT NULL,
    allowregistration bool NOT NULL,
    venueid int4 NOT NULL REFERENCES venues (venueid),
    admissionfee int4 NOT NULL
);

-- Users registered to events (association UsersRegisteredToEvent)
CREATE TABLE eventregistrations (
    eventid int4 NOT NULL REFERENCES events (eventid) ON DELETE CASCADE,
    username citext NOT NULL REFERENCES users (username) ON UPDATE CASCADE ON DELETE CASCADE,
    PRIMARY KEY (eventid, username)
);

-- Areas watched by users (association UserAreaWatches)
CREATE TABLE areawatches (
    areaid int4 NOT NULL REFERENCES areas (areaid) ON DELETE CASCADE,
    username citext NOT NULL REFERENCES users (username) ON UPDATE CASCADE ON DELETE CASCADE,
    PRIMARY KEY (areaid, username)
);

-- Sewen page store (Soldato.Sewen)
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
