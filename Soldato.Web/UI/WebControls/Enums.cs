/*
 * Declares two enumerations of display options: trim side and icon/text placement.
 */
namespace Soldato.Web.UI.WebControls {
    public enum EllipsisTrimMode { TrimBegin, TrimEnd }
    public enum IconDisplayMode { IconLeft, IconRight, IconOnly, TextOnly }
}
