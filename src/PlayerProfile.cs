/*
 * Holds one save slot's progress, coins, options, attributes, inventory and XP in memory and maps
 * each to PlayerPrefs keys starting with "DP_<index>_". Progress, coins, finished levels,
 * difficulty, level name and entry also add the gameplay type name, so each gameplay type keeps
 * its own copies. Load must run before Save, Init or Reset, because it builds the PlayerAttributes
 * and Inventory objects they call. Property setters change memory only until Save, while
 * ResetGameProgress, UpdateGameProgress and the achievement and hint methods write to PlayerPrefs
 * at once.
 */
using System;
using UnityEngine;

public class PlayerProfile : IPlayerProfile {

    /// <summary>
    /// Progress value that counts as 100 percent in GameProgressPercent.
    /// </summary>
    private const int MaxGameProgress = 45;

    private readonly int _index;
    private readonly string _profilePrefix;

    private int _levelAchievedMasterMode;

    private GameplayType _currentGameplay;
    private string _gameplayPrefix;
    private DifficultyLevel _difficultyLevel;
    private int _enemiesKilled;
    private string _playerName;
    /// <summary>
    /// Both arrays are indexed directly by level number, so with the default size a level number
    /// must lie in 0..99.
    /// </summary>
    private int[] _coinsPerLevel = new int[100];
    private bool[] _finishedLevels = new bool[100];
    private GraphicsQuality _graphicsQuality;
    private float _health;
    private string _levelName = string.Empty;
    private string _levelEntry = string.Empty;
    private string _userNameFacebook = string.Empty;
    private Inventory _inventory;
    private float _musicVolume = 1.0f;
    private int _progress;
    private float _soundFxVolume = 1.0f;
    private int _totalCoins;
    private PlayerAttributes _playerAttributes;
    /// <summary>
    /// Sound on or off is kept as 1 or 0 so it can be stored with PlayerPrefs.SetInt.
    /// </summary>
    private int _useSound = 1;
    private XPData _playerXP = new XPData(0, 1);

    public PlayerProfile( int index ) {
        _index = index;
        _profilePrefix = string.Format("DP_{0}_", index);
    }

    public static PlayerProfile Current {
        get { return GameController.Profile; }
    }

    public int GameProgress {
        get { return _progress; }
    }

    public int GameProgressPercent {
        get {
            // Integer division truncates: progress 9 gives 900 / 45 = 20, progress 44 gives 97,
            // and anything above 45 clamps to 100.
            return Mathf.Clamp(_progress * 100 / MaxGameProgress, 0, 100);
        }
    }

    public int Index {
        get { return _index; }
    }

    public PlayerAttributes PlayerAttributes {
        get { return _playerAttributes; }
    }

    public Inventory Inventory {
        get { return _inventory; }
    }

    public GameplayType GameplayType {
        get { return _currentGameplay; }
        set {
            // Rebuilds the key prefix so later gameplay-scoped reads and writes use the new type's
            // keys; values already in memory are not reloaded.
            _currentGameplay = value;
            _gameplayPrefix = GameplayPrefix;
        }
    }

    private string GameplayPrefix {
        get {
            return Enum.GetName(typeof(GameplayType), _currentGameplay) + "_";
        }
    }

    public float Health {
        get {
            return _health;
        }
        set {
            _health = value;
        }
    }

    public int LevelAchievedMasterMode {
        get {
            return _levelAchievedMasterMode;
        }
        set {
            _levelAchievedMasterMode = value;
        }
    }

    public int EnemiesKilled {
        get {
            return _enemiesKilled;
        }
        set {
            _enemiesKilled = value;
        }
    }

    public int TotalCoins {
        get {
            return _totalCoins;
        }
        set {
            _totalCoins = value;
        }
    }

    public XPData PlayerXP {
        get {
            return _playerXP;
        }
        set {
            _playerXP = value;
        }
    }

    public DifficultyLevel Difficulty {
        get {
            return _difficultyLevel;
        }
        set {
            _difficultyLevel = value;
        }
    }
    public GraphicsQuality GraphicsQuality {
        get {
            return _graphicsQuality;
        }
        set {
            _graphicsQuality = value;
        }
    }

