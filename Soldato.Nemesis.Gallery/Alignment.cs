/*
 * Vertical and horizontal placement options used when padding resized images.
 */
using System.Web;
using System.Drawing.Imaging;
using System.Web.Configuration;

namespace Soldato.Nemesis.Gallery {
    public enum VerticalAlign { Top, Middle, Bottom }
    public enum HorizontalAlign { Left, Center, Right }

}
