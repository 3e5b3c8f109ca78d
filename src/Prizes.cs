public class Prizes
{
  /// <summary>
  /// Matter spent for one random prize.
  /// </summary>
  public static int prizeCost = 100;
  /// <summary>
  /// Index 0 holds thruster names and index 1 ship names; UnlockPrize relies on this order for
  /// category folders.
  /// </summary>
  public static System.Collections.Generic.List<string[]> winnable = new System.Collections.Generic.List<string[]>()
  {
    new string[8]
    {
      "Red",
      "Orange",
      "Purple",
      "Pink",
      "Ghost",
      "Rainbow",
      "Anti-Matter",
      "Water"
    },
    new string[4]
    {
      "Explorer",
      "Matter Carrier",
      "Strafer",
      "Matter Harvester"
    }
  };
  public static System.Collections.Generic.List<string[]> achievable = new System.Collections.Generic.List<string[]>()
  {
    new string[0],
    new string[0]
  };
}