    public bool UseSound {
        get {
            return _useSound == 1;
        }

        set {
            _useSound = value ? 1 : 0;
        }
    }

    public float MusicVolume {
        get {
            return _musicVolume;
        }
        set {
            _musicVolume = value;
        }
    }

    public float SoundFxVolume {
        get {
            return _soundFxVolume;
        }
        set {
            _soundFxVolume = value;
        }
    }

    public string LevelName {
        get {
            return _levelName;
        }
        set {
            _levelName = value;
        }
    }

    public string LevelEntry {
        get {
            return _levelEntry;
        }
        set {
            _levelEntry = value;
        }
    }

    public string UserNameFacebook {
        get {
            return _userNameFacebook;
        }
        set {
            _userNameFacebook = value;
        }
    }

    public void Load() {
        // Set here so it becomes the default when the stored Facebook name is missing further
        // down.
        _userNameFacebook = "The user";
        _playerName = PlayerPrefs.GetString(_profilePrefix + "Name", "Player " + _index);
        // The gameplay type is read first and the prefix is rebuilt from it before any
        // gameplay-scoped key is read, so progress, difficulty, level name and coins come from the
        // stored type.
        _currentGameplay = (GameplayType)PlayerPrefs.GetInt(_profilePrefix + "Gameplay", (int)_currentGameplay);
        _gameplayPrefix = GameplayPrefix;
        _progress = PlayerPrefs.GetInt(string.Format("{0}{1}Progress", _profilePrefix, _gameplayPrefix), _progress);
        // Attributes are read from PlayerPrefs here and inventory is built from the same prefix,
        // and both replace any earlier instances.
        _playerAttributes = new PlayerAttributes(_profilePrefix);
        _inventory = new Inventory(_profilePrefix);
        LoadAchievements();
        LoadOptions();
        _health = PlayerPrefs.GetFloat(_profilePrefix + "Health", _health);
        _levelAchievedMasterMode = PlayerPrefs.GetInt(_profilePrefix + "LevelMasterMode", _levelAchievedMasterMode);

        _levelName = PlayerPrefs.GetString(string.Format("{0}{1}LevelName", _profilePrefix, _gameplayPrefix), _levelName);
        _levelEntry = PlayerPrefs.GetString(string.Format("{0}{1}LevelEntry", _profilePrefix, _gameplayPrefix), _levelEntry);
        _userNameFacebook = PlayerPrefs.GetString(string.Format("{0}{1}UserNameFacebook", _profilePrefix, _gameplayPrefix), _userNameFacebook);
        LoadCoins();
        // XP keys sit under their own "PLAYER_XP_" sub-prefix.
        _playerXP.Load(_profilePrefix + "PLAYER_XP_");
    }

    public void Save() {
        PlayerPrefs.SetString(_profilePrefix + "Name", _playerName);
        PlayerPrefs.SetInt(_profilePrefix + "Gameplay", (int)_currentGameplay);
        PlayerPrefs.SetInt(string.Format("{0}{1}Progress", _profilePrefix, _gameplayPrefix), _progress);
        _playerAttributes.Save();
        _inventory.Save();
        SaveAchievements();
        SaveOptions();
        PlayerPrefs.SetFloat(_profilePrefix + "Health", _health);
        PlayerPrefs.SetInt(_profilePrefix + "LevelMasterMode", _levelAchievedMasterMode);
        PlayerPrefs.SetString(string.Format("{0}{1}UserNameFacebook", _profilePrefix, _gameplayPrefix), _userNameFacebook);
        // In Arcade the level name and entry keys are not written, so they keep whatever was last
        // stored under the Arcade prefix, if anything.
        if ( _currentGameplay != GameplayType.Arcade ) {

            PlayerPrefs.SetString(string.Format("{0}{1}LevelName", _profilePrefix, _gameplayPrefix), _levelName);
            PlayerPrefs.SetString(string.Format("{0}{1}LevelEntry", _profilePrefix, _gameplayPrefix), _levelEntry);
        }
        SaveCoins();
        _playerXP.Save(_profilePrefix + "PLAYER_XP_");
    }

    public void SaveAchievements() {
        PlayerPrefs.SetInt(_profilePrefix + "EnemiesKilled", _enemiesKilled);
    }

