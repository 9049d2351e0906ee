/*
 * Shows an accounting summary of paid events. Events with a non-zero admission fee are grouped by
 * the year and month they begin, newest first. Each month gets an event count, a fee total and a
 * nested breakdown by owning user, and the result is bound to ListViewAccounting.
 */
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
        protected void Page_Load(object sender, EventArgs e) {
            using (var db = new NemesisEventsEntities()) {

                // Get all paid events
                var data = from paidEvent in db.Events
                        where paidEvent.AdmissionFee != 0
                        group paidEvent by new { paidEvent.DateBegin.Year, paidEvent.DateBegin.Month }
                            into month
                            orderby month.Key.Year descending, month.Key.Month descending
                            select new {
                                // For example, two events in one month with fees 10 and 15 from
                                // the same owner give one month row with count 2 and sum 25, plus
                                // one user row with the same figures.
                                Year = month.Key.Year,
                                Month = month.Key.Month,
                                EventCount = month.Count(),
                                AdmissionFeeSum = month.Sum(x => x.AdmissionFee),
                                Users = from monthEvent in month
                                        group monthEvent by monthEvent.OwnerUser into owner
                                        select new {
                                            owner.Key.UserName,
                                            owner.Key.DisplayName,
                                            EventCount = owner.Count(),
                                            AdmissionFeeSum = owner.Sum(x => x.AdmissionFee)
                                        }
                            };
                // The query is deferred and runs only when DataBind enumerates it, so binding has
                // to stay inside the using block, before the context is disposed.
                ListViewAccounting.DataSource = data;
                ListViewAccounting.DataBind();

            }
        }
    }
}
