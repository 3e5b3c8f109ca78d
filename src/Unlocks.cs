/*
 * Serializable holder for the list of unlocked item names.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Unlocks
{
	public List<string> unlockedItems = new List<string>();

	public static Unlocks instance = new Unlocks();
}
