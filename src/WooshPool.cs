/*
 * Pools woosh clones as children of WooshParent, where an inactive child is a free one.
 * WooshParent and WooshObject must be set before use.
 */
using UnityEngine;

public static class WooshPool {
	
	public static Transform WooshParent;
	public static GameObject WooshObject;
	
	public static void FillWooshes(int number) {
		for(int i = 0; i < number; i++)
		{
			GameObject wooshObject = (GameObject)Object.Instantiate(WooshObject);
			
			wooshObject.SetActiveRecursively(false);
			wooshObject.transform.parent = WooshParent;
			wooshObject.name = WooshParent.name;
		}
	}
	
	public static GameObject GetWoosh() {
		// Scans the children in order and activates the first inactive one.
		for(int i = 0; i < WooshParent.childCount; i++)
		{
			GameObject wooshObject = WooshParent.GetChild(i).gameObject;
			
			if(!wooshObject.active)
			{
				wooshObject.SetActiveRecursively(true);
				return wooshObject;
			}
		}
		
		// When none is free, five more inactive clones are added, so the repeated search finds
		// one.
		FillWooshes(5);
		return GetWoosh();
	}
	
	public static void ReleaseWoosh(GameObject woosh) {
		woosh.SetActiveRecursively(false);
	}
	
	public static void Reset() {
		// Deactivates every child without destroying any.
		for(int i = 0; i < WooshParent.childCount; i++)
		{
			GameObject wooshObject = WooshParent.GetChild(i).gameObject;
			ReleaseWoosh(wooshObject);
		}
	}
}
