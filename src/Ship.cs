/*
 * Serializable holder for the ship's body, hat and thruster choices.
 */
using System;

[Serializable]
public class Ship
{
	public string body = "Default";
	public string hat = "Default";
	public string thrusters = "Default";

	public static Ship instance = new Ship();
}
