/*
 * Six analysis categories numbered zero to five; Functions, at zero, is the default.
 */
using System;
using TALLALIA.Collections;

namespace TALLALIA.Model {
  [Flags]
  public enum AnalyzeMode {
    Functions  = 0,
    Events     = 1,
    Properties = 2,
    Variables  = 3,
    Imports    = 4,
    States     = 5,
  }

}
