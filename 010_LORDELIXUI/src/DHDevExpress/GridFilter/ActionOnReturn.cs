namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Aktion, welche die <see cref="FilterBar"/> ausführt, wenn in der Eingabe Return gedrückt wird.
    /// </summary>
    public enum ActionOnReturn
    {
        Search,
        Filter
    }
}
