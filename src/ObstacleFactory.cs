/*
 * Spawns rings of pooled objects around the vertical axis through the origin. Each frame it adds
 * distance at GlobalSpeed and spawns a ring when the current Scenario's spacing is reached. When a
 * scenario's platform count is used up, a coroutine stops spawning and waits for the last ring to
 * travel. It then shortens that scenario's frequency and takes the next one from a shuffled batch
 * drawn from ScenarioPool. Finally it ramps the speed between the two scenarios. The speed lives
 * in static fields that Obstacle and HowToPlay read to move. Init resets the pools, scenarios and
 * counters at Start and on every later enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleFactory : MonoBehaviour 
{
	/// <summary>
	/// Serializable so scenarios can be edited in the inspector. Complexity is the blade count per
	/// ring. FrequencyInSeconds times Speed is the spacing between rings. PathDifference limits how
	/// far a pathed ring may start from the previous ring's start.
	/// </summary>
	[System.Serializable]
	public class Scenario
	{
		public string Name;
		public Spawntype Type;
		public float FrequencyInSeconds;
		public float FrequencyAdjustmentPerFinish;
		public float FrequencyLimit;
		public float Speed;
		public int Complexity;
		public int PathDifference;
		public int MinimumPlatforms;
		public int MaximumPlatforms;
		public Platform[] Platforms;
		[HideInInspector]
		public int Level;
		
		/// <summary>
		/// Randomized platform count for non-Fixed types. Fixed scenarios use Platforms.Length
		/// instead.
		/// </summary>
		private int nrOfPlatforms;
		
		public Scenario(){}
		
		/// <summary>
		/// Leaves Platforms null. Copy fills it in separately.
		/// </summary>
		public Scenario(string name, Spawntype type, float frequencyInSec, int complexity, float speed,int minPlatforms, int maxPlatforms, float frequencyAdjustment, float frequencyLimit, int pathDifference)
		{
			Name = name;
			Type = type;
			FrequencyInSeconds = frequencyInSec;
			Complexity = complexity;
			Speed = speed;
			MinimumPlatforms = minPlatforms;
			MaximumPlatforms = maxPlatforms;
			FrequencyAdjustmentPerFinish = frequencyAdjustment;
			FrequencyLimit = frequencyLimit;
			PathDifference = pathDifference;
			Level = 0;
			nrOfPlatforms = 0;
		}
		
		/// <summary>
		/// Returns a new Scenario with a new Platforms array, but the Platform entries are the same
		/// objects. Level and the randomized count start again at 0. Platforms must not be null,
		/// because its Length is read.
		/// </summary>
		public Scenario Copy()
		{
			Scenario copiedScenario = new Scenario(Name, Type, FrequencyInSeconds, Complexity, Speed, MinimumPlatforms, MaximumPlatforms, FrequencyAdjustmentPerFinish, FrequencyLimit, PathDifference);
			
			Platform[] copiedPlatforms = new Platform[Platforms.Length];
			for(int i = 0; i < copiedPlatforms.Length; i++)
			{
				copiedPlatforms[i] = Platforms[i];
			}
			
			copiedScenario.Platforms = copiedPlatforms;
			
			return copiedScenario;
		}
		
		/// <summary>
		/// A Fixed scenario plays each authored platform once, so it returns the array length and
		/// ignores writes. Other types return the value set by RandomizeNrOfPlatforms and log an
		/// error while it is still 0.
		/// </summary>
		public int NrOfPlatforms
		{
			get
			{
				if(Type == Spawntype.Fixed)
				{
					return Platforms.Length;
				}
				
				if (nrOfPlatforms == 0)
				{
					Debug.LogError("Scenario " + Name + " nrOfPlatforms=0");
				}
				
				return nrOfPlatforms;
			}
			set
			{
				if(Type != Spawntype.Fixed)
				{
					nrOfPlatforms = value;
				}
			}
		}
		
		/// <summary>
		/// Unity's integer Random.Range excludes the maximum. With MinimumPlatforms 3 and
		/// MaximumPlatforms 6, the count is 3, 4 or 5.
		/// </summary>
		public void RandomizeNrOfPlatforms()
		{
			nrOfPlatforms =  Random.Range(MinimumPlatforms, MaximumPlatforms);
		}
	}

	/// <summary>
	/// One authored ring for a Fixed scenario. Object1 to Object8 fill positions 1 to 8, and a Hole
	/// leaves its slot empty.
	/// </summary>
	[System.Serializable]
	public class Platform
	{
		public ObjectType Object1;
		public ObjectType Object2;
		public ObjectType Object3;
		public ObjectType Object4;
		public ObjectType Object5;
		public ObjectType Object6;
		public ObjectType Object7;
		public ObjectType Object8;
	}
	
	public GameObject[] NormalObstacles;
	public GameObject[] SpecialObstacles;
	public GameObject SmallStar;
	public GameObject BigStar;
	public GameObject Helmet;
	public GameObject SpeedUp;
	public GameObject SpeedDown;
	public Transform WooshParent;
	public GameObject WooshCollider;
	public GameObject BigCloud;
	
	/// <summary>
	/// Every run opens with StartScenario. ScenarioPool is read in batches the size of Scenarios,
	/// and Scenarios is overwritten in place with the current batch.
	/// </summary>
	public Scenario StartScenario;
	public Scenario[] ScenarioPool;
	public Scenario[] Scenarios;	
	
	public bool UseEditorScenarioBelow;
	public Scenario EditorScenario;
	
	/// <summary>
	/// Number of slots around the ring. Each slot spans 360 / RotationAngles degrees with integer
	/// division, so 8 gives 45 and 7 gives 51. It must not be 0.
	/// </summary>
	public int RotationAngles;
	
	/// <summary>
	/// Distance moved since the last ring, compared against FrequencyInSeconds * Speed.
	/// </summary>
	private float distanceSinceLastPlatform;
	private int scenarioPoolCounter;
	private Transform localTransform;
	/// <summary>
	/// Start slot of the last sequential, distributed or pathed ring. The next pathed ring starts
	/// near it.
	/// </summary>
	private int lastSpawnIndex;
	public Scenario[] ScenarioPlayingOrder;
	public int currentScenarioIndex;
	private int scenarioShuffles;
	/// <summary>
	/// Copies of ScenarioPool taken once in Start. Init restores the pool from them, which undoes
	/// the frequency cuts made during the previous run.
	/// </summary>
	private Scenario[] scenariosCopy;
	private bool canSpawnPlatforms = true;
	/// <summary>
	/// Unity calls OnEnable before Start, so this flag makes OnEnable reinitialize only on later
	/// enables.
	/// </summary>
	private bool started;
	public Scenario PreviousScenario;
	public Scenario CurrentScenario;
	/// <summary>
	/// Counts the rings spawned in CurrentScenario. It also serves as the platform index for Fixed
	/// scenarios.
	/// </summary>
	private int nrOfSpawnedPlatformsInCurrentScenario;
	
	/// <summary>
	/// Static, so every moving object reads one shared value. GlobalSpeed is scenario speed times
	/// this multiplier, and Init does not reset it.
	/// </summary>
	private static float speedMultiplier = 1;
	private static float scenarioSpeed;
	
	void Start ()
	{
		WooshPool.WooshParent = WooshParent;
		WooshPool.WooshObject = WooshCollider;
		WooshPool.FillWooshes(10);
		
		// The snapshot has to exist before Init, which rebuilds ScenarioPool from it.
		scenariosCopy = new Scenario[ScenarioPool.Length];
		for (int i = 0; i < ScenarioPool.Length; ++i)
		{
			scenariosCopy[i] = ScenarioPool[i].Copy();
		}
		
		started = true;
		Init();
	
	}
	
	void OnEnable()
	{
		if(started)
		{
			Init();
		}
	}
	
	void Update () 
	{
		// Distance is measured in world units, so the multiplier changes the time between rings
		// but not their spacing in distance.
		distanceSinceLastPlatform += GlobalSpeed * Time.deltaTime;
		
		// With FrequencyInSeconds 1.5 and Speed 10, a ring spawns every 15 units, which is every
		// 1.5 s at multiplier 1.
		if(canSpawnPlatforms && distanceSinceLastPlatform > CurrentScenario.FrequencyInSeconds * CurrentScenario.Speed)
		{
			distanceSinceLastPlatform = 0;
			SpawnPlatform(nrOfSpawnedPlatformsInCurrentScenario, CurrentScenario);
			nrOfSpawnedPlatformsInCurrentScenario++;
		}
		
		// LoadNextScenario zeroes the count before its first yield, so this starts only one switch
		// per scenario.
		if(nrOfSpawnedPlatformsInCurrentScenario > CurrentScenario.NrOfPlatforms - 1)
		{
			StartCoroutine(LoadNextScenario());
		}
	}
		
	private IEnumerator LoadNextScenario()
	{		
		//Stop spawning platforms
		canSpawnPlatforms = false;
		distanceSinceLastPlatform = 0;
		nrOfSpawnedPlatformsInCurrentScenario = 0;

		// At Speed 14, this named distance gives a 2 s wait.
		float distanceBetweenCharacterAndObstacleSpawner = 28f;
		
		//wait for last platform to reach character
		yield return new WaitForSeconds(distanceBetweenCharacterAndObstacleSpawner / CurrentScenario.Speed);
		
		//do some housekeeping
		CurrentScenario.FrequencyInSeconds -= CurrentScenario.FrequencyAdjustmentPerFinish;
		// Clamping between the limit and the value itself sets a floor. With 1.0, a cut of 0.2 per
		// finish and a limit of 0.5, the frequency goes 0.8, 0.6, 0.5, 0.5.
		CurrentScenario.FrequencyInSeconds = Mathf.Clamp(CurrentScenario.FrequencyInSeconds,CurrentScenario.FrequencyLimit,CurrentScenario.FrequencyInSeconds);
		currentScenarioIndex++;
		
		// When the batch is finished, the next batch is loaded, the counter moves on for the batch
		// after that, and the new batch is shuffled before index 0 is read.
		if(currentScenarioIndex > Scenarios.Length-1)
		{
			LoadNextScenarioPool();
			scenarioPoolCounter++;
			RandomizeScenarioPlayingOrder();
			currentScenarioIndex = 0;
		}
		
		PreviousScenario = CurrentScenario;
		// ScenarioPlayingOrder holds the same objects as Scenarios and ScenarioPool, so frequency
		// cuts stay with a scenario until Init restores the pool.
		CurrentScenario = ScenarioPlayingOrder[currentScenarioIndex];
		CurrentScenario.RandomizeNrOfPlatforms();
		
		AudioManager.GetAudioManager().PlayIntermezzoSound();
		
		//speed up until the old scenario has reached the trigger and the new scenario can start
		float durationOfSpeedChange = 2f;
		// Yielding on the nested coroutine resumes here only after the 2 s ramp ends, so spawning
		// stays off for its whole length.
		yield return StartCoroutine(AdjustSpeed(PreviousScenario.Speed, CurrentScenario.Speed ,durationOfSpeedChange));

		canSpawnPlatforms = true;
	}
	
	/// <summary>
	/// Lerps the shared speed one step per frame. With from 0, to 10 and time 2, the speed is 2.5
	/// at 0.5 s.
	/// </summary>
	private IEnumerator AdjustSpeed(float from, float to, float time)
	{
		float currentTime = 0;
		
		while(currentTime < time)
		{
			currentTime += Time.deltaTime;
			
			SetScenarioSpeed(Mathf.Lerp(from, to, currentTime / time));
			
			yield return null;
		}
		
		// Handles a time of zero or less, where the loop body never runs.
		SetScenarioSpeed(to);
	}
	
	private void LoadNextScenarioPool()
	{
		// Pool batch k starts at k * Scenarios.Length; with a batch size of 4, batch 2 starts at
		// index 8. When that batch would pass the end it wraps to batch 1, so batch 0 is used only
		// at the start of a run.
		int scenarioInPoolIndex = scenarioPoolCounter * Scenarios.Length;
		if(scenarioInPoolIndex + Scenarios.Length > ScenarioPool.Length)
		{
			scenarioPoolCounter = 1; //skip the first pool when starting over
			scenarioInPoolIndex = scenarioPoolCounter * Scenarios.Length; 
		}
		
		// Scenarios receives references, not copies. After a wrap, batch 1 is read, so
		// ScenarioPool needs at least twice Scenarios.Length entries.
		for(int i = 0; i < Scenarios.Length; i++)
		{
			Scenarios[i] = ScenarioPool[scenarioInPoolIndex + i];
		}
	}
	
	/// <summary>
	/// The counters and ScenarioPool are restored first, so the LoadNextScenarioPool call below
	/// reads fresh copies of batch 0.
	/// </summary>
	private void Init () 
	{
		distanceSinceLastPlatform = 0;
		nrOfSpawnedPlatformsInCurrentScenario = 0;
		scenarioShuffles = 0;
		scenarioPoolCounter = 0;
		canSpawnPlatforms = true;
		
		for (int i = 0; i < ScenarioPool.Length; ++i)
		{
			ScenarioPool[i] = scenariosCopy[i].Copy();
		}

		//load settings
		localTransform = transform;
		
		// ObstaclePool is set up through static fields and then pre-filled for each object type.
		ObstaclePool.Parent = gameObject;		
		ObstaclePool.Reset();
		ObstaclePool.NormalObstacles = NormalObstacles;
		ObstaclePool.SpecialObstacles = SpecialObstacles;
		ObstaclePool.SmallStar = SmallStar;
		ObstaclePool.BigStar = BigStar;
		ObstaclePool.Helmet = Helmet;
		ObstaclePool.SpeedUp = SpeedUp;
		ObstaclePool.SpeedDown = SpeedDown;
		ObstaclePool.Fill(ObjectType.NormalBlade, 50);
		ObstaclePool.Fill(ObjectType.SpecialBlade, 25);
		ObstaclePool.Fill(ObjectType.SmallStar, 25);
		ObstaclePool.Fill(ObjectType.BigStar, 5);
		ObstaclePool.Fill(ObjectType.Helmet, 5);
		ObstaclePool.Fill(ObjectType.SpeedUp, 5);
		
		//load Scenario's
		Scenario first;
		if(!UseEditorScenarioBelow)
		{
			first = StartScenario;
		}
		else
		{
			first = EditorScenario;
		}
		
		// Copying keeps runtime changes off the inspector's StartScenario or EditorScenario.
		CurrentScenario = first.Copy();
		CurrentScenario.RandomizeNrOfPlatforms();
		//load fake scenario
		PreviousScenario = new Scenario(string.Empty, Spawntype.Distributed, 0f, 0, 0f, 0 , 0 , 0, 0, 0);
		
		LoadNextScenarioPool();
		
		//sort scenario's
		RandomizeScenarioPlayingOrder();
		
		// Batch 0 is already loaded, so the pool counter starts at 1 and the index one before the
		// batch: the first scenario change takes the shuffled entry at index 0, and the next batch
		// loaded is batch 1.
		currentScenarioIndex = -1;
		scenarioPoolCounter = 1;
		// The placeholder PreviousScenario has Speed 0, so each run ramps from standstill to the
		// first scenario's speed over 3 s while rings already spawn.
		StartCoroutine(AdjustSpeed(PreviousScenario.Speed, CurrentScenario.Speed ,3));
	}
	
	/// <summary>
	/// Shuffles a copy, so Scenarios keeps its batch order.
	/// </summary>
	private void RandomizeScenarioPlayingOrder()
	{
		ScenarioPlayingOrder = new Scenario[Scenarios.Length];
		for(int i = 0; i < Scenarios.Length; i++)
		{
			ScenarioPlayingOrder[i] = Scenarios[i];
		}
		
		Randomize(ScenarioPlayingOrder);
		scenarioShuffles++;
	}
	
	/// <summary>
	/// Only Fixed uses the platform index, and SpawnFixedObstacles adds its woosh only when the
	/// ring contains a blade. The other types always add one.
	/// </summary>
	private void SpawnPlatform (int platform ,Scenario s)
	{	
		switch(s.Type)
		{
		case Spawntype.Sequential:
			SpawnSequentialObstacles(s);
			SpawnWooshCollider();
			break;
		case Spawntype.Distributed:
			SpawnEvenlyDistributedObstacles(s);
			SpawnWooshCollider();
			break;
		case Spawntype.Pathed:
			SpawnPathedObstacles(s);
			SpawnWooshCollider();
			break;
		case Spawntype.Fixed:
			SpawnFixedObstacles(platform, s);
			break;
		}
	}
	
	/// <summary>
	/// Shuffles any IList in place, Fisher–Yates style. For each i from the end, the element at i
	/// is swapped with one at a random index from 0 to i, since integer Random.Range excludes i +
	/// 1.
	/// </summary>
	public static void Randomize (IList list)
	{
		for(int i = list.Count - 1; i > 0; i--)
		{
			int swapIndex = Random.Range(0, i + 1);
			
			if(swapIndex != i)
			{
				//shuffle
				object obj = list[swapIndex];
				list[swapIndex] = list[i];
				list[i] = obj;
			}
		}
	}
	
	/// <summary>
	/// An index outside Platforms only logs an error, and nothing spawns for that step.
	/// </summary>
	private void SpawnFixedObstacles(int platformIndex, Scenario s)
	{
		if(platformIndex < s.Platforms.Length)
		{
			Platform p = s.Platforms[platformIndex];
			SpawnObject(p.Object1, 1);
			SpawnObject(p.Object2, 2);
			SpawnObject(p.Object3, 3);
			SpawnObject(p.Object4, 4);
			SpawnObject(p.Object5, 5);
			SpawnObject(p.Object6, 6);
			SpawnObject(p.Object7, 7);
			SpawnObject(p.Object8, 8);
			
			if(containsBlade(p.Object1,p.Object2,p.Object3,p.Object4,p.Object5,p.Object6,p.Object7,p.Object8))
			{		
				SpawnWooshCollider();
			}
		}
		else
		{
			Debug.LogError("Trying to spawn a platform at index " + platformIndex + " which doesn't exist in scenario " + s.Name);
		}
	}

	bool containsBlade(params ObjectType[] types)
	{
		bool result = false;
		foreach (var type in types)
		{
			if (type == ObjectType.NormalBlade || type == ObjectType.SpecialBlade)
			{
				result = true;
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Places the pooled object at the spawner, then turns it around the world Y axis through the
	/// origin. Position 2 with RotationAngles 8 lands at 90 degrees.
	/// </summary>
	private void SpawnObject(ObjectType type, int positionIndex)//positionIndex from 1 to 8
	{
		if(type != ObjectType.Hole)
		{
			GameObject go = ObstaclePool.GetObject(type);
			go.transform.position = localTransform.position;
			go.transform.RotateAround(Vector3.zero, Vector3.up, (360/RotationAngles)*positionIndex);
		}
	}
	
	public void SpawnSequentialObstacles(Scenario s)
	{
		//setup start position
		int spawnIndex = Random.Range(0, RotationAngles + 1);
		
		//loop complexity amount in pathability
		int poiObjectIndex = Random.Range(1, s.Complexity - 1);
		// The start slot is anywhere from 0 to RotationAngles inclusive. For Complexity 3 or more,
		// the one special blade falls at a loop step from 1 to Complexity - 2, never the first or
		// last.
		lastSpawnIndex = spawnIndex;
		for( int i = 0; i < s.Complexity; i++)
		{
			spawnIndex++;
			
			// Slots run consecutively and wrap past RotationAngles. With 8 slots, a start of 7 and
			// Complexity 3, the blades take slots 8, 1 and 2.
			if(spawnIndex > RotationAngles) //revolve back from 360 to 0 if needed
			{
				spawnIndex -= RotationAngles;
			}
			
			GameObject go;
			if(i == poiObjectIndex)
			{
				go = ObstaclePool.GetObject(ObjectType.SpecialBlade);
			}
			else
			{
				go = ObstaclePool.GetObject(ObjectType.NormalBlade);
			}
			
			go.transform.position = localTransform.position;
		
			float angle = (360/RotationAngles)*spawnIndex;
			go.transform.RotateAround(Vector3.zero, Vector3.up, angle);
		}
	}		

	public void SpawnEvenlyDistributedObstacles(Scenario s)
	{	
		//setup start position
		int spawnIndex = Random.Range(0, RotationAngles + 1);
	
		//loop complexity amount in pathability
		int spawnRange = RotationAngles/s.Complexity;
		// Blades are spaced RotationAngles / Complexity slots apart using integer division, so 8
		// slots with Complexity 3 step by 2. Complexity must not be 0.
		lastSpawnIndex = spawnIndex;
		for( int i = 0; i < s.Complexity; i++)
		{
			spawnIndex += spawnRange;
			
			if(spawnIndex > RotationAngles) //revolve back from 360 to 0 if needed
			{
				spawnIndex -= RotationAngles;
			}
			
			GameObject go = ObstaclePool.GetObject(ObjectType.NormalBlade);
			go.transform.position = localTransform.position;
		
			float angle = (360/RotationAngles)*spawnIndex;
			go.transform.RotateAround(Vector3.zero, Vector3.up, angle);
		}
	}
			
	public void SpawnPathedObstacles(Scenario s)
	{
		//setup start position
		int spawnIndex = Random.Range(lastSpawnIndex - s.PathDifference, lastSpawnIndex + s.PathDifference + 1); // plus one cause it wont add the last one otherwise
		
		//loop complexity amount in pathability
		int poiObjectIndex = Random.Range(1, s.Complexity - 1);
		
		// The start is drawn within PathDifference of the previous start and then wrapped into 0
		// to RotationAngles. With 8 slots, a draw of -1 becomes 7.
		while(spawnIndex < 0)
		{
			spawnIndex += RotationAngles; //don't spawn in minus, keep value min 0, so +360
		}
		
		while(spawnIndex > RotationAngles)
		{
			spawnIndex -= RotationAngles; //don't spawn more than max value, so -360
		}
		
		// Unlike the sequential loop, the slot numbers here keep rising past RotationAngles, and
		// the larger angle is passed on unchanged.
		lastSpawnIndex = spawnIndex;
		for( int i = 0; i < s.Complexity; i++)
		{
			spawnIndex++;
			GameObject go;
			
			if(i == poiObjectIndex)
			{
				go = ObstaclePool.GetObject(ObjectType.SpecialBlade);
			}
			else
			{
				go = ObstaclePool.GetObject(ObjectType.NormalBlade);
			}
			
			go.transform.position = localTransform.position;
		
			float angle = (360/RotationAngles)*spawnIndex;
			go.transform.RotateAround(Vector3.zero, Vector3.up, angle);
		}
	}

	/// <summary>
	/// The woosh comes from WooshPool and is placed at the spawner without any rotation.
	/// </summary>
	public void SpawnWooshCollider()
	{
		GameObject woosh = WooshPool.GetWoosh();
		woosh.transform.position = localTransform.position;
	}

	/// <summary>
	/// A scenario speed of 10 with a multiplier of 1.5 moves objects 15 units per second.
	/// </summary>
	public static float GlobalSpeed
	{
		get
		{
			return scenarioSpeed * speedMultiplier;
		}
	}
	
	/// <summary>
	/// A ramp still running in AdjustSpeed overwrites any direct call on its next frame.
	/// </summary>
	public static void SetScenarioSpeed(float speed)
	{
		scenarioSpeed = speed;
	}

	public static float SpeedMultiplier
	{
		get
		{
			return speedMultiplier;
		}
		set
		{
			speedMultiplier = value;
		}
	}
}
