/*
 * An ASP.NET role provider that maps three fixed roles ("organizers", "administrators",
 * "commercial") onto the IsOrganizer, IsAdministrator and IsCommercial flags of rows in the Users
 * set of NemesisEventsEntities. Each query method opens its own entity context in a using block,
 * so nothing is held between calls and the provider keeps no state beyond ApplicationName. Role
 * names given to the lookup methods are trimmed and lowercased before a switch selects the flag to
 * filter on, and an unknown role yields an empty result or false rather than an error. The role
 * set cannot be changed here: the create, delete, add and remove methods throw
 * NotSupportedException, so membership follows only from the user flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using Soldato.Nemesis.Events.Data;

namespace Soldato.Nemesis.Events.WebCore.Security {
    public class NemesisEventsRoleProvider : RoleProvider {
        /// <summary>
        /// Stored only so the provider framework can read and set it; no query below filters by it.
        /// </summary>
        public override string ApplicationName { get; set; }

        public override string[] GetAllRoles() {
            // The fixed role list; each name matches a case label in the switches below and a flag
            // on the user row.
            return new[] { "organizers", "administrators", "commercial" };
        }

        public override bool RoleExists(string roleName) {
            // Compares the argument exactly against the three names, without the trim and
            // lowercasing the other lookups apply.
            return GetAllRoles().Contains(roleName);
        }

        public override string[] FindUsersInRole(string roleName, string usernameToMatch) {
            if (roleName == null) throw new ArgumentNullException("roleName");
            if (string.IsNullOrWhiteSpace(roleName)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "roleName");
            if (usernameToMatch == null) throw new ArgumentNullException("usernameToMatch");
            if (string.IsNullOrWhiteSpace(usernameToMatch)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "usernameToMatch");

            // Normalize
            roleName = roleName.ToLower().Trim();
            // Lets callers pass "  Organizers " or " ANN ", which become "organizers" and "ann"
            // before the switch and query.
            usernameToMatch = usernameToMatch.ToLower().Trim();

            // A fresh context per call is disposed when the method returns, after ToArray has run
            // the query.
            using (var db = new NemesisEventsEntities()) {
                switch (roleName) {
                    case "organizers":
                        // Substring match: "ann" returns names such as "joanna", sorted by user
                        // name.
                        var qo = from u in db.Users
                                 where u.UserName.Contains(usernameToMatch) && u.IsOrganizer
                                 orderby u.UserName
                                 select u.UserName;
                        return qo.ToArray();

                    case "administrators":
                        var qa = from u in db.Users
                                 where u.UserName.Contains(usernameToMatch) && u.IsAdministrator
                                 orderby u.UserName
                                 select u.UserName;
                        return qa.ToArray();

                    case "commercial":
                        var qc = from u in db.Users
                                 where u.UserName.Contains(usernameToMatch) && u.IsCommercial
                                 orderby u.UserName
                                 select u.UserName;
                        return qc.ToArray();

                    // Unknown role names return an empty array instead of throwing.
                    default:
                        return new string[0];
                }
            }
        }

        public override string[] GetRolesForUser(string username) {
            if (username == null) throw new ArgumentNullException("username");
            if (string.IsNullOrWhiteSpace(username)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "username");

            using (var db = new NemesisEventsEntities()) {
                // SingleOrDefault yields null when no user matches and throws if more than one row
                // matches the name.
                var u = (from q in db.Users
                         where q.UserName.Equals(username, StringComparison.CurrentCultureIgnoreCase)
                         select q).SingleOrDefault();

                // Roles are appended in a fixed order, so an administrator who is also commercial
                // gets ["administrators", "commercial"].
                var roles = new List<string>();
                if (u != null) {
                    if (u.IsAdministrator) roles.Add("administrators");
                    if (u.IsOrganizer) roles.Add("organizers");
                    if (u.IsCommercial) roles.Add("commercial");
                }
                // An unknown user gets an empty array, not null.
                return roles.ToArray();
            }
        }

        /// <summary>
        /// Lists every user with the role's flag set, with no name filter, in user name order.
        /// </summary>
        public override string[] GetUsersInRole(string roleName) {
            if (roleName == null) throw new ArgumentNullException("roleName");
            if (string.IsNullOrWhiteSpace(roleName)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "roleName");

            // Normalize
            roleName = roleName.ToLower().Trim();

            using (var db = new NemesisEventsEntities()) {
                switch (roleName) {
                    case "organizers":
                        var qo = from u in db.Users
                                 where u.IsOrganizer
                                 orderby u.UserName
                                 select u.UserName;
                        return qo.ToArray();

                    case "administrators":
                        var qa = from u in db.Users
                                 where u.IsAdministrator
                                 orderby u.UserName
                                 select u.UserName;
                        return qa.ToArray();

                    case "commercial":
                        var qc = from u in db.Users
                                 where u.IsCommercial
                                 orderby u.UserName
                                 select u.UserName;
                        return qc.ToArray();

                    // Unknown role names return an empty array instead of throwing.
                    default:
                        return new string[0];
                }
            }
        }

        public override bool IsUserInRole(string username, string roleName) {
            if (username == null) throw new ArgumentNullException("username");
            if (string.IsNullOrWhiteSpace(username)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "username");
            if (roleName == null) throw new ArgumentNullException("roleName");
            if (string.IsNullOrWhiteSpace(roleName)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "roleName");

            // Normalize
            username = username.ToLower().Trim();
            roleName = roleName.ToLower().Trim();

            using (var db = new NemesisEventsEntities()) {
                switch (roleName) {
                    case "organizers":
                        // Any() stops at the first row whose name matches and whose organizer flag
                        // is set.
                        return (from u in db.Users where u.UserName.Equals(username, StringComparison.CurrentCultureIgnoreCase) && u.IsOrganizer select u).Any();

                    case "administrators":
                        return (from u in db.Users where u.UserName.Equals(username, StringComparison.CurrentCultureIgnoreCase) && u.IsAdministrator select u).Any();

                    case "commercial":
                        return (from u in db.Users where u.UserName.Equals(username, StringComparison.CurrentCultureIgnoreCase) && u.IsCommercial select u).Any();

                    default:
                        // Unknown role names mean the user is not in the role, so no error is
                        // raised.
                        return false;
                }
            }
        }

        /// <summary>
        /// Membership is read from the user flags, so assigning roles through the provider is
        /// refused.
        /// </summary>
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) {
            throw new NotSupportedException();
        }

        public override void CreateRole(string roleName) {
            throw new NotSupportedException();
        }

        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) {
            throw new NotSupportedException();
        }

        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) {
            throw new NotSupportedException();
        }
    }
}
