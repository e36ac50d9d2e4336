/*
 * Tracks one run's collectables, distance and time in a LevelInfo value and keeps per-level bests
 * in PlayerPrefs under keys built as "Stage" + stage + "Level" + level + "_" + field, with a
 * separate key set for infinite runner mode. Awake seeds the keys on first launch. A Load method
 * then selects a level, clears the run and reads that level's stored best. During play the Add and
 * Set methods fill the run. SaveLevel writes only the fields the run beat, rereads the best and
 * passes the run's coins to StoreManager.
 */
#region

using UnityEngine;

#endregion

#region

#endregion

/// <summary>
/// Value type, so the CurrentLevelInfo and HighScoreLevelInfo getters return copies; changing a
/// returned LevelInfo leaves the manager's state untouched.
/// </summary>
public struct LevelInfo
{
    #region Variables

    #region Private

    /// <summary>
    /// A float because AddCoins scales by a fractional multiplier; saves cast it to int, so 7.5 is
    /// stored as 7.
    /// </summary>
    private float _coinsCollected;

    private int _petalsCollected;

    private float _distanceTravelled;

    private float _time;

    private int _objectsSmashed;

    private int _enemiesKilled;

    private bool _isCompleted;

    #endregion

    #endregion

    #region Properties

    public bool IsCompleted
    {
        get { return _isCompleted; }
        set { _isCompleted = value; }
    }

    public int ObjectsSmashed {
        get { return _objectsSmashed; }
        set { _objectsSmashed = value; }
    }

    public int EnemiesKilled {
        get { return _enemiesKilled; }
        set { _enemiesKilled = value; }
    }

    public float Time {
        get { return _time; }
        set { _time = value; }
    }

    public float DistanceTravelled {
        get { return _distanceTravelled; }
        set { _distanceTravelled = value; }
    }

    public float CoinsCollected {
        get { return _coinsCollected; }
        set { _coinsCollected = value; }
    }

    public int PetalsCollected {
        get { return _petalsCollected; }
        set { _petalsCollected = value; }
    }

    #endregion

    #region Methods

    #region Public

    /// <summary>
    /// Zeros the counters but leaves IsCompleted as it is, so a restarted run on a saved level
    /// still reads as completed.
    /// </summary>
    public void Restart()
    {
        _coinsCollected = 0;
        _petalsCollected = 0;

        _distanceTravelled = 0;
        _time = 0;

        _objectsSmashed = 0;
        _enemiesKilled = 0;
    }

    #endregion Public

    #endregion
}

public sealed class LevelManager : Singleton<LevelManager>
{
    #region Variables

    #region Private

    private LevelInfo _currentLevelInfo;
    /// <summary>
    /// Stored best for the current level or for infinite runner; reread after each save so the next
    /// save in the session compares against the new values.
    /// </summary>
    private LevelInfo _highScoreLevelInfo;

    private int _currentStage;
    private int _currentLevel;

    private int _lastStageCompleted;

    /// <summary>
    /// Added to the run's Time wherever time is compared or saved, e.g. Time 40 with offset 5 is
    /// stored as 45; cleared by Restart but not by the Load methods.
    /// </summary>
    private float _timeOffset;

    private float _coinMultiplier = 1;

   #endregion

    #endregion

    #region Methods

    #region Private

    private void Awake() {
        if (!PlayerPrefs.HasKey("Initialized_Levels")) {
            CreateNewSaveFile();
        }

        _coinMultiplier = 1;

        // Stage 0 level 0 is never written, so with PlayerPrefs returning 0 for missing keys this
        // yields an all-zero, not-completed best until a Load method runs.
        _highScoreLevelInfo = GetLevelInfo(0, 0);
        _lastStageCompleted = PlayerPrefs.GetInt("LastStageCompleted");

    }

