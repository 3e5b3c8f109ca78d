/*
 * Holds the prize cost and the winnable item names by category, with index 0 for thrusters and
 * index 1 for ships, the order UnlockPrize reads them in.
 */
using System.Collections.Generic;

public class Prizes
{
  public static int prizeCost = 100;
  public static List<string[]> winnable = new List<string[]>()
  {
    new string[]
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
    new string[]
    {
      "Explorer",
      "Matter Carrier",
      "Strafer",
      "Matter Harvester"
    }
  };
  public static List<string[]> achievable = new List<string[]>()
  {
    new string[0],
    new string[0]
  };
}
