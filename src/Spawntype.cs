/*
 * Declares four spawn modes as a plain enum numbered 0 to 3.
 */
using UnityEngine;

public enum Spawntype {
	Sequential,
	Pathed,
	Distributed,
	Fixed
}
