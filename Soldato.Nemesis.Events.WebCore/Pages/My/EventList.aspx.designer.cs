namespace Soldato.Nemesis.Events.WebCore.Pages.My {
    public partial class EventList {
        protected global::System.Web.UI.WebControls.ListView ListViewNextEvents;
        protected global::System.Web.UI.WebControls.ListView ListViewPrevEvents;
    }
}
