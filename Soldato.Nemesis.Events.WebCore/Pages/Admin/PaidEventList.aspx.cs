using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Linq.Expressions;
using Soldato.Nemesis.Events.Data;

namespace Soldato.Nemesis.Events.WebCore.Pages.Admin {
    public partial class PaidEventList : System.Web.UI.Page {
        /// <summary>
        /// Monthly totals are rebuilt on every request, postbacks included; months with no paid
        /// event produce no row at all.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            using (var db = new NemesisEventsEntities()) {

                // Get all paid events
                var data = from x1 in db.Events
                        where x1.AdmissionFee != 0
                        group x1 by new { x1.DateBegin.Year, x1.DateBegin.Month }
                            into g1
                            orderby g1.Key.Year descending, g1.Key.Month descending
                            select new {
                                // Months are grouped by DateBegin only, so an event spanning two
                                // months counts wholly in the month it starts.
                                Year = g1.Key.Year,
                                Month = g1.Key.Month,
                                EventCount = g1.Count(),
                                AdmissionFeeSum = g1.Sum(x => x.AdmissionFee),
                                Users = from e2 in g1
                                        group e2 by e2.OwnerUser into g2
                                        select new {
                                            // Organizers are grouped by the owner entity, so two
                                            // owners sharing a display name still get separate
                                            // rows.
                                            g2.Key.UserName,
                                            g2.Key.DisplayName,
                                            EventCount = g2.Count(),
                                            AdmissionFeeSum = g2.Sum(x => x.AdmissionFee)
                                        }
                            };
                // The query is lazy and runs during DataBind, so binding must stay inside the
                // using block while the context is open.
                ListViewAccounting.DataSource = data;
                ListViewAccounting.DataBind();

            }
        }
    }
}