    public void Init() {
        // Hands the loaded attributes to the owners SearchUtils finds, so Load must have created
        // them first.
        _playerAttributes.Update();
    }

    public void Reset() {
        // Progress and attributes are zeroed in PlayerPrefs at once; XP, mastery level and coins
        // change only in memory until Save, and finished-level flags, options and achievements are
        // left as they are.
        ResetGameProgress();
        PlayerAttributes.Reset();
        Inventory.Reset();
        _levelAchievedMasterMode = 0;
        SetPlayerXP(0, 1);
        TotalCoins = 0;
        _coinsPerLevel = new int[100];
    }

    public void LoadOptions() {
        // Difficulty is stored per gameplay type, while graphics quality, sound and volumes are
        // shared by all gameplay types of this slot.
        _difficultyLevel = (DifficultyLevel)PlayerPrefs.GetInt(string.Format("{0}{1}DiffLevel", _profilePrefix, _gameplayPrefix), (int)DifficultyLevel.Normal);
        _graphicsQuality = (GraphicsQuality)PlayerPrefs.GetInt(string.Format("{0}GraphQuality", _profilePrefix), (int)GraphicsQuality.Normal);
        // Current field values serve as defaults, so a missing key leaves the field unchanged, for
        // example sound on and volumes of 1 on a fresh profile.
        _useSound = PlayerPrefs.GetInt(_profilePrefix + "UseSound", _useSound);
        _musicVolume = PlayerPrefs.GetFloat(_profilePrefix + "MusicVolume", _musicVolume);
        _soundFxVolume = PlayerPrefs.GetFloat(_profilePrefix + "SoundFxVolume", _soundFxVolume);
    }

    public void SaveOptions() {
        PlayerPrefs.SetInt(string.Format("{0}{1}DiffLevel", _profilePrefix, _gameplayPrefix), (int)_difficultyLevel);
        PlayerPrefs.SetInt(_profilePrefix + "GraphQuality", (int)_graphicsQuality);
        PlayerPrefs.SetInt(_profilePrefix + "UseSound", _useSound);
        PlayerPrefs.SetFloat(_profilePrefix + "MusicVolume", _musicVolume);
        PlayerPrefs.SetFloat(_profilePrefix + "SoundFxVolume", _soundFxVolume);
    }

    private void LoadCoins() {
        _totalCoins = PlayerPrefs.GetInt(string.Format("{0}{1}TotalPoints", _profilePrefix, _gameplayPrefix), _totalCoins);
        _coinsPerLevel = PlayerPrefsX.GetIntArray(string.Format("{0}{1}CoinsPerLevel", _profilePrefix, _gameplayPrefix));
        // A missing key yields an empty array, which is replaced by 100 zeroed entries; a stored
        // array longer than one keeps its stored length.
        if ( _coinsPerLevel.Length <= 1 ) {
            _coinsPerLevel = new int[100];
        }
        _finishedLevels = PlayerPrefsX.GetBoolArray(string.Format("{0}{1}FinishedLevels", _profilePrefix, _gameplayPrefix));
        if ( _finishedLevels.Length <= 1 ) {
            _finishedLevels = new bool[100];
        }
    }

    private void SaveCoins() {
        PlayerPrefs.SetInt(string.Format("{0}{1}TotalPoints", _profilePrefix, _gameplayPrefix), _totalCoins);
        PlayerPrefsX.SetIntArray(string.Format("{0}{1}CoinsPerLevel", _profilePrefix, _gameplayPrefix), _coinsPerLevel);
        PlayerPrefsX.SetBoolArray(string.Format("{0}{1}FinishedLevels", _profilePrefix, _gameplayPrefix), _finishedLevels);
    }

    public bool IsLevelCompleted( int levelNumber ) {
        return _finishedLevels[levelNumber];
    }

    public int NumberLevelsCompleted() {
        var n = 0;
        for ( var i = 0; i < _finishedLevels.Length; i++ ) {
            if ( _finishedLevels[i] ) {
                n++;
            }
        }
        return n;
    }

    public void SetLevelCompleted( int levelNumber ) {
        _finishedLevels[levelNumber] = true;
    }

