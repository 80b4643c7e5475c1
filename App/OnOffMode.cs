/*
 * Two-state mode: Inactive is 0 and Active is 1.
 */
namespace App
{
    public enum OnOffMode : int
    {
        Inactive = 0,
        Active = 1,
    }
}
