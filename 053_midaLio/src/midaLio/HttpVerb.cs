namespace midaLio
{
    /// <summary>The HTTP methods the local transport sends.</summary>
    internal enum HttpVerb
    {
        GET,
        POST,
        PUT,
    }
}
