/*
 * Exposes every role name from the ASP.NET Roles API, with the count of users in each role, as a
 * data source that has a single view. At run time, GetView lazily creates one cached RolesView,
 * whose ExecuteSelect reads all role names and then queries the users of each role to fill Role
 * rows. The designer class offers the same view name and, on design surfaces, returns a schema
 * built from the Role type plus numbered sample rows, so no role store is queried there. Role is
 * the row shape that both paths share.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.Design;


namespace Soldato.Web.UI.WebControls {
    [ToolboxData("<{0}:RolesDataSource runat=server />")]
    [Designer(typeof(RolesDataSourceDesigner))]
    public class RolesDataSource : DataSourceControl {
        private RolesView roles;

        protected override DataSourceView GetView(string viewName) {
            // A null or empty name, or this name in any letter case, selects the only view; once
            // cached, that view keeps whatever name it was first created with.
            if (string.IsNullOrEmpty(viewName) || viewName.Equals("MembershipRoles", StringComparison.OrdinalIgnoreCase)) {
                if (this.roles == null) {
                    this.roles = new RolesView(this, viewName);
                }
                return this.roles;
            } else {
                throw new ArgumentOutOfRangeException("viewName", viewName, "Specified view does not exists.");
            }
        }

        protected override ICollection GetViewNames() {
            return new string[] { "MembershipRoles" };
        }

        private sealed class RolesView : DataSourceView {

            public RolesView(RolesDataSource owner, string viewName)
                : base(owner, viewName) { }

            protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments) {
                // Throws if the caller asks for paging, sorting or a total row count, because this
                // view does not declare support for any of them.
                arguments.RaiseUnsupportedCapabilitiesError(this);
                string[] roleNames = Roles.GetAllRoles();
                Role[] roles = new Role[roleNames.Length];
                // Makes one GetUsersInRole call per role, so the cost grows with the number of
                // roles.
                for (int x = 0; x < roleNames.Length; x++) {
                    roles[x] = new Role {
                        RoleName = roleNames[x],
                        UserCount = Roles.GetUsersInRole(roleNames[x]).Length
                    };
                }
                return roles;
            }
        }
    }

    public class RolesDataSourceDesigner : DataSourceDesigner {
        private RolesView roles;

        public override DesignerDataSourceView GetView(string viewName) {
            if (String.IsNullOrEmpty(viewName) || viewName.Equals("MembershipRoles", StringComparison.OrdinalIgnoreCase)) {
                if (this.roles == null) {
                    this.roles = new RolesView(this, viewName);
                }
                return this.roles;
            } else {
                throw new ArgumentOutOfRangeException("viewName", viewName, "Specified view does not exists.");
            }
        }

        public override string[] GetViewNames() {
            return new string[] { "MembershipRoles" };
        }

        private sealed class RolesView : DesignerDataSourceView {
            public RolesView(RolesDataSourceDesigner owner, string viewName)
                : base(owner, viewName) { }

            public override IDataSourceViewSchema Schema {
                get {
                    TypeSchema schema = new TypeSchema(typeof(Role));
                    IDataSourceViewSchema[] views = schema.GetViews();
                    // A schema built over the single Role type yields one view, describing the
                    // RoleName and UserCount columns.
                    return views[0];
                }
            }

            public override IEnumerable GetDesignTimeData(int minimumRows, out bool isSampleData) {
                // Always produces at least five sample rows; for example, a request for 3 rows
                // yields Role #1 to Role #5 with UserCount 1 to 5.
                if (minimumRows < 5) minimumRows = 5;
                isSampleData = true;
                Role[] roles = new Role[minimumRows];
                // The counter is one-based so the names and counts start at 1, while the array
                // slots stay zero-based.
                for (int x = 1; x <= minimumRows; x++) {
                    roles[x - 1] = new Role() {
                        RoleName = "Role #" + x,
                        UserCount = x
                    };
                }
                return roles;
            }
        }
    }

    public sealed class Role {
        public string RoleName { get; set; }
        public int UserCount { get; set; }
    }
}
