using UnityEngine;

namespace NCell {
  /// <summary>
  /// Value type, so a copy is independent and changing it leaves the original alone.
  /// </summary>
  public struct Counts {
    public int Items;
    public int Attachments;
    public int Spikes;
    public int Flagella;
    public int Cannons;

  };

  // The reason why these are contained within structs is for easily resetting
  // these values on cell death or spawn.
  public struct Health {
    /// <summary>
    /// Both fields default to 0. Nothing here keeps cur within max.
    /// </summary>
    public int max;
    public int cur;
  }
  public struct Shield {
    public int max;
    public int cur;
  }
}