    /// <summary>
    /// Replaces one level's coins and recomputes the total from all levels, overwriting any value
    /// set through TotalCoins: entries {10, 5} with level 1 set to 8 give 18.
    /// </summary>
    public void SetLevelCoins( int levelNumber, int coins ) {
        var points = 0;
        _coinsPerLevel[levelNumber] = coins;
        foreach ( var levelCoins in _coinsPerLevel ) {
            points += levelCoins;
        }
        _totalCoins = points;
    }

    public int GetLevelCoins( int levelNumber ) {
        return _coinsPerLevel[levelNumber];
    }

    #region Achievements

    public void LoadAchievements() {
        _enemiesKilled = PlayerPrefs.GetInt(_profilePrefix + "EnemiesKilled", _enemiesKilled);
    }

    public void ResetAchievements() {
        _enemiesKilled = 0;
        SaveAchievements();

        // Steps through the enum numerically from None up to, but not including, LastElement and
        // zeroes each achievement key.
        for ( var i = AchievementID.None; i < AchievementID.LastElement; i++ ) {
            PlayerPrefs.SetInt(GetKeyName(i), 0);
        }
    }

    private string GetKeyName( AchievementID id ) {
        // Achievement state lives only in PlayerPrefs, under prefix + "A_" + enum name, and
        // nothing is cached in this object.
        return string.Format("{0}A_{1}", _profilePrefix, Enum.GetName(typeof(AchievementID), id));
    }

    public void UnlockAchievement( AchievementID id, bool unlock ) {
        PlayerPrefs.SetInt(GetKeyName(id), unlock ? 1 : 0);
    }

    public bool IsAchievementUnlocked( AchievementID id ) {
        // Only a stored 1 counts as unlocked, and a missing key reads as 0.
        return PlayerPrefs.GetInt(GetKeyName(id), 0) == 1;
    }

    #endregion

    /// <summary>
    /// Rereads only the gameplay-scoped level name and entry, keeping the in-memory values when the
    /// keys are missing.
    /// </summary>
    public void LoadLevelNameAndEntry() {
        _levelName = PlayerPrefs.GetString(string.Format("{0}{1}LevelName", _profilePrefix, _gameplayPrefix), _levelName);
        _levelEntry = PlayerPrefs.GetString(string.Format("{0}{1}LevelEntry", _profilePrefix, _gameplayPrefix), _levelEntry);
    }

    public void SaveLevelNameAndEntry() {
        if ( _currentGameplay != GameplayType.Arcade ) {
            PlayerPrefs.SetString(string.Format("{0}{1}LevelName", _profilePrefix, _gameplayPrefix), _levelName);
            PlayerPrefs.SetString(string.Format("{0}{1}LevelEntry", _profilePrefix, _gameplayPrefix), _levelEntry);
        }
    }

    public void ResetGameProgress() {
        _progress = 0;
        PlayerPrefs.SetInt(string.Format("{0}{1}Progress", _profilePrefix, _gameplayPrefix), _progress);
    }

    public void UpdateGameProgress( int p ) {
        // Progress only grows and is written at once: from 12, a call with 10 is ignored and a
        // call with 15 stores 15.
        if ( p > _progress ) {
            _progress = p;
            PlayerPrefs.SetInt(string.Format("{0}{1}Progress", _profilePrefix, _gameplayPrefix), _progress);
        }
    }
    public bool WasHintShown( string id ) {
        // Hint flags belong to the slot, not to a gameplay type.
        return PlayerPrefs.GetInt(string.Format("{0}Hint_{1}", _profilePrefix, id), 0) == 1;
    }

    public void SetHintShown( string id, bool shown ) {
        PlayerPrefs.SetInt(string.Format("{0}Hint_{1}", _profilePrefix, id), shown ? 1 : 0);
    }

    public void UpdateLeaderboardsAndResetPoints() {
        // Only the total is zeroed; the per-level coin and finished-level arrays are written back
        // unchanged.
        TotalCoins = 0;
        SaveCoins();
    }

    public void SetPlayerXP(int xp, int level) {
        // Changes the XP object held by this profile, which reaches PlayerPrefs with the next
        // Save.
        _playerXP.XP = xp;
        _playerXP.Level = level;
    }
}