    /// <summary>
    /// Writes zeroed records for stages 1 to 3 and levels 1 to 10, plus the infinite runner keys,
    /// and resets LastStageCompleted through its setter so the field and its key agree.
    /// </summary>
    private void CreateNewSaveFile() {
        PlayerPrefs.SetInt("Initialized_Levels", 0);

        for (var stage = 1; stage <= 3; stage++) {
            for (var i = 1; i <= 10; i++) {
                PlayerPrefs.SetInt("Stage" + stage + "Level" + i + "_CoinsCollected", 0);
                PlayerPrefs.SetInt("Stage" + stage + "Level" + i + "_PetalsCollected", 0);
                PlayerPrefs.SetFloat("Stage" + stage + "Level" + i + "_DistanceTraveled", 0.0f);
                PlayerPrefs.SetFloat("Stage" + stage + "Level" + i + "_Time", 0.0f);
                PlayerPrefs.SetInt("Stage" + stage + "Level" + i + "_IsCompleted", 0);
            }
        }
        PlayerPrefs.SetInt("InfiniteRunner_CoinsCollected", 0);
        PlayerPrefs.SetFloat("InfiniteRunner_DistanceTraveled", 0.0f);
        PlayerPrefs.SetFloat("InfiniteRunner_Time", 0.0f);

        LastStageCompleted = 0;

        _currentLevelInfo = GetLevelInfo(0, 0);
        _highScoreLevelInfo = GetLevelInfo(0, 0);
    }

    /// <summary>
    /// Petals and completion keep their defaults because no keys exist for them in this mode.
    /// </summary>
    public LevelInfo GetInfiniteRunnerLevelInfo() {
        var coins = PlayerPrefs.GetInt("InfiniteRunner_CoinsCollected");
        var distance = PlayerPrefs.GetFloat("InfiniteRunner_DistanceTraveled");
        var time = PlayerPrefs.GetFloat("InfiniteRunner_Time");

        return new LevelInfo {
                                 CoinsCollected = coins,
                                 DistanceTravelled = distance,
                                 Time = time
                             };
    }

    /// <summary>
    /// Index 0 holds level 1, e.g. stage 2 index 4 reads Stage2Level5_PetalsCollected.
    /// </summary>
    public int[] GetPetalCounts(int stage) {
        var results = new int[10];

        for (var i = 0; i < results.Length; i++) {
            results[i] = PlayerPrefs.GetInt("Stage" + stage + "Level" + (i + 1) + "_PetalsCollected");
        }

        return results;
    }

    /// <summary>
    /// Row i is stage i + 1 and column j is level j + 1, so [0, 9] reads
    /// Stage1Level10_PetalsCollected.
    /// </summary>
    public int[,] GetPetalCounts() {
        var results = new int[3, 10];

        for (var i = 0; i < results.GetLength(0); i++) {
            for (var j = 0; j < results.GetLength(1); j++) {
                results[i, j] = PlayerPrefs.GetInt("Stage" + (i + 1) + "Level" + (j + 1) + "_PetalsCollected");
            }
        }

        return results;
    }

    public LevelInfo GetLevelInfo(int stage, int level) {
        var coins = PlayerPrefs.GetInt("Stage" + stage + "Level" + level + "_CoinsCollected");
        var petals = PlayerPrefs.GetInt("Stage" + stage + "Level" + level + "_PetalsCollected");
        var distance = PlayerPrefs.GetFloat("Stage" + stage + "Level" + level + "_DistanceTraveled");
        var time = PlayerPrefs.GetFloat("Stage" + stage + "Level" + level + "_Time");
        var completed = PlayerPrefs.GetInt("Stage" + stage + "Level" + level + "_IsCompleted") == 0 ? false : true;

        return new LevelInfo {
                                 CoinsCollected = coins,
                                 PetalsCollected = petals,
                                 DistanceTravelled = distance,
                                 Time = time,
                                 IsCompleted = completed
                             };
    }

    #endregion Private

    #region Public

    public void SaveLevel(bool isInfiniteRunnerMode) {

        if (isInfiniteRunnerMode) {
            SaveInfiniteRunnerLevel();
        }
        else {
            SaveCurrentLevel();
        }
    }

