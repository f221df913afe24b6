namespace Brimera.Objects 
{
    public enum EAdjectiveMode
    {
        Individual = 0,
        Grouped = 1,
        // Names the pad settings give: entry one by one, or grouped.
        Normal = Individual,
        Normal2 = Grouped,
    }
}
