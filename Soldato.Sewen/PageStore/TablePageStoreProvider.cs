/*
 * Stores pages as versioned rows in one database table, through the ADO.NET provider named by a
 * configured connection string. Initialize must run first: it reads the connection string, the
 * table name and the version time kind, and every data method depends on them. Each data method
 * opens its own connection and builds its SQL through CreateDbCommand, so the $Pages token becomes
 * the configured table. It also wraps any failure in ProviderException. Saving always inserts a
 * new row keyed by slug and version time, so history accumulates and reads pick the newest
 * matching version.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using System.Web.Hosting;

namespace Soldato.Sewen.PageStore {

    public class TablePageStoreProvider : PageStoreProvider {
        /// <summary>
        /// Used as the table name when the tableName attribute is absent.
        /// </summary>
        const string DEFAULT_TABLE_NAME = "Pages";

        /// <summary>
        /// Stays null until Initialize succeeds, so calling any data method before then fails on
        /// this field.
        /// </summary>
        ConnectionStringSettings connectionString;

        public override void Initialize(string name, NameValueCollection config) {
            base.Initialize(name, config);

            // Setup data access
            this.ConnectionStringName = config.GetConfigValue("connectionStringName", null);
            // Blank values are rejected here so that a misconfigured provider fails at startup
            // rather than on its first query.
            if (string.IsNullOrWhiteSpace(this.ConnectionStringName)) throw new ConfigurationErrorsException("Required \"connectionStringName\" attribute not specified.");
            this.connectionString = ConfigurationManager.ConnectionStrings[this.ConnectionStringName];
            if (this.connectionString == null) throw new ConfigurationErrorsException($"Connection string \"{this.ConnectionStringName}\" was not found.");
            if (string.IsNullOrEmpty(this.connectionString.ProviderName)) throw new ConfigurationErrorsException($"Connection string \"{this.ConnectionStringName}\" does not have specified the \"providerName\" attribute.");

            // Setup table name
            this.TableName = config.GetConfigValue("tableName", DEFAULT_TABLE_NAME);

            // Load version time type
            this.VersionTimeKind = config.GetConfigValue<DateTimeKind>("versionTimeKind", DateTimeKind.Local);
            // GetVersionTime treats every kind other than Local as UTC, so Unspecified would be
            // converted to UTC but read back tagged Unspecified; rejecting it keeps writes and
            // reads in one kind.
            if (this.VersionTimeKind == DateTimeKind.Unspecified) throw new ConfigurationErrorsException("The \"versionTimeKind\" attribute cannot be set to \"Unspecified\".");

            // Throw exception if we still have unrecognized attributes
            if (config.Count != 0) throw new ConfigurationErrorsException("Unrecognized configuration attributes found: " + string.Join(", ", config.AllKeys));
        }


        public string ConnectionStringName { get; private set; }
        public string TableName { get; private set; }
        public DateTimeKind VersionTimeKind { get; private set; }

        /// <summary>
        /// Validates the page, skips the save if the body matches the latest stored version, stamps
        /// a new version time and request info, then inserts one row.
        /// </summary>
        public override void SavePage(SewenPage page) {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (string.IsNullOrWhiteSpace(page.Title)) throw new ArgumentException("Page title cannot be empty or whitespace only string.", nameof(page));
            if (string.IsNullOrWhiteSpace(page.Body)) throw new ArgumentException("Page body cannot be empty or whitespace only string.", nameof(page));

            // Check for existing page with same text (to prevent CTRL+S storms)
            var previousVersion = this.LoadPage(page.Slug);
            // Only the body is compared, so re-saving the same text with a new comment stores
            // nothing and the call returns silently.
            if ((previousVersion != null) && (previousVersion.Body.Equals(page.Body))) {
                // Same text found - do not save this version
                return;
            }

            // Update page properties
            page.Version = DateTime.Now;
            // This throws NotSupportedException outside an HTTP request, and because it runs
            // before the try block it is not wrapped in ProviderException.
            page.SetContextInfo();

            // Save page to database
            try {
                // The using blocks dispose the connection and command even when the insert throws.
                using (var con = this.connectionString.CreateDbConnection())
                using (var cmd = CreateDbCommand("INSERT INTO $Pages (Slug, Version, UserName, IpAddress, Title, Body, Comment) VALUES (@Slug, @Version, @UserName, @IpAddress, @Title, @Body, @Comment)", con)) {
                    cmd.AddParameterWithValue("@Slug", page.Slug);
                    // With VersionTimeKind set to Utc, a local DateTime.Now of 14:00 at UTC+2 is
                    // stored as 12:00.
                    cmd.AddParameterWithValue("@Version", this.GetVersionTime(page.Version));
                    cmd.AddParameterWithValue("@UserName", page.UserName);
                    cmd.AddParameterWithValue("@IPAddress", page.IpAddress.ToString());
                    cmd.AddParameterWithValue("@Title", page.Title);
                    cmd.AddParameterWithValue("@Body", page.Body);
                    cmd.AddParameterWithValue("@Comment", page.Comment);

                    // Execute
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (Exception ex) {
                // Every database failure, including a duplicate slug and version pair if the table
                // enforces one, surfaces as this single exception type with the original kept as
                // InnerException.
                throw new ProviderException("Error while performing database operation", ex);
            }
        }

        /// <summary>
        /// Returns the newest version stored at or before the given time; with rows at 10:00 and
        /// 12:00, asking for 11:00 yields the 10:00 row. A blank name returns null instead of
        /// throwing, unlike LoadPageVersions and DeletePage.
        /// </summary>
        public override SewenPage LoadPage(string name, DateTime version) {
            if (string.IsNullOrWhiteSpace(name)) return null;
            try {
                using (var con = this.connectionString.CreateDbConnection())
                using (var cmd = CreateDbCommand("SELECT Version, UserName, IpAddress, Title, Body, Comment FROM $Pages WHERE Slug=@Slug AND Version<=@Version ORDER BY Version DESC", con)) {
                    cmd.AddParameterWithValue("@Slug", SewenPage.GetSlug(name));
                    cmd.AddParameterWithValue("@Version", this.GetVersionTime(version));

                    // Execute
                    con.Open();
                    // Only the first row is read, and the descending order makes it the newest
                    // qualifying version, so SingleRow is enough.
                    using (var rdr = cmd.ExecuteReader(CommandBehavior.SingleRow)) {
                        if (!rdr.Read()) return null; // No return values
                        return GetPageFromReader(rdr);
                    }
                }
            }
            catch (Exception ex) {
                throw new ProviderException("Error while performing database operation", ex);
            }
        }

        /// <summary>
        /// Returns every stored version of the page, newest first, or an empty list when the slug
        /// has no rows.
        /// </summary>
        public override IEnumerable<SewenPage> LoadPageVersions(string name) {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be empty or whitespace only string.", nameof(name));
            try {
                using (var con = this.connectionString.CreateDbConnection())
                using (var cmd = CreateDbCommand("SELECT Version, UserName, IpAddress, Title, Body, Comment FROM $Pages WHERE Slug=@Slug ORDER BY Version DESC", con)) {
                    cmd.AddParameterWithValue("@Slug", SewenPage.GetSlug(name));

                    // Execute
                    con.Open();
                    using (var rdr = cmd.ExecuteReader(CommandBehavior.SingleResult)) {
                        // The lazy iterator is copied into a list here because the reader and
                        // connection are disposed when this block exits, and reading afterwards
                        // would fail.
                        return new List<SewenPage>(GetPagesFromReader(rdr));
                    }
                }
            }
            catch (Exception ex) {
                throw new ProviderException("Error while performing database operation", ex);
            }
        }

        /// <summary>
        /// Turns the search text into a LIKE pattern: StartsWith with "Home" gives "Home%",
        /// Contains gives "%Home%", and Equals leaves the text unchanged so it matches only the
        /// whole title.
        /// </summary>
        public override IEnumerable<SewenPage> FindPagesByTitle(string searchString, StringSearchMode mode) {
            switch (mode) {
                case StringSearchMode.StartsWith:
                    searchString = $"{searchString}%";
                    break;
                case StringSearchMode.EndsWith:
                    searchString = $"%{searchString}";
                    break;
                case StringSearchMode.Contains:
                    searchString = $"%{searchString}%";
                    break;
                case StringSearchMode.Equals:
                    break;
            }

            // The subquery finds, for each slug, the newest version whose title matches the
            // pattern. The join then fetches that row, so each page appears at most once, ordered
            // by title.
            try {
                using (var con = this.connectionString.CreateDbConnection())
                using (var cmd = CreateDbCommand(
                    "SELECT Title, Version, UserName, IpAddress, Body, Comment FROM $Pages " +
                        "INNER JOIN (SELECT Slug, MAX(Version) AS LatestVersion FROM $Pages WHERE Title LIKE @Search GROUP BY Slug) AS P " +
                        "ON $Pages.Slug = P.Slug AND $Pages.Version = P.LatestVersion ORDER BY Title", con)) {
                    cmd.AddParameterWithValue("@Search", searchString);

                    // Execute
                    con.Open();
                    using (var rdr = cmd.ExecuteReader(CommandBehavior.SingleResult)) {
                        return new List<SewenPage>(GetPagesFromReader(rdr));
                    }
                }
            }
            catch (Exception ex) {
                throw new ProviderException("Error while performing database operation", ex);
            }
        }

        /// <summary>
        /// Removes every version of the page and returns true if at least one row was deleted.
        /// </summary>
        public override bool DeletePage(string name) {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be empty or whitespace only string.", nameof(name));
            try {
                using (var con = this.connectionString.CreateDbConnection())
                using (var cmd = CreateDbCommand("DELETE FROM $Pages WHERE Slug=@Slug", con)) {
                    cmd.AddParameterWithValue("@Slug", SewenPage.GetSlug(name));

                    // Execute
                    con.Open();
                    return cmd.ExecuteNonQuery() != 0;
                }
            }
            catch (Exception ex) {
                throw new ProviderException("Error while performing database operation", ex);
            }
        }

        /// <summary>
        /// Removes only the row whose version equals the given value exactly; it returns false when
        /// no such row exists.
        /// </summary>
        public override bool DeletePage(string name, DateTime version) {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "name");
            try {
                using (var con = this.connectionString.CreateDbConnection())
                using (var cmd = CreateDbCommand("DELETE FROM $Pages WHERE Slug=@Slug AND Version=@Version", con)) {
                    cmd.AddParameterWithValue("@Slug", SewenPage.GetSlug(name));
                    cmd.AddParameterWithValue("@Version", version);

                    // Execute
                    con.Open();
                    return cmd.ExecuteNonQuery() != 0;
                }
            }
            catch (Exception ex) {
                throw new ProviderException("Error while performing database operation", ex);
            }
        }

        /// <summary>
        /// Yields rows while the reader is still open, so callers must finish enumerating before
        /// disposing the reader.
        /// </summary>
        IEnumerable<SewenPage> GetPagesFromReader(DbDataReader r) {
            while (r.Read()) {
                yield return GetPageFromReader(r);
            }
        }

        SewenPage GetPageFromReader(DbDataReader r) {
            // Slug is not read from the row because SewenPage computes it from Title.
            return new SewenPage {
                Body = r["Body"] as string,
                Comment = r["Comment"] as string,
                IpAddress = r["IpAddress"] as string,
                Title = r["Title"] as string,
                UserName = r["UserName"] as string,
                // Stored in the configured kind, so passing it back to LoadPage converts nothing
                Version = DateTime.SpecifyKind((DateTime)r["Version"], this.VersionTimeKind)
            };
        }

        /// <summary>
        /// ToLocalTime leaves a Local value unchanged and treats an Unspecified one as UTC.
        /// ToUniversalTime leaves a Utc value unchanged and treats an Unspecified one as local
        /// time.
        /// </summary>
        DateTime GetVersionTime(DateTime dt) {
            if (this.VersionTimeKind == DateTimeKind.Local) return dt.ToLocalTime();
            else return dt.ToUniversalTime();
        }

        DbCommand CreateDbCommand(string commandText, DbConnection db) {
            var cmd = db.CreateCommand();
            // Every occurrence of the token is replaced, which matters for FindPagesByTitle, whose
            // query names the table three times.
            cmd.CommandText = commandText.Replace("$Pages", this.TableName);
            return cmd;
        }
    }
}
