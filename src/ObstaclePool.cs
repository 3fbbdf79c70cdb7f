/*
 * Pools obstacle and pickup clones so they are reused rather than recreated. Fill clones the
 * prefabs in the public fields under Parent and keeps them inactive in one list per type.
 * GetObject activates a free clone and grows the list when none is free. Release deactivates a
 * clone for reuse, and Reset destroys them all. Parent and the prefabs must be set before the
 * first Fill or GetObject.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ObstaclePool keeps no list or prefab for Hole.
/// </summary>
public enum ObjectType
{
	Hole,
	NormalBlade,
	SpecialBlade,
	SmallStar,
	BigStar,
	Helmet,
	SpeedUp,
	SpeedDown
}

public static class ObstaclePool
{
	public static GameObject Parent;
	public static GameObject[] SpecialObstacles;
	public static GameObject[] NormalObstacles;
	public static GameObject SmallStar;
	public static GameObject BigStar;
	public static GameObject Helmet;
	public static GameObject SpeedUp;
	public static GameObject SpeedDown;
	
	/// <summary>
	/// Instances stay listed while in use, and being active is what marks one as taken. These sizes
	/// are only starting capacities.
	/// </summary>
	private static ArrayList specialObstacleStack = new ArrayList(50);
	private static ArrayList normalObstacleStack = new ArrayList(30);
	private static ArrayList smallStarStack = new ArrayList(25);
	private static ArrayList bigStarStack = new ArrayList(5);
	private static ArrayList helmetStack = new ArrayList(5);
	private static ArrayList speedUpStack = new ArrayList(5);
	private static ArrayList speedDownStack = new ArrayList(2);
	
	private static int stackIncreaseSize = 7;
	
	public static GameObject GetObject(ObjectType type)
	{
		ArrayList arrayStack = GetStackOfType(type);
		
		foreach(GameObject go in arrayStack)
		{
			if(!go.active)
			{
				go.SetActiveRecursively(true);
				return go;
			}
		}
		
		Debug.Log("Increasing " + type.ToString() + " stack size!");
		// When every instance is active, seven more inactive ones are added, so the repeated
		// search finds one of them.
		Fill(type, stackIncreaseSize);
		return GetObject(type);
	}
	
	public static void Fill(ObjectType type, int size)
	{
		ArrayList arrayStack = GetStackOfType(type);
		if(arrayStack == null)
			arrayStack = new ArrayList(size);
			
		int length = 0;
		
		// Only the blade types have several prefabs. For the others, length stays 0, so count
		// resets on each pass and the index goes unused.
		switch(type)
		{
		case ObjectType.NormalBlade:
			length = NormalObstacles.Length;
			break;
		case ObjectType.SpecialBlade:
			length = SpecialObstacles.Length;
			break;
		}
		
		int count = 0;
		// The prefab index cycles through the array: with three NormalObstacles and size 7, the
		// clones use indices 0, 1, 2, 0, 1, 2, 0.
		for(int i = 0; i < size; i++)
		{
			InstantiateObject(type, count);			
			count++;
			
			if(count >= length)
				count = 0;
		}
	}
	
	public static void Release(GameObject go)
	{
		// Zeroes the Y rotation so a reused instance does not carry over its previous turn.
		go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, 0, go.transform.eulerAngles.z);
		go.SetActiveRecursively(false);
	}
	
	public static void Reset()
	{
		DestroyStack(normalObstacleStack);
		DestroyStack(specialObstacleStack);
		DestroyStack(smallStarStack);
		DestroyStack(bigStarStack);
		DestroyStack(helmetStack);
		DestroyStack(speedUpStack);
		DestroyStack(speedDownStack);
	}
	
	private static GameObject InstantiateObject(ObjectType type, int index)
	{
		GameObject go = null;
		
		// Each prefab must carry an Obstacle component, and its Type is then set to the requested
		// type.
		switch(type)
		{
		case ObjectType.NormalBlade:
			go = (GameObject)Object.Instantiate(NormalObstacles[index]);
			normalObstacleStack.Add(go);
			break;
			
		case ObjectType.SpecialBlade:
			go = (GameObject)Object.Instantiate(SpecialObstacles[index]);
			specialObstacleStack.Add(go);
			break;
			
		case ObjectType.BigStar:
			go = (GameObject)Object.Instantiate(BigStar);
			bigStarStack.Add(go);
			break;
			
		case ObjectType.SmallStar:
			go = (GameObject)Object.Instantiate(SmallStar);
			smallStarStack.Add(go);
			break;
		
		case ObjectType.Helmet:
			go = (GameObject)Object.Instantiate(Helmet);
			helmetStack.Add(go);
			break;
		
		case ObjectType.SpeedUp:
			go = (GameObject)Object.Instantiate(SpeedUp);
			speedUpStack.Add(go);
			break;
			
		case ObjectType.SpeedDown:
			go = (GameObject)Object.Instantiate(SpeedDown);
			speedDownStack.Add(go);
			break;
		}
		
		((Obstacle)go.GetComponent(typeof(Obstacle))).Type = type;
		go.name = type.ToString();
		go.transform.parent = Parent.transform;
		go.transform.position = Parent.transform.position;
		// Starts inactive so that GetObject counts it as free.
		go.SetActiveRecursively(false);
		return go;
	}
	
	private static ArrayList GetStackOfType(ObjectType type)
	{
		ArrayList stack = null;
		
		switch(type)
		{
		case ObjectType.NormalBlade:
			stack = normalObstacleStack;
			break;
			
		case ObjectType.SpecialBlade:
			stack = specialObstacleStack;
			break;
			
		case ObjectType.BigStar:
			stack = bigStarStack;
			break;
			
		case ObjectType.SmallStar:
			stack = smallStarStack;
			break;
		
		case ObjectType.Helmet:
			stack = helmetStack;
			break;
		
		case ObjectType.SpeedUp:
			stack = speedUpStack;
			break;
			
		case ObjectType.SpeedDown:
			stack = speedDownStack;
			break;
		}
		
		return stack;
	}
	
	private static void DestroyStack(ArrayList stack)
	{
		for(int i = 0; i < stack.Count; i++)
			Object.Destroy((GameObject)stack[i]);
		
		stack.Clear();
	}
}
