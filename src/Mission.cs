using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Base class for every mission.
/// </summary>
public class Mission : MonoBehaviour
{
	/// <summary>
	/// Values start at 1 so the level number casts straight to a rank: level 3 becomes Advanced.
	/// </summary>
	public enum Rank
	{
		Novice = 1,
		Regular = 2,
		Advanced = 3,
		Expert = 4,
		Master = 5,
	}

    /// <summary>
    /// Defines a mission.
    /// Contains parameters to control the current state
    /// and the number of attempts until completion, among other things.
    /// </summary>
	[XmlType("MissionData")]
	public class Data
	{
		/// <summary>
		/// ID number.
		/// </summary>
		private string id;
		
		/// <summary>
		/// Whether the mission was completed.
		/// </summary>
		private bool completed;

        /// <summary>
        /// List of key-value data.
        /// </summary>
        private List<KeyValueData> list;
		
		/// <summary>
		/// Dictionary of custom attributes.
		/// </summary>
		private Dictionary<string, string> attributes;

	    /// <summary>
	    /// Parameterless constructor for XML reading. list and attributes stay null until they are
	    /// set.
	    /// </summary>
	    public Data()
	    {
        }

		/// <summary>
		/// Default constructor of the class.
		/// </summary>
		/// <param name="id">Mission ID.</param>
		/// <param name="completed">Has the player completed the mission?</param>
		public Data(string id, bool completed)
		{
			ID = id;
			Completed = completed;
		}

		/// <summary>
		/// Constructor of the class that accepts a dictionary of attributes.
		/// </summary>
		/// <param name="id">Mission ID.</param>
		/// <param name="completed">Has the player completed the mission?</param>
		/// <param name="attributes">Dictionary of custom attributes.</param>
		public Data(string id, bool completed, Dictionary<string, string> attributes) : this(id, completed)
		{
			Attributes = attributes;
		}

		/// <summary>
		/// ID is stored as an id attribute, and the other public properties become child elements.
		/// </summary>
		[XmlAttribute("id")]
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		public bool Completed
		{
			get { return completed; }
			set { completed = value; }
		}

        /// <summary>
        /// This list is what gets serialized, and Attributes is rebuilt from it after loading.
        /// </summary>
        public List<KeyValueData> KeyValueList
        {
            get { return list; }
            set { list = value; }
        }
			
		/// <summary>
		/// XmlSerializer cannot write a Dictionary, so this view is skipped and mirrored by
		/// KeyValueList.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, string> Attributes
		{
			get
			{
            	// Built once from list on first read. list must be set by then, and a repeated key
            	// makes Add throw.
            	if (attributes != null) return attributes;
                attributes = new Dictionary<string, string>();
                foreach (var a in list)
                {
                    attributes.Add(a.Key, a.Value);
                }
              	return attributes;
        	}
        	set
        	{
				// Setting this replaces list with a copy of the pairs. Later edits to the
				// dictionary are not copied into it.
				attributes = value;
				list = new List<KeyValueData>();
				foreach (var obj in attributes)
				{
					list.Add(new KeyValueData(obj.Key, obj.Value));
				}
			}
		}
	}

	/// <summary>
	/// ID of mission.
	/// </summary>
	public string id;
	
	/// <summary>
	/// Mission description.
	/// </summary>
	public string description;
	
	/// <summary>
	/// Mission level.
	/// </summary>
	public Rank level;
	
	/// <summary>
	/// Completion status.
	/// </summary>
	public bool completed;
	
    /// <summary>
    /// Parent class.
    /// </summary>
	private MissionGroup missionGroup;
	
	/// <summary>
	/// Internal reference to the main transform
	/// </summary>
	protected Transform _cachedTransform;

	public string ID
	{
		get { return id; }
	}

	public string Title
	{
		get { return GetTitle(); }
	}

	public string Icon
	{
		get { return GetIcon(); }
	}

	public string Description
	{
		get { return GetDescription(); }
	}

	public Rank Level
	{
		get { return level; }
	}

	public bool Completed
	{
		get { return completed; }
	}
	
	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null) _cachedTransform = transform;
			return _cachedTransform;
		}
	}

	private void Awake()
	{
		// each mission group should have a MissionGroup class attached which contains information
		missionGroup = cachedTransform.parent.GetComponent<MissionGroup>();
	}

	/// <summary>
	/// Handles the completed mission.
	/// Disables the script and sets parameters.
	/// </summary>
    protected void OnCompleted()
    {
        // Disabling first runs the subclass OnDisable, which unhooks its handlers. completed is
        // set before the manager is told, so listeners already see the mission as done.
        enabled = false;
        completed = true;
        MissionManager.OnCompleted(this);
    }
	
	/// <summary>
	/// Handles missions with several steps.
	/// </summary>
	protected void OnPartialCompleted()
	{
		MissionManager.OnPartialCompleted(this);
	}
					
    /// <summary>
    /// Called by the MissionManager at the start of a game session.
    /// </summary>
	public virtual void Init()
	{

	}
	
	/// <summary>
	/// Serializes data to be saved.
	/// </summary>
	/// <returns>Returns a mission data.</returns>
	public virtual Data Save()
	{
		// Only id and completion are kept here. Missions that track progress override this to add
		// attributes.
		return new Data(id, completed);
	}
	
	/// <summary>
	/// Restores data if a saved file is found.
	/// </summary>
	/// <param name="data">Mission data to restore from.</param>
	public virtual void Restore(Data data)
	{
		id = data.ID;
		completed = data.Completed;
	}
	
	/// <summary>
	/// Localizes the title.
	/// </summary>
	/// <returns>The title.</returns>
	protected string GetTitle()
	{
	    // Localized group title, a separator, then the rank name, for example "<title> - Expert"
	    // for level 4.
	    var str = Localization.instance.Get(missionGroup.Title);
        str += " - ";
	    str += level.ToString();
	    return str;
	}

	/// <summary>
	/// Localizes the description.
	/// </summary>
	/// <returns>The description.</returns>
	protected string GetDescription()
	{
		return Localization.instance.Get(description);
	}
	
	/// <summary>
	/// Gets the icon.
	/// </summary>
	/// <returns>The icon name.</returns>
	protected string GetIcon()
	{
		return missionGroup.Icon;
	}
}