    /// <summary>
    /// Here more is better for all three fields, time included: a 30 s run with a 5 s offset
    /// replaces a stored 32 s.
    /// </summary>
    private void SaveInfiniteRunnerLevel() {
        if (_currentLevelInfo.CoinsCollected > _highScoreLevelInfo.CoinsCollected) {

            PlayerPrefs.SetInt("InfiniteRunner_CoinsCollected", (int) _currentLevelInfo.CoinsCollected);
        }
        if (_currentLevelInfo.DistanceTravelled > _highScoreLevelInfo.DistanceTravelled) {

            PlayerPrefs.SetFloat("InfiniteRunner_DistanceTraveled", _currentLevelInfo.DistanceTravelled);
        }
        if (_currentLevelInfo.Time + _timeOffset > _highScoreLevelInfo.Time) {

            PlayerPrefs.SetFloat("InfiniteRunner_Time", _currentLevelInfo.Time + _timeOffset);
        }

        _highScoreLevelInfo = GetInfiniteRunnerLevelInfo();


        BoostManager.Instance.SaveAll();

        // Every saved run adds its coins to the wallet, whether or not it set a best.
        StoreManager.Instance.ChangeTotalCoins((int) _currentLevelInfo.CoinsCollected);

        Debug.Log("Saved: InfiniteRunner" +
                  " coins: " + _currentLevelInfo.CoinsCollected +
                  " roses: " + _currentLevelInfo.PetalsCollected +
                  " distance: " + _currentLevelInfo.DistanceTravelled);

    }

    /// <summary>
    /// Each field is written on its own when beaten, so the stored coins, petals, distance and time
    /// can come from different runs.
    /// </summary>
    private void SaveCurrentLevel() {

        if (_currentLevelInfo.CoinsCollected > _highScoreLevelInfo.CoinsCollected) {

            PlayerPrefs.SetInt("Stage" + _currentStage + "Level" + _currentLevel +
                                      "_CoinsCollected", (int) _currentLevelInfo.CoinsCollected);
        }
        if (_currentLevelInfo.PetalsCollected > _highScoreLevelInfo.PetalsCollected) {

            PlayerPrefs.SetInt("Stage" + _currentStage + "Level" + _currentLevel +
                                      "_PetalsCollected", _currentLevelInfo.PetalsCollected);
        }
        if (_currentLevelInfo.DistanceTravelled > _highScoreLevelInfo.DistanceTravelled) {

            PlayerPrefs.SetFloat("Stage" + _currentStage + "Level" + _currentLevel +
                                        "_DistanceTraveled", _currentLevelInfo.DistanceTravelled);
        }
        // Lower time wins, but a level not yet completed always takes the run's time, since its
        // stored 0 could never be beaten; e.g. stored 50 against 40 plus offset 3 writes 43.
        if (!_highScoreLevelInfo.IsCompleted || _currentLevelInfo.Time + _timeOffset < _highScoreLevelInfo.Time) {

            PlayerPrefs.SetFloat("Stage" + _currentStage + "Level" + _currentLevel +
                                        "_Time", _currentLevelInfo.Time + _timeOffset);
        }

        PlayerPrefs.SetInt("Stage" + _currentStage + "Level" + _currentLevel + "_IsCompleted",1);
        _currentLevelInfo.IsCompleted = true;

        _highScoreLevelInfo = GetLevelInfo(_currentStage, _currentLevel);

        //Saves Boosts
        BoostManager.Instance.SaveAll();

        StoreManager.Instance.ChangeTotalCoins((int) _currentLevelInfo.CoinsCollected);

        // Only finishing level 10 raises the stage record, and never lowers it: replaying stage 1
        // after stage 2 leaves it at 2.
        if (_currentLevel == 10 && _lastStageCompleted < _currentStage) {
            LastStageCompleted = _currentStage;
        }

        Debug.Log("Saved: " +
                  "Stage:" + _currentStage + "Level:" + _currentLevel +
                  " coins: " +_currentLevelInfo.CoinsCollected +
                  " roses: " + _currentLevelInfo.PetalsCollected +
                  " distance: " + _currentLevelInfo.DistanceTravelled +
                  " time: " + (_currentLevelInfo.Time + _timeOffset));
    }

    public void DeleteLevelFile() {
        CreateNewSaveFile();
    }

