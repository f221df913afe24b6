namespace Brimera.Objects 
{
    public enum EAdjectiveMode
    {
        Individual = 0,
        Grouped = 1,
    }
}
