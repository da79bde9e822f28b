using System;

namespace TALLALIA {

  /// <summary>
  /// The zero member, so an unset ActionType field reads as Explore.
  /// </summary>
  public enum ActionType {
    Explore,
    Compile,
    Open,
    Restore,
    Backup,
  }

  /// <summary>
  /// Same shape as EventHandler but a distinct type; plain EventHandler methods need wrapping.
  /// </summary>
  public delegate void SearchEventHandler(object sender, EventArgs e);

}
