/*
 * Holds the version label in a static field that any code can reassign.
 */
using UnityEngine;

public static class Config
{
	public static string Version = "v1.3.0";
}
