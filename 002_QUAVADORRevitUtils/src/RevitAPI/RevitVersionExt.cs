namespace QUAVADOR.RevitUtility
{
    /// <summary>
    /// Host releases, valued by their year.
    /// </summary>
    public enum RevitVersionExt
    {
        V2016 = 2016,
        V2017 = 2017,
        V2018 = 2018
    }
}
