/*
 * Five action kinds; Explore is first, with value zero, so it is the default.
 */
using System;

namespace TALLALIA {

  public enum ActionType {
    Explore,
    Compile,
    Open,
    Restore,
    Backup,
  }

}
