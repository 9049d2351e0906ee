using System.Web.UI;

namespace Soldato.Nemesis.Events.WebCore.Pages {
    public partial class UserProfile : System.Web.UI.Page {
    }
}
