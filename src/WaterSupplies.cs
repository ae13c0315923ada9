/*
 * Keeps the camp's water count as a singleton, where -1 means both not yet set and out of water.
 * Each assignment to Value adds a text entry and a dynamic entry to the effects log and refreshes
 * the optional label; reaching -1 sets the game as over. Start seeds StartingSupplies only while
 * the count is still -1, so a value set earlier through Load is kept.
 */
using UnityEngine;

public class WaterSupplies : TPSingleton<WaterSupplies> {

    # region INSPECTOR REFERENCES
    public UILabel  WaterSuppliesLbl;
    #endregion

    #region DEBUG
    [System.Serializable] public class WaterSuppliesDebug {
        public int      SuppliesToAdd = 1;
    }
    public WaterSuppliesDebug CustomDebug;
    #endregion

	#region SERIALIZED FIELDS
	public int StartingSupplies = 50;
	#endregion

	#region PRIVATE FIELDS
	private int _value = -1;
	#endregion

    #region ACCESSORS
    public int Value {
        get { return _value; }
        set {
            // The previous value is floored at 0, so the first assignment from -1 to 50 logs +50.
            // New values below -1 are raised to -1: setting -5 when the count is 3 stores -1 and
            // logs -4.
            float deltaValue = Mathf.Max(_value, 0);
            _value = Mathf.Max(value, -1);
            
            deltaValue = _value - deltaValue;

            TPSingleton<EffectsLog>.Get().AddEntry(Localization.Format("LOG_WaterSuppliesOffset", deltaValue < 0 ? string.Empty : "+", deltaValue, _value, _IsUnderCriticalThreshold ? "[FF0000]" : "[9E393A]", "[9E393A]"));
            TPSingleton<EffectsLog>.Get().AddDynamicLogEntry(new DLE_WaterSuppliesOffset(null, Mathf.RoundToInt(deltaValue)));

            // HUD
            if ( WaterSuppliesLbl != null )
                WaterSuppliesLbl.text = string.Format("Water supplies: {0}", _value);

            // Game Over?
            if ( _value == -1 ) {
                TPSingleton<EffectsLog>.Get().AddEntry(string.Format("[b]{0}{2}{1}[/b]", "[FF0000]", "[9E393A]", Localization.Get("LOG_NoMoreWater")));
                TPSingleton<Logic>.Get().GameIsOver = true;
            }
        }
    }

    /// <summary>
    /// False until Logic has finished init; after that it is true below two units per living
    /// character, for example below 6 with 3 alive.
    /// </summary>
    public bool _IsUnderCriticalThreshold { get { return TPSingleton<Logic>.Get()._IsInited ? Value < 2 * CharacterEntity.__NbCharactersAlive : false; } }
    #endregion

	#region ENGINE
	protected override void Awake() {
		base.Awake();
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();

		if ( Value == -1 )
            Value = StartingSupplies;
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	protected override void FixedUpdate () {
		base.FixedUpdate();

	}

	protected override void LateUpdate () {
		base.LateUpdate();
	}

	protected override void OnEnable() {
		base.OnEnable();
	}

	protected override void OnDisable() {
		base.OnDisable();
	}

	#endregion

    #region GENERAL FUNCTIONS
    public void Load(int waterSupplies) {
        Value = waterSupplies;
    }
    #endregion

    #region DEBUG
    protected override void DebugInputs() {
        base.DebugInputs();
    }
    #endregion
}
