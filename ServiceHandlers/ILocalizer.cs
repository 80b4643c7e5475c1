namespace ServiceHandlers
{
    public interface ILocalizer
    {
        /// <summary>
        /// The text for a key such as "ACTIVITY_LOG.FAULTS" in the user's language; the key itself
        /// when there is none.
        /// </summary>
        string Translate(string key);
    }
}
