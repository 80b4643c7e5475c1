namespace Archive
{
  /// <summary>
  /// The settings an archive and its entries are created with.
  /// </summary>
  public class ArchiveSettings
  {
  }
}
