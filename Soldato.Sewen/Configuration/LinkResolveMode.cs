namespace Soldato.Sewen.Configuration {
    /// <summary>
    /// How links to wiki pages are built: from FormatString, or from the route RouteName with the slug
    /// in SlugValueName.
    /// </summary>
    public enum LinkResolveMode {
        Format,
        Route
    }
}