    /// <summary>
    /// Keeps the stage, level and loaded best, so the same level can be retried and saved against
    /// the same record.
    /// </summary>
    public void Restart() {
        _currentLevelInfo.Restart();
        _timeOffset = 0;
    }

	public void AddObjectsSmashed(int amount) {
		_currentLevelInfo.ObjectsSmashed += amount;
	}

	public void AddEnemiesKilled(int amount) {
		_currentLevelInfo.EnemiesKilled += amount;
	}

    /// <summary>
    /// e.g. 3 coins at multiplier 2.5 add 7.5.
    /// </summary>
    public void AddCoins(int amount) {
        _currentLevelInfo.CoinsCollected += amount * _coinMultiplier;
    }

    public void AddRosePedals(int amount) {
        _currentLevelInfo.PetalsCollected += amount;
    }

    public void SetDistanceTraveled(float distance) {
        _currentLevelInfo.DistanceTravelled = distance;
    }

    public void SetTime(float time) {
        _currentLevelInfo.Time = time;
    }

    /// <summary>
    /// Rolls from level 10 into level 1 of the next stage while the stage is below 2, e.g. stage 1
    /// level 10 becomes stage 2 level 1; passing stage 2 level 10 returns false without loading.
    /// </summary>
    public bool NextLevel() {

        _currentLevel++;

        if (_currentLevel > 10) {

            if (_currentStage < 2) {       // Not the last stage

                _currentLevel = 1;
                _currentStage++;
            }
            else {
                return false;
            }
        }
        LoadNewLevel(_currentStage, _currentLevel);
        return true;
    }

    /// <summary>
    /// Keeps the current level number; past stage 2 it clamps back to 2 and returns false without
    /// loading.
    /// </summary>
    public bool NextStage() {
        _currentStage++;

        if (_currentStage > 2) {

            _currentStage = 2;

            return false;
        }

        LoadNewLevel(_currentStage, _currentLevel);

        return true;
    }

    /// <summary>
    /// LoadLevel and LoadStage each change one coordinate and keep the other, so moving both takes
    /// two calls or LoadNewLevel.
    /// </summary>
    public void LoadLevel(int level) {
        _currentLevel = level;
        _currentLevelInfo = new LevelInfo();
        _highScoreLevelInfo = GetLevelInfo(_currentStage, _currentLevel);

    }

    public void LoadStage(int stage) {
        _currentStage = stage;
        _currentLevelInfo = new LevelInfo();
        _highScoreLevelInfo = GetLevelInfo(_currentStage, _currentLevel);
    }

    public void LoadNewLevel(int stage, int level) {

        _currentStage = stage;
        _currentLevel = level;

        _currentLevelInfo = new LevelInfo();
        _highScoreLevelInfo = GetLevelInfo(_currentStage, _currentLevel);
    }

    /// <summary>
    /// Sets stage and level to 0 and takes the best from the InfiniteRunner keys rather than a
    /// stage record.
    /// </summary>
    public void LoadInfiniteRunner() {
        _currentStage = 0;
        _currentLevel = 0;

        _currentLevelInfo = new LevelInfo();
        _highScoreLevelInfo = GetInfiniteRunnerLevelInfo();
    }

    #endregion Public

    #endregion

    #region Properties

    public int CurrentStage {
        get { return _currentStage; }
    }

    public int CurrentLevel {
        get { return _currentLevel; }
    }

    public LevelInfo CurrentLevelInfo {
        get { return _currentLevelInfo; }
    }

    public LevelInfo HighScoreLevelInfo {
        get { return _highScoreLevelInfo; }
    }

    public float CoinMultiplier {
        set { _coinMultiplier = value; }
    }

    /// <summary>
    /// The setter writes through to PlayerPrefs at once, keeping the field and stored value in
    /// step.
    /// </summary>
    public int LastStageCompleted {
        get { return _lastStageCompleted; }
        set {
            _lastStageCompleted = value;
            PlayerPrefs.SetInt("LastStageCompleted", value);
        }
    }

    public float TimeOffset {
        get { return _timeOffset; }
        set { _timeOffset = value; }
    }

    #endregion
}
