namespace Soldato.Sewen {
    /// <summary>
    /// How a search string is matched against page titles.
    /// </summary>
    public enum StringSearchMode {
        StartsWith,
        EndsWith,
        Contains,
        Equals
    }
}
