/*
 * Kinds of collection change; Reset is zero, so it is the enum's default.
 */
namespace TALLALIA.Collections {
  public enum CollectionChange {
    Reset = 0,
    ItemInserted,
    ItemRemoved,
    ItemChanged
  }

}
