using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class gathers all missions from the child hierarchy.
/// It stores them in a list and makes them visible in the current session, controls active missions.
/// All missions are then saved in an organized XML file added to PersistentDataPath.
/// When started, missions are re-asembled and appropriate data is passed to classes to re-match their current states.
/// </summary>
public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// XML file to save all mission data.
	/// </summary>
	public class Data : PersistentData
	{
		private static string fileName = "Missions.xml";
		public List<Mission.Data> missions;

		public Data() : base(fileName)
		{
            missions = new List<Mission.Data>();
		}
		
		public Data(List<Mission.Data> missions) : base(fileName)
		{
			this.missions = missions;
		}
					
		public static Data Load()
		{
			// When ReadXML gives null, an empty Data stands in, so callers always get a list.
			var saveData = (Data)new Data().ReadXML();
			return saveData == null ? new Data() : saveData;
        }

        public static void Save(List<Mission.Data> missions)
		{
			new Data(missions).WriteXML();
		}
		
		public static void Clear()
		{
			new Data().DeleteXML();
		}
	}

	/// <summary>
	/// List with all the missions.
	/// Use this to change the sequence of missions to which order they will appear in the game.
	/// </summary>
	public List<string> missions;
						
	/// <summary>
	/// List of missions stored with their ID as key.
	/// </summary>
	private Dictionary<string, Mission> missionDictionary;
	
	/// <summary>
	/// List of active missions.
	/// </summary>
	private List<Mission> activeMissions;
	
	/// <summary>
	/// List of complete missions.
	/// </summary>
	private List<Mission> allMissions;
	
	/// <summary>
	/// Private static instance of the class.
	/// </summary>
    private static MissionManager _instance;

	/// <summary>
	/// Maximum number of simultaneous missions active.
	/// </summary>
	public int maxActiveMissions = 3;
	
	/// <summary>
	/// Loads missions when the game starts.
	/// </summary>
	public bool load = true;
									
    /// <summary>
    /// Triggered when a mission is completed.
    /// </summary>
    public static event Action<Mission> OnMissionCompleted;
	
	/// <summary>
	/// Triggered when a mission that is composed of several steps is partially completed.
	/// </summary>
	public static event Action<Mission> OnPartialMissionCompleted;
	
	/// <summary>
	/// Retrieves all missions.
	/// </summary>
	public static List<Mission> AllMissions
	{
		get
		{
			// Without a manager in the scene, a new empty list is returned instead of null.
			return Instance == null ? new List<Mission>() : Instance.allMissions;
		}
	}
	
	/// <summary>
	/// Retrieves active missions.
	/// </summary>
	public static List<Mission> ActiveMissions
	{
		get
		{
			if (Instance == null) return new List<Mission>();
			// Recomputed on each read, so completed missions drop out and freed slots are
			// refilled.
			Instance.UpdateActiveMissions();
			return Instance.activeMissions;
		}
	}

	/// <summary>
	/// Caches the MissionManager class.
	/// </summary>
	private static MissionManager Instance
	{
		get
		{
			if (_instance == null) _instance = (MissionManager)FindObjectOfType(typeof(MissionManager));
			return _instance;
		}
	}
	
	/// <summary>
	/// Triggers the mission and sets the parameters.
	/// </summary>
	/// <param name="mission">Mission which was complete.</param>
	public static void OnCompleted(Mission mission)
	{
		// Events are raised only while a manager exists in the scene.
		if (Instance == null) return;
		if(OnMissionCompleted != null) OnMissionCompleted(mission);
	}
	
	/// <summary>
	/// Alerts the Manager that a mission is partially completed.
	/// </summary>
	/// <param name="mission">Partiallly complete mission.</param>
	public static void OnPartialCompleted(Mission mission)
	{
		if (Instance == null) return;
		if(OnPartialMissionCompleted != null) OnPartialMissionCompleted(mission);
	}

	private void Awake()
	{
        // Set directly so Instance skips its scene search.
        _instance = this;

		// get all missions in the hierarchy, disabled, no matter their complete status
        var missionList = GetComponentsInChildren<Mission>().ToList();
		// All missions start disabled, and OnGameInit enables only the active ones.
		missionList.ForEach(m => m.enabled = false);
		
		// Mission IDs must be unique, because ToDictionary throws on a duplicate.
		missionDictionary = missionList.ToDictionary(mission => mission.ID);
		
		// select missions to display according to the order defined in the serialized editor list 'missions'
		allMissions = new List<Mission>();
        foreach (var m in missions)
        {
            // Each listed name must match a child mission's ID or the lookup throws. This list's
            // order is the order in which missions are offered.
            allMissions.Add(missionDictionary[m]);
        }

		// disable everything once again
		allMissions.ForEach(m => m.enabled = false);

		// restore data if available
		Load();

        // Unsubscribed in OnDestroy, so a destroyed manager stops receiving game-cycle events.
        GameCycle.OnGameInit += OnGameInit;
        GameCycle.OnGameReset += OnGameReset;
        GameCycle.OnGameOver += OnGameOver;
    }

    private void Start()
	{
		// Init resets per-run counters, and OnGameReset reruns this for every new run.
		UpdateActiveMissions();
		foreach (var m in activeMissions)
		{
			if (m) m.Init();
		}
	}

    private void OnDestroy()
    {
        GameCycle.OnGameInit -= OnGameInit;
        GameCycle.OnGameReset -= OnGameReset;
        GameCycle.OnGameOver -= OnGameOver;
    }

    /// <summary>
    /// Updates the active mission list.
    /// Checks for completed missions and excludes them.
    /// New missions are added to the end of the list according to harder levels for the same class.
    /// </summary>
    private void UpdateActiveMissions()
    {
        // if list is null, initialize
        if (activeMissions == null) activeMissions = new List<Mission>();

        // save file not ready yet
        if (missions == null || missions.Count == 0)
        {
            // With an empty editor list, activeMissions keeps its previous contents.
            print("[MissionManager] Data not loaded.");
            return;
        }

        // there are missions to complete
        var free = 0;
        // aux holds one entry per slot. Open missions keep their slot, while completed or empty
        // slots count as free.
        var aux = new Mission[maxActiveMissions];
        for (var i = 0; i < maxActiveMissions; i++)
        {
            if (activeMissions.Count > 0 && activeMissions.Count > i && activeMissions[i] && activeMissions[i].Completed == false)
            {
                aux[i] = activeMissions[i];
            }
            else
            {
                free++;
            }
        }

        var remaining = new List<Mission>();
        foreach (var m in allMissions)
        {
            // Candidates are taken in allMissions order, skipping completed and already-active
            // missions, until enough are found to fill the free slots.
            if (m.Completed || activeMissions.Contains(m)) continue;
            remaining.Add(m);
            if (remaining.Count == free) break;
        }

        // set missing active missions
        var count = 0;
        for (var i = 0; i < maxActiveMissions; i++)
        {
            if (aux[i] != null) continue;
            // Free slots fill in order. With 3 slots and slot 1 completed, [A, -, C] plus the next
            // mission D gives [A, D, C].
            aux[i] = remaining.Count > count ? remaining[count] : null;
            count++;
        }

        activeMissions = aux.ToList();
        // Unfilled slots are dropped, so fewer than maxActiveMissions stay active once missions
        // run out.
        activeMissions.RemoveAll(item => item == null);
    }

    /// <summary>
    /// Enables active missions.
    /// </summary>
    private void OnGameInit(GameMode gameMode)
    {
        foreach (var m in activeMissions)
        {
            if (m) m.enabled = true;
        }
    }

    /// <summary>
    /// Re-uses missions for the next game session.
    /// </summary>
    private void OnGameReset()
    {
        // Start refills the slots and calls Init again on each active mission.
        Start();
    }

    /// <summary>
    /// Disables all missions and saves the current state.
    /// </summary>
    private void OnGameOver()
    {
        foreach (var m in activeMissions)
        {
            // Missions are disabled before saving so none reacts after the run ends.
            if (m) m.enabled = false;
        }

        Save();
    }
	
	/// <summary>
	/// Restores data if a saved file is found.
	/// </summary>
	private void Load()
	{
		// With load off, missions keep their Inspector state.
		if (!load) return;
		var save = Data.Load();
		var list = save.missions;
		foreach (var m in list)
		{
			// Every saved ID must exist among the child missions, or the lookup throws.
			missionDictionary[m.ID].Restore(m);
		}
	}

	/// <summary>
	/// Serializes data to be saved.
	/// </summary>
	public void Save()
	{
        var list = new List<Mission.Data>();
		// Saves every child mission, including ones not in the editor list.
		foreach (var m in missionDictionary.Values)
		{
			list.Add(m.Save());
		}

		Data.Save(list);
	}

	public void Clear()
	{
		// Deletes only the file and leaves in-memory mission state untouched.
		Data.Clear();
	}
	
	/// <summary>
	/// Creates all missions and attach them to the children's hierarchy.
	/// It is mostly for inspector navigability.
	/// After creation, mission classes are saved in alphabetical (not chronological) order.
	/// This is another reason why the editor list exists for missions.
	/// </summary>
	private void CreateObjects()
	{
		string[] missionsArray;
		// Matches the five Rank values, so the cast below stays in range.
		const int LEVELS = 5;

		var missionClasses = new List<string>();
		missionClasses.Add("NinjaStyle");
        missionClasses.Add("MistakeOrNot");
        missionClasses.Add("LivingOnTheEdge");
        missionClasses.Add("ProfessionalRunner");
        missionClasses.Add("Beethoven");
        missionClasses.Add("EasyLanding");
        missionClasses.Add("DoubleJumper");
        missionClasses.Add("BreakingBad");
        missionClasses.Add("ItalianPlumber");
		
		// One entry per class per level: 9 classes times 5 levels gives 45.
		missionsArray = new string[missionClasses.Count * LEVELS];

		for (var i = 0; i < missionClasses.Count; i++)
		{
			var missionName = missionClasses[i];
            var groupsObj = new GameObject(missionName);
            groupsObj.transform.parent = transform;

            var missionGroup = groupsObj.AddComponent<MissionGroup>();

		    // initialize mission
			missionGroup.title = missionName;
			for (var j = 1; j < LEVELS + 1; j++)
			{
                // serialized list index
                var index = (j - 1) * missionClasses.Count + i;
				// Ordered by level first: class i at level j goes to (j - 1) * 9 + i, so
				// DoubleJumper level 2 lands at index 15.
				missionsArray[index] = missionName + j;
				
				// create mission game object
				var missionObj = new GameObject(missionName + j);

                // attach to the group, via child
                missionObj.transform.parent = groupsObj.transform;

				// create component and configure its script
				var mission = (Mission)missionObj.AddComponent(missionName);
				// Adds the component by type name, so each class name must match a Mission
				// subclass.
				mission.id = missionName + j;
				mission.description = missionName + j;
				mission.level = (Mission.Rank) j;
			}
		}

		missions = missionsArray.ToList();
    }
}
