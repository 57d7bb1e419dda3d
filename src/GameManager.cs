/*
 * Runs one level of a brick-breaking game in which the player turns a center point that the ship
 * sits around. Awake caches transforms and fills pools of balls, bonuses and floating score texts,
 * and Start lifts the ship and loads saved progress. Each frame, StartService plays a four-second
 * countdown that lowers the ship and spawns the first ball; then input turns the center point, the
 * ship follows active balls, lost balls are counted and the level ends when balls or bricks run
 * out. High scores, stars, finished levels and achievement bits go to PlayerPrefs and, for a
 * logged-in user with onlineSlot 1, to IDNETManager as well.
 */
using System;
using UnityEngine;
using System.Collections;
using Idnet;

[Serializable]
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only when no live instance exists, so the first GameManager of a scene keeps
    /// the slot and others reach it through this field.
    /// </summary>
    [NonSerialized]
    public static GameManager instance;

    public GameObject ballPrefab;

    public GameObject shipObject;

    public GameObject ballRespawnObject;

    public GameObject centerPointObject;

    public GameObject shipMeshObject;

    public GameObject shipMeshGroupObject;

    public Camera cameraObject;

    public ParticleEmitter leftJetEmitter;

    public ParticleEmitter rightJetEmitter;

    public ParticleEmitter insideParticleEmitter;

    public ParticleEmitter bulletTimeEmitter;

    public GameObject leftShieldObject;

    public GameObject rightShieldObject;

    public GameObject scorePointTextPrefab;

    public GameObject menuAfterGame;

    public GameObject menuPause;

    public GameObject menuGamePlayHUD;

    public GUIText labelCountdown;

    public Texture nicknameBG;

    /// <summary>
    /// Starts at 3 from the constructor and drops by one per lost ball in BallsService; at zero or
    /// below, Update shows the game-over menu.
    /// </summary>
    [NonSerialized]
    public int ballsLeft;

    public float ballStartSpeed;

    public float ballMaxSpeed;

    [NonSerialized]
    public ulong score;

    [NonSerialized]
    public ulong highScore;

    /// <summary>
    /// Kept as the sum of per-level best scores: on a win it grows by the improvement only, so a
    /// best of 300 beaten with 500 adds 200.
    /// </summary>
    [NonSerialized]
    public ulong overallHighScore;

    [NonSerialized]
    public bool newHighScore;

    /// <summary>
    /// Points for the next brick hit, growing 100, 200, 300 and then staying at 300; BallRespawn
    /// sets it back to 0.
    /// </summary>
    [NonSerialized]
    public ulong scoreCumulation;

    /// <summary>
    /// Points gathered since the last floating score text; ScorePointsService shows and clears it.
    /// </summary>
    [NonSerialized]
    public ulong scoreCumulationTotal;

    /// <summary>
    /// Zero means idle; AddScore arms it at 0.01 and ScorePointsService counts it up from there.
    /// </summary>
    float scoreTimer;

    Vector3 lastBrickPosition;

    [NonSerialized]
    public int bricksLeft;

    [NonSerialized]
    public int bricksCount;

    [NonSerialized]
    public Transform shipTransform;

    /// <summary>
    /// Read in Awake, before Start lifts the ship to y 20; the ship is never let below this height
    /// plus 0.1.
    /// </summary>
    float shipStartY;

    public float shipSpeed;

    [NonSerialized]
    public Transform centerPointTransform;

    [NonSerialized]
    public Transform cameraTransform;

    float cameraLocalStartY;

    float cameraLocalStartZ;

    public float cameraLocalMinY;

    public float cameraDeviationSpeed;

    public float cameraDeviationBackSpeed;

    public float cameraDeviationMax;

    [NonSerialized]
    public Transform shipMeshTransform;

    [NonSerialized]
    public Transform shipMeshGroupTransform;

    public float shipMeshRotationMultiplier;

    /// <summary>
    /// Horizontal distance from the center point beyond which a ball counts as lost, set in Awake
    /// to the ship's distance plus 5.
    /// </summary>
    float ballLostDistance;

    /// <summary>
    /// Right steering minus left steering, clamped to -1..1 in TouchService; CameraDeviationService
    /// zeroes small values after publicRotationDelta has taken a copy.
    /// </summary>
    float cameraRotationDelta;

    [NonSerialized]
    public float publicRotationDelta;

    /// <summary>
    /// Computed once in Awake from Screen.width; the reciprocal below lets TouchService multiply
    /// instead of divide each frame.
    /// </summary>
    float halfScreen;

    float inverseHalfScreen;

    /// <summary>
    /// Countdown clock for StartService, which stops advancing it once it reaches 4; Update also
    /// reads it to decide whether an achievement popup should pause the game.
    /// </summary>
    [NonSerialized]
    public float startTimer;

    /// <summary>
    /// Time.time of the latest press, so steering strength grows with how long the key has been
    /// held.
    /// </summary>
    public float leftKeyTimer;

    public float rightKeyTimer;

    bool ballRespawned;

    /// <summary>
    /// Pool size, 2 from the constructor; PrepareBalls builds that many balls and BallRespawn
    /// cycles through them.
    /// </summary>
    [NonSerialized]
    public int BALLS_SIZE;

    [NonSerialized]
    public BallHelper[] balls;

    /// <summary>
    /// Index of the most recently respawned ball; starts at -1 so the first BallRespawn uses slot
    /// 0.
    /// </summary>
    [NonSerialized]
    public int currentBall;

    public GameObject[] bonusesPrefabs;

    /// <summary>
    /// One slot per BONUSES value, filled by CreateBonus at the index of its type; Update and
    /// BallRespawn also reach slots 0 to 3 by number.
    /// </summary>
    [NonSerialized]
    public BonusHelper[] bonuses;

    public float bonusSpeed;

    public float bonusFireBallDuration;

    public float bonusGiantBallDuration;

    public float bonusGiantBallSize;

    public float bonusTeslaBallDuration;

    public float bonusSpeedBallDuration;

    public float bonusSpeedSpeed;

    public float bonusShipSizeDuration;

    public float bonusShipSizeSize;

    public float bonusShipBulletTimeDuration;

    public float bonusShipShieldDuration;

    [NonSerialized]
    public bool bulletTime;

    [NonSerialized]
    public int highStars;

    /// <summary>
    /// Ring of SPT_SIZE reusable text objects; ShowScorePoint overwrites the oldest when it wraps.
    /// </summary>
    [NonSerialized]
    public GameObject[] scorePointTexts;

    [NonSerialized]
    public int SPT_SIZE;

    [NonSerialized]
    public int currentSPT;

    [NonSerialized]
    public bool gameWin;

    /// <summary>
    /// Grows after the last brick is gone until it reaches 0.8, holding the win screen back for
    /// that long.
    /// </summary>
    [NonSerialized]
    public float endTimer;

    /// <summary>
    /// Cleared to 0 each time easterEgg1Timer reaches 0.6 seconds in Update.
    /// </summary>
    [NonSerialized]
    public int easterEgg1;

    [NonSerialized]
    public float easterEgg1Timer;

    public GameObject menuEasterEgg1;

    [NonSerialized]
    public string unlockedAchStr;

    [NonSerialized]
    public bool showAchPopup;

    /// <summary>
    /// One bit per achievement; UnlockAchievement tests the bit first so each achievement is sent
    /// once, and the set is saved with the other prefs.
    /// </summary>
    [NonSerialized]
    public int achivementsUnlockedBitFlag;

    /// <summary>
    /// Counts levels whose opening raised the stored open-level count; AchHelper and the Freshman
    /// check read it.
    /// </summary>
    [NonSerialized]
    public int finishedLevels;

    [NonSerialized]
    public int bonusCount;

    /// <summary>
    /// Play time of this level; Update adds the scaled Time.deltaTime, which is zero while
    /// Time.timeScale is zero, so pauses and menus do not count.
    /// </summary>
    [NonSerialized]
    public float timer;

    [NonSerialized]
    public int bounceShipCount;

    [NonSerialized]
    public float ballMaxHeight;

    /// <summary>
    /// These fields are NonSerialized, so the values set here are not replaced by scene data.
    /// </summary>
    public GameManager()
    {
        ballsLeft = 3;
        BALLS_SIZE = 2;
        SPT_SIZE = 20;
        unlockedAchStr = string.Empty;
    }

    public virtual void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        halfScreen = Screen.width * 0.5f;
        // Precomputed reciprocal used to map a mouse x position to a 0..1 steering zone.
        inverseHalfScreen = 1/halfScreen;
        // Clamped to at least 1 because levelsPerWorld is indexed with currentWorld - 1 and both
        // values build save keys and scene names.
        if (StaticVariables.currentWorld < 1)
        {
            StaticVariables.currentWorld = 1;
        }
        if (StaticVariables.currentLevel < 1)
        {
            StaticVariables.currentLevel = 1;
        }
        bricksLeft = 0;
        bricksCount = 0;
        // Must run before the transform reads below, which use the cached fields.
        CacheVariables();
        // Start runs after Awake and moves the ship to y 20, so the resting height must be
        // captured here first.
        shipStartY = shipTransform.position.y;
        cameraLocalStartY = cameraTransform.localPosition.y;
        cameraLocalStartZ = cameraTransform.localPosition.z;
        cameraRotationDelta = 0;
        ballLostDistance = Vector3.Distance(centerPointTransform.position, shipTransform.position) + 5;
        Vector3 centerAngles = centerPointTransform.eulerAngles;
        // Zeroing the yaw gives every level the same starting angle around the center point.
        centerAngles.y = 0;
        centerPointTransform.eulerAngles = centerAngles;
        // Pools are built once per level so balls, bonuses and score texts are reused instead of
        // created during play.
        PrepareBalls();
        PrepareBonuses();
        PrepareScorePointTexts();
        RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1f);
        bulletTime = false;
        // The previous level ends with Time.timeScale at 0 and LoadNextLevel only resets it when
        // going to the main menu, so it is restored here.
        Time.timeScale = 1f;
        bonusCount = 0;
        bounceShipCount = 0;
        ballMaxHeight = 0;
    }

    public virtual void Start()
    {
        score = 0UL;
        startTimer = 0;
        timer = 0;
        Vector3 shipPosition = shipTransform.position;
        // StartService lowers the ship from this height at 7 units per second until it rests at
        // shipStartY + 0.1.
        shipPosition.y = 20;
        shipTransform.position = shipPosition;
        unlockedAchStr = string.Empty;
        IDNETManager.instance.submitScoreAfterLogin = false;
        IDNETManager.instance.scorePosted = -1;
        // Passing false lets the stored values replace the current ones outright instead of
        // keeping the higher ones.
        StartCoroutine_Auto(LoadPrefs(false));
    }

    public virtual void Update()
    {
        timer += Time.deltaTime;
        // Pauses play for the achievement popup only once the first countdown second has passed
        // and no after-game menu is showing; the popup flag is set either way.
        if (IDNETManager.instance.achievementUnlocked)
        {
            IDNETManager.instance.achievementUnlocked = false;
            if (!(startTimer <= 1f) && !menuAfterGame.active)
            {
                menuGamePlayHUD.SetActiveRecursively(false);
                menuPause.SetActiveRecursively(true);
                Time.timeScale = 0;
                GameManager.instance.labelCountdown.text = string.Empty;
            }
            showAchPopup = true;
        }
        // Nothing below runs while paused; Time.timeScale is zero when a menu or popup holds the
        // game.
        if (Time.timeScale == 0)
        {
            return;
        }
        if (bricksLeft <= 0 && !(endTimer >= 0.8f))
        {
            endTimer += Time.deltaTime;
        }
        // Keeps the Tesla bonus on near the end of a level: with more than 20 bricks once at most
        // 10 remain, otherwise once at most half remain, so 8 of 16 qualifies. Setting its timer
        // to 0.1 every frame keeps it held, and BonusTeslaBall(true) is called only when the timer
        // was below that.
        if ((bricksCount > 20 && bricksLeft <= 10) || (bricksCount <= 20 && !(bricksLeft / (bricksCount*1f) > 0.5f)))
        {
            if (!(GameManager.instance.bonuses[2].timer >= 0.1f))
            {
                GameManager.instance.bonuses[2].BonusTeslaBall(true);
            }
            GameManager.instance.bonuses[2].timer = 0.1f;
        }
        // Checked before the win case, so losing the last ball on the same frame as the last brick
        // counts as a loss.
        if (ballsLeft <= 0)
        {
            AudioManager.instance.PlaySound(AudioManager.instance.soundGameOver);
            gameWin = false;
            menuAfterGame.SetActiveRecursively(true);
            menuGamePlayHUD.SetActiveRecursively(false);
            Time.timeScale = 0;
        }
        else if (bricksLeft <= 0 && !(endTimer < 0.8f))
        {
            AudioManager.instance.PlaySound(AudioManager.instance.soundWin);
            if (score > highScore)
            {
                overallHighScore = overallHighScore - highScore + score;
                highScore = score;
                newHighScore = true;
            }
            else
            {
                newHighScore = false;
            }
            // Stars for a level equal the balls left on the best win, so finishing with all three
            // gives 3.
            if (ballsLeft > highStars)
            {
                highStars = ballsLeft;
            }
            // Achievements are checked before saving so newly set bits are stored; the coroutine
            // runs up to its first yield immediately and, since it yields null, keeps running
            // while Time.timeScale is zero.
            AchHelper();
            StartCoroutine_Auto(UnlockNextLevel());
            SavePrefs();
            gameWin = true;
            menuAfterGame.SetActiveRecursively(true);
            menuGamePlayHUD.SetActiveRecursively(false);
            Time.timeScale = 0;
        }
        // The end branches above set Time.timeScale to zero, so this stops the services on the
        // frame the level ends.
        if (Time.timeScale == 0)
        {
            return;
        }
        StartService();
        TouchService();
        BallsService();
        BonusesService();
        ScorePointsService();
        Vector3 cameraPosition = cameraTransform.localPosition;
        // The camera sinks a tenth of the ship's rise: a ship 10 units above its start puts the
        // camera 1 unit below its start height, clamped at cameraLocalMinY below.
        cameraPosition.y = cameraLocalStartY-(shipTransform.position.y-shipStartY)*0.1f;
        cameraTransform.localPosition = cameraPosition;
        if (!(cameraTransform.localPosition.y >= cameraLocalMinY))
        {
            cameraPosition = cameraTransform.localPosition;
            cameraPosition.y = cameraLocalMinY;
            cameraTransform.localPosition = cameraPosition;
        }
        CameraDeviationService();
        // easterEgg1 is cleared every 0.6 seconds.
        easterEgg1Timer += Time.deltaTime;
        if (!(easterEgg1Timer < 0.6f))
        {
            easterEgg1Timer = 0;
            easterEgg1 = 0;
        }
    }

    /// <summary>
    /// Each condition is tested on its own, so one win can unlock several achievements; highStars
    /// is the best across wins, so 3 means some win kept all three balls.
    /// </summary>
    public virtual void AchHelper()
    {
        if (highStars == 3)
        {
            UnlockAchievement("Perfect", "PERFECT_ACHIEVEMENT_KEY", (int)Achivements.Perfect);
        }
        if (bonusCount == 0)
        {
            UnlockAchievement("Bad Boy", "BAD_BOY_ACHIEVEMENT_KEY", (int)Achivements.BadBoy);
        }
        if (bonusCount >= 10)
        {
            UnlockAchievement("Good Boy", "GOOD_BOY_ACHIEVEMENT_KEY", (int)Achivements.GoodBoy);
        }
        if (score >= 100000)
        {
            UnlockAchievement("Storm", "STORM_ACHIEVEMENT_KEY", (int)Achivements.Storm);
        }
        // Under a minute of play time gives Nice Time; over ten minutes gives Bad Time.
        if (!(timer >= 60f))
        {
            UnlockAchievement("Nice Time", "NICE_TIME_ACHIEVEMENT_KEY", (int)Achivements.NiceTime);
        }
        if (!(timer <= 600f))
        {
            UnlockAchievement("Bad Time", "BAD_TIME_ACHIEVEMENT_KEY", (int)Achivements.BadTime);
        }
        if (finishedLevels >= 84)
        {
            UnlockAchievement("Amazing", "AMAZING_ACHIEVEMENT_KEY", (int)Achivements.Amazing);
        }
        if (!(ballMaxHeight < 35f))
        {
            UnlockAchievement("Climber", "CLIMBER_ACHIEVEMENT_KEY", (int)Achivements.Climber);
        }
        if (bounceShipCount >= 100)
        {
            UnlockAchievement("Bounce Master", "BOUNCE_MASTER_ACHIEVEMENT_KEY", (int)Achivements.BounceMaster);
        }
    }

    /// <summary>
    /// Does nothing unless onlineSlot is 1; otherwise unlocks once per bit, saves at once
    /// (including the online copy) and adds a "- name" line to the text listed in the popup.
    /// </summary>
    public virtual void UnlockAchievement(string name, string key, int flagBit)
    {
        if (AudioManager.instance.onlineSlot == 1)
        {
            Debug.Log("achivementsUnlockedBitFlag: " + achivementsUnlockedBitFlag);
            if ((achivementsUnlockedBitFlag & flagBit) == 0)
            {
                IDNETManager.instance.UnlockAchievement(name, key);
                achivementsUnlockedBitFlag |= flagBit;
                SavePrefs();
                unlockedAchStr += "- ";
                unlockedAchStr += name;
                unlockedAchStr += "\n";
            }
        }
    }

    /// <summary>
    /// Advances before writing, so with currentSPT starting at -1 the first call uses slot 0 and
    /// the twenty-first reuses it.
    /// </summary>
    public virtual void ShowScorePoint(string str, Vector3 position, Color color)
    {
        currentSPT++;
        if (currentSPT >= SPT_SIZE)
        {
            currentSPT = 0;
        }
        scorePointTexts[currentSPT].GetComponent<TextMesh>().text = str;
        scorePointTexts[currentSPT].transform.position = position;
        scorePointTexts[currentSPT].GetComponent<Renderer>().material.color= color;
        scorePointTexts[currentSPT].active = true;
    }

    /// <summary>
    /// Trace: hits after a respawn add 100, 200, 300, then 300 each, since the increase stops once
    /// the value passes 200.
    /// </summary>
    public virtual void AddScore(Vector3 brickPosition)
    {
        lastBrickPosition = brickPosition;
        if (scoreCumulation == 0)
        {
            scoreCumulation = 100UL;
        }
        else if (scoreCumulation <= 200)
        {
            scoreCumulation += 100;
        }
        scoreCumulationTotal += scoreCumulation;
        score += scoreCumulation;
        // Arms the display timer only if idle, so a burst of hits shares one floating text.
        if (scoreTimer == 0)
        {
            scoreTimer = 0.01f;
        }
    }

    /// <summary>
    /// Every 0.33 seconds after arming, shows the gathered points at the last brick hit, gold from
    /// 500 up and white below, then clears them and goes idle until the next AddScore.
    /// </summary>
    public virtual void ScorePointsService()
    {
        if (!(scoreTimer < 0.01f))
        {
            scoreTimer += Time.deltaTime;
            if (!(scoreTimer < 0.33f) && scoreCumulationTotal > 0)
            {
                scoreTimer = 0;
                if (scoreCumulationTotal >= 500)
                {
                    ShowScorePoint(scoreCumulationTotal.ToString(), lastBrickPosition, new Color(1f, 0.85f, 0));
                }
                else
                {
                    ShowScorePoint(scoreCumulationTotal.ToString(), lastBrickPosition, new Color(1f, 1f, 1f));
                }
                scoreCumulationTotal = 0;
            }
        }
    }

    /// <summary>
    /// The level after the last one in a world is level 1 of the next world. The stored counter is
    /// read from and written to the key with the guest suffix; the online copy's key has none.
    /// </summary>
    public virtual IEnumerator UnlockNextLevel()
    {
        int worldNumber = StaticVariables.currentWorld;
        int levelToOpen;
        // levelsPerWorld holds the level count of each world, so equality means the current level
        // is the last of its world.
        if (StaticVariables.currentLevel == StaticVariables.levelsPerWorld[StaticVariables.currentWorld - 1])
        {
            worldNumber++;
            levelToOpen = 1;
        }
        else
        {
            levelToOpen = StaticVariables.currentLevel + 1;
        }
        string key = string.Empty;
        key += worldNumber;
        key += "_openLevels";
        // A world with no stored count has its first level open, hence the default of 1.
        int openLevels = PlayerPrefs.GetInt(key + StaticVariables.GuestSuffix(), 1);
        // Counts as a finished level only when the stored count rises, so replaying an already
        // cleared level adds nothing.
        if (openLevels < levelToOpen)
        {
            PlayerPrefs.SetInt(key + StaticVariables.GuestSuffix(), levelToOpen);
            finishedLevels++;
            SavePrefs();
            if (finishedLevels == 1)
            {
                UnlockAchievement("Freshman", "FRESHMAN_ACHIEVEMENT_KEY", (int)Achivements.Freshman);
            }
        }
        PlayerPrefs.Save();
        // The online value is requested, then polled once per frame until KeyToValue fills
        // openLevels; it is written back only when the online count is lower.
        if (User.LoggedIn() && AudioManager.instance.onlineSlot == 1)
        {
            IDNETManager.instance.GetInt(key);
            while (!IDNETManager.instance.KeyToValue(key, ref openLevels))
            {
                yield return null;
            }
            if (openLevels < levelToOpen)
            {
                IDNETManager.instance.SaveInt(key, levelToOpen);
            }
        }
    }

    public virtual void SavePrefs()
    {
        // The one-argument form also sends the values online when that is allowed.
        SavePrefs(true);
    }

    public virtual void SavePrefs(bool sendOnline)
    {
        // Scores are stored as strings because PlayerPrefs has no ulong type; local keys add the
        // guest suffix, online keys do not.
        string highScoreKey = Application.loadedLevelName + "_highScore";
        string highScoreStr = highScore.ToString();
        PlayerPrefs.SetString(highScoreKey + StaticVariables.GuestSuffix(), highScoreStr);
        string starsKey = string.Empty;
        // Stars are stored per level under a world-level key, so world 2 level 5 gives
        // "2-5_stars".
        starsKey += StaticVariables.currentWorld;
        starsKey += "-";
        starsKey += StaticVariables.currentLevel;
        starsKey += "_stars";
        PlayerPrefs.SetInt(starsKey + StaticVariables.GuestSuffix(), highStars);
        string overallHighScoreKey = "_OverallHighScore";
        string overallHighScoreStr = overallHighScore.ToString();
        PlayerPrefs.SetString(overallHighScoreKey + StaticVariables.GuestSuffix(), overallHighScoreStr);
        string finishedLevelsKey = "finishedLevels";
        PlayerPrefs.SetInt(finishedLevelsKey + StaticVariables.GuestSuffix(), finishedLevels);
        string achievementsKey = "achivementsUnlockedBitFlag";
        PlayerPrefs.SetInt(achievementsKey + StaticVariables.GuestSuffix(), achivementsUnlockedBitFlag);
        PlayerPrefs.Save();
        // Local prefs are written every time; the online copy only for a logged-in user with
        // onlineSlot 1 and sendOnline set.
        if (User.LoggedIn())
        {
            if (sendOnline && AudioManager.instance.onlineSlot == 1)
            {
                IDNETManager.instance.SaveString(highScoreKey, highScoreStr);
                IDNETManager.instance.SaveInt(starsKey, highStars);
                IDNETManager.instance.SaveString(overallHighScoreKey, overallHighScoreStr);
                IDNETManager.instance.SaveInt(finishedLevelsKey, finishedLevels);
                IDNETManager.instance.SaveInt(achievementsKey, achivementsUnlockedBitFlag);
            }
        }
    }

    /// <summary>
    /// The previous values are kept so that, with onlyHigher set, the higher of old and loaded
    /// values survives; an empty stored string reads as 0.
    /// </summary>
    public virtual IEnumerator LoadPrefs(bool onlyHigher)
    {
        ulong prevHighScore = highScore;
        string highScoreKey = Application.loadedLevelName + "_highScore";
        string highScoreStr = PlayerPrefs.GetString(highScoreKey + StaticVariables.GuestSuffix());
        if (highScoreStr != string.Empty)
        {
            highScore = ulong.Parse(highScoreStr);
        }
        else
        {
            highScore = 0UL;
        }
        int prevHighStars = highStars;
        string starsKey = string.Empty;
        starsKey += StaticVariables.currentWorld;
        starsKey += "-";
        starsKey += StaticVariables.currentLevel;
        starsKey += "_stars";
        highStars = PlayerPrefs.GetInt(starsKey + StaticVariables.GuestSuffix(), 0);
        ulong prevOverallHighScore = overallHighScore;
        string overallHighScoreKey = "_OverallHighScore";
        string overallHighScoreStr = PlayerPrefs.GetString(overallHighScoreKey + StaticVariables.GuestSuffix());
        if (overallHighScoreStr != string.Empty)
        {
            overallHighScore = ulong.Parse(overallHighScoreStr);
        }
        else
        {
            overallHighScore = 0UL;
        }
        int prevFinishedLevels = finishedLevels;
        string finishedLevelsKey = "finishedLevels";
        finishedLevels = PlayerPrefs.GetInt(finishedLevelsKey + StaticVariables.GuestSuffix(), 0);
        string achievementsKey = "achivementsUnlockedBitFlag";
        achivementsUnlockedBitFlag = PlayerPrefs.GetInt(achievementsKey + StaticVariables.GuestSuffix(), 0);
        // Online values are fetched one key at a time, each polled once per frame until KeyToValue
        // delivers it, and they replace the local ones; SavePrefs(false) then copies them to local
        // prefs without sending them back.
        if (User.LoggedIn() && AudioManager.instance.onlineSlot == 1)
        {
            IDNETManager.instance.GetString(highScoreKey);
            while (!IDNETManager.instance.KeyToValue(highScoreKey, ref highScoreStr))
            {
                yield return null;
            }
            if (highScoreStr != string.Empty)
            {
                highScore = ulong.Parse(highScoreStr);
            }
            else
            {
                highScore = 0UL;
            }
            IDNETManager.instance.GetInt(starsKey);
            while (!IDNETManager.instance.KeyToValue(starsKey, ref highStars))
            {
                yield return null;
            }
            IDNETManager.instance.GetString(overallHighScoreKey);
            while (!IDNETManager.instance.KeyToValue(overallHighScoreKey, ref overallHighScoreStr))
            {
                yield return null;
            }
            if (overallHighScoreStr != string.Empty)
            {
                overallHighScore = ulong.Parse(overallHighScoreStr);
            }
            else
            {
                overallHighScore = 0UL;
            }
            IDNETManager.instance.GetInt(finishedLevelsKey);
            while (!IDNETManager.instance.KeyToValue(finishedLevelsKey, ref finishedLevels))
            {
                yield return null;
            }
            IDNETManager.instance.GetInt(achievementsKey);
            while (!IDNETManager.instance.KeyToValue(achievementsKey, ref achivementsUnlockedBitFlag))
            {
                yield return null;
            }
            SavePrefs(false);
        }
        // The merge covers scores, stars and finished levels but not the achievement bits; the
        // merged result is saved locally and online.
        if (onlyHigher)
        {
            if (prevHighScore > highScore)
            {
                highScore = prevHighScore;
            }
            if (prevHighStars > highStars)
            {
                highStars = prevHighStars;
            }
            if (prevOverallHighScore > overallHighScore)
            {
                overallHighScore = prevOverallHighScore;
            }
            if (prevFinishedLevels > finishedLevels)
            {
                finishedLevels = prevFinishedLevels;
            }
            SavePrefs(true);
        }
    }

    /// <summary>
    /// Scene names follow the world-level pattern: leaving the last level of world 1 loads "2-1",
    /// and passing the last world returns to MenuMain with time running again.
    /// </summary>
    public virtual void LoadNextLevel()
    {
        int worldNumber = StaticVariables.currentWorld;
        int levelNumber;
        if (StaticVariables.currentLevel == StaticVariables.levelsPerWorld[StaticVariables.currentWorld - 1])
        {
            worldNumber++;
            levelNumber = 1;
        }
        else
        {
            levelNumber = StaticVariables.currentLevel + 1;
        }
        if (worldNumber > StaticVariables.worldCount)
        {
            Time.timeScale = 1f;
            Application.LoadLevel("MenuMain");
        }
        else
        {
            string levelToLoad = string.Empty;
            levelToLoad += worldNumber;
            levelToLoad += "-";
            levelToLoad += levelNumber;
            // Set before loading so the next scene's Awake builds its keys from the new world and
            // level.
            StaticVariables.currentWorld = worldNumber;
            StaticVariables.currentLevel = levelNumber;
            Application.LoadLevel(levelToLoad);
        }
    }

    private void CacheVariables()
    {
        shipTransform = shipObject.transform;
        centerPointTransform = centerPointObject.transform;
        cameraTransform = cameraObject.transform;
        shipMeshTransform = shipMeshObject.transform;
        shipMeshGroupTransform = shipMeshGroupObject.transform;
    }

    /// <summary>
    /// Steering strength per side is in 0..1. With the mouse it grows with distance from the screen
    /// center: on an 800-wide screen x 100 gives a left zone of 0.75. The top-left 100 by 100
    /// corner gives no steering. Keys start at 0.3 and add 1.3 per second held, reaching 1 after
    /// about 0.54 seconds.
    /// </summary>
    private void TouchService()
    {
        float keyStartZone = 0.3f;
        float maxZone = 1f;
        float keyAcceleration = 1.3f;
        float leftZone;
        float rightZone;
        leftZone = 0;
        rightZone = 0;
        if (AudioManager.mouseControlEnabled != 0)
        {
            if (!(Input.mousePosition.x >= 100) && !(Input.mousePosition.y <= Screen.height - 100))
            {
            }
            else if (!(Input.mousePosition.x >= halfScreen))
            {
                leftZone = 1 - Input.mousePosition.x*inverseHalfScreen;
                if (!(leftZone <= maxZone))
                {
                    leftZone = maxZone;
                }
            }
            else
            {
                rightZone = Input.mousePosition.x *inverseHalfScreen- 1;
                if (!(rightZone <= maxZone))
                {
                    rightZone = maxZone;
                }
            }
        }
        else
        {
            if ((Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) || Input.GetKeyDown(KeyCode.Z))
            {
                leftKeyTimer = Time.time;
            }
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            {
                rightKeyTimer = Time.time;
            }
            if ((Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) || Input.GetKey(KeyCode.Z))
            {
                leftZone = keyStartZone + (Time.time - leftKeyTimer) * keyAcceleration;
                if (!(leftZone <= maxZone))
                {
                    leftZone = maxZone;
                }
            }
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                rightZone = keyStartZone + (Time.time - rightKeyTimer) * keyAcceleration;
                if (!(rightZone <= maxZone))
                {
                    rightZone = maxZone;
                }
            }
        }
        // Holding both sides cancels out in the delta, though each side still turns the center
        // point below.
        cameraRotationDelta = rightZone - leftZone;
        if (!(cameraRotationDelta <= 1f))
        {
            cameraRotationDelta = 1f;
        }
        if (!(cameraRotationDelta >= -1f))
        {
            cameraRotationDelta = -1f;
        }
        publicRotationDelta = cameraRotationDelta;
        // In bullet time, harder steering slows the game more, down to a floor of 0.2 time scale.
        if (bulletTime)
        {
            Time.timeScale = 1f - Mathf.Abs(cameraRotationDelta);
            if (!(Time.timeScale >= 0.2f))
            {
                Time.timeScale = 0.2f;
            }
        }
        if (leftZone != 0)
        {
            // Turning speed grows with the square of the zone; dividing by timeScale keeps it in
            // real time during bullet time.
            centerPointTransform.Rotate(new Vector3(0, leftZone*leftZone*shipSpeed*Time.deltaTime*(1/Time.timeScale), 0));
        }
        if (rightZone != 0)
        {
            centerPointTransform.Rotate(new Vector3(0, -(rightZone*rightZone)*shipSpeed*Time.deltaTime*(1/Time.timeScale), 0));
        }
        if (leftZone != 0 || rightZone != 0)
        {
            shipMeshTransform.Rotate(new Vector3(shipMeshRotationMultiplier*Mathf.Abs(cameraRotationDelta)*Time.deltaTime*(1/Time.timeScale), 0, 0));
        }
        // The jet on the opposite side fires when turning, and its particle life scales with
        // steering and the ship's size.
        if (!(cameraRotationDelta <= 0))
        {
            leftJetEmitter.emit = true;
            leftJetEmitter.maxEnergy = (0.5f + cameraRotationDelta * 0.7f) * shipMeshGroupTransform.localScale.y;
            rightJetEmitter.emit = false;
        }
        else if (!(cameraRotationDelta >= 0))
        {
            leftJetEmitter.emit = false;
            rightJetEmitter.emit = true;
            rightJetEmitter.maxEnergy = (0.5f - cameraRotationDelta * 0.7f) * shipMeshGroupTransform.localScale.y;
        }
        else
        {
            leftJetEmitter.emit = false;
            rightJetEmitter.emit = false;
        }
    }

    /// <summary>
    /// Steering below 0.8 is ignored; otherwise the camera slides sideways toward -delta times
    /// cameraDeviationMax. With no steering it returns to 0 at cameraDeviationBackSpeed and snaps
    /// to 0 when the next step would cross it; moving toward a target it is clamped at the target.
    /// </summary>
    private void CameraDeviationService()
    {
        float cameraSpeed;
        if (cameraRotationDelta != 0 && !(Mathf.Abs(cameraRotationDelta) >= 0.8f))
        {
            cameraRotationDelta = 0;
        }
        if (cameraRotationDelta == 0)
        {
            cameraSpeed = cameraDeviationBackSpeed;
        }
        else
        {
            cameraSpeed = cameraDeviationSpeed;
        }
        Vector3 cameraPosition;
        if (!(cameraTransform.localPosition.x >= -cameraRotationDelta * cameraDeviationMax))
        {
            if (cameraRotationDelta == 0 && !(cameraTransform.localPosition.x >= 0) && !(cameraTransform.localPosition.x + cameraSpeed * Time.deltaTime < 0))
            {
                cameraPosition = cameraTransform.localPosition;
                cameraPosition.x = 0;
                cameraTransform.localPosition = cameraPosition;
            }
            else
            {
                cameraPosition = cameraTransform.localPosition;
                cameraPosition.x = cameraTransform.localPosition.x + cameraSpeed*Time.deltaTime;
                cameraTransform.localPosition = cameraPosition;
                if (!(cameraTransform.localPosition.x <= -cameraRotationDelta * cameraDeviationMax))
                {
                    cameraPosition = cameraTransform.localPosition;
                    cameraPosition.x = -cameraRotationDelta * cameraDeviationMax;
                    cameraTransform.localPosition = cameraPosition;
                }
            }
        }
        else if (!(cameraTransform.localPosition.x <= -cameraRotationDelta * cameraDeviationMax))
        {
            if (cameraRotationDelta == 0 && !(cameraTransform.localPosition.x <= 0) && !(cameraTransform.localPosition.x + cameraSpeed * Time.deltaTime > 0))
            {
                cameraPosition = cameraTransform.localPosition;
                cameraPosition.x = 0;
                cameraTransform.localPosition = cameraPosition;
            }
            else
            {
                cameraPosition = cameraTransform.localPosition;
                cameraPosition.x = cameraTransform.localPosition.x - cameraSpeed*Time.deltaTime;
                cameraTransform.localPosition = cameraPosition;
                if (!(cameraTransform.localPosition.x >= -cameraRotationDelta * cameraDeviationMax))
                {
                    cameraPosition = cameraTransform.localPosition;
                    cameraPosition.x = -cameraRotationDelta * cameraDeviationMax;
                    cameraTransform.localPosition = cameraPosition;
                }
            }
        }
    }
    /// <summary>
    /// Shared clock that lets BallsService run its lost-ball check once per second; timeCounter2
    /// does the same for bonuses.
    /// </summary>
    [NonSerialized]
    public static float timeCounter;

    [NonSerialized]
    public static float timeCounter2;

    private void BallsService()
    {
        timeCounter += Time.deltaTime;
        for (int i = 0; i < BALLS_SIZE; i++)
        {
            if (balls[i].@object.active)
            {
                // Highest ball height this level, read by the Climber check in AchHelper.
                if (!(balls[i].transform.position.y <= ballMaxHeight))
                {
                    ballMaxHeight = balls[i].transform.position.y;
                    Debug.Log("ballMaxHeight: " + ballMaxHeight);
                }
            }
            balls[i].Service();
            // The ship follows the height of each active ball that is not being deactivated, held
            // at least 0.1 above its resting height; with two such balls the later index wins.
            if (balls[i].@object.active && balls[i].deactivationTimer == 0)
            {
                Vector3 shipPosition = shipTransform.position;
                shipPosition.y = balls[i].transform.position.y;
                shipTransform.position = shipPosition;
                if (!(shipTransform.position.y >= shipStartY + 0.1f))
                {
                    shipPosition = shipTransform.position;
                    shipPosition.y = shipStartY + 0.1f;
                    shipTransform.position = shipPosition;
                }
            }
            if ((!(timeCounter < 1f) && balls[i].@object.active) && balls[i].deactivationTimer == 0)
            {
                // A ball is lost when it is beyond ballLostDistance horizontally or has fallen
                // below y -1; balls inside both limits are skipped.
                if (!(Vector2.Distance(new Vector2(centerPointTransform.position.x, centerPointTransform.position.z), new Vector2(balls[i].transform.position.x, balls[i].transform.position.z)) >= ballLostDistance))
                {
                    if (balls[i].transform.position.y >= -1f) continue;
                }
                balls[i].BeginDeactivation();
                ballsLeft--;
                // A new ball comes only while balls remain and BallHelper.counter is 0.
                if (ballsLeft > 0 && BallHelper.counter == 0)
                {
                    BallRespawn();
                    menuGamePlayHUD.GetComponent<MenuGamePlayHUD>().timer = 0.1f;
                }
            }
        }
        if (!(timeCounter < 1f))
        {
            timeCounter = 0;
        }
    }

    /// <summary>
    /// Balls are created inactive at the respawn point and later brought in by BallRespawn;
    /// BallHelper.counter is reset here for the new pool.
    /// </summary>
    private void PrepareBalls()
    {
        currentBall = -1;
        balls = new BallHelper[BALLS_SIZE];
        BallHelper.counter = 0;
        for (int i = 0; i < BALLS_SIZE; i++)
        {
            balls[i] = new BallHelper();
            balls[i].@object = (GameObject) Instantiate(ballPrefab, ballRespawnObject.transform.position, ballRespawnObject.transform.rotation);
            balls[i].@object.name = ballPrefab.name;
            balls[i].@object.SetActiveRecursively(false);
            balls[i].transform = balls[i].@object.transform;
            balls[i].rigidbody = balls[i].@object.GetComponent<Rigidbody>();
            balls[i].ballComponent = balls[i].@object.GetComponent("Ball") as Ball;
        }
    }

    /// <summary>
    /// Cycles through the pool, turns off the four ball bonuses and resets the hit streak so each
    /// new ball starts at 100 points.
    /// </summary>
    private void BallRespawn()
    {
        currentBall++;
        if (currentBall >= BALLS_SIZE)
        {
            currentBall = 0;
        }
        bonuses[0].BonusFireBall(false);
        bonuses[1].BonusGiantBall(false);
        bonuses[2].BonusTeslaBall(false);
        bonuses[3].BonusSpeedBall(false);
        balls[currentBall].Respawn(ballRespawnObject.transform, ballStartSpeed, centerPointTransform.position);
        GameManager.instance.scoreCumulation = 0;
        GameManager.instance.scoreCumulationTotal = 0;
    }

    /// <summary>
    /// Once per second, active bonuses farther than ballLostDistance + 4 from the center
    /// horizontally are switched off.
    /// </summary>
    private void BonusesService()
    {
        timeCounter2 += Time.deltaTime;
        for (int i = 0; i < (int)BONUSES.SIZE; i++)
        {
            bonuses[i].Service();
            if ((!(timeCounter2 < 1f) && bonuses[i].@object.active) && !(Vector2.Distance(new Vector2(centerPointTransform.position.x, centerPointTransform.position.z), new Vector2(bonuses[i].transform.position.x, bonuses[i].transform.position.z)) < ballLostDistance + 4))
            {
                bonuses[i].@object.SetActiveRecursively(false);
            }
        }
        if (!(timeCounter2 < 1f))
        {
            timeCounter2 = 0;
        }
    }

    private void PrepareBonuses()
    {
        bonuses = new BonusHelper[(int)BONUSES.SIZE];
        CreateBonus(BONUSES.FIRE_BALL, bonusFireBallDuration);
        CreateBonus(BONUSES.GIANT_BALL, bonusGiantBallDuration);
        CreateBonus(BONUSES.TESLA_BALL, bonusTeslaBallDuration);
        CreateBonus(BONUSES.SPEED_BALL, bonusSpeedBallDuration);
        CreateBonus(BONUSES.SHIP_SIZE, bonusShipSizeDuration);
        CreateBonus(BONUSES.SHIP_BULLET_TIME, bonusShipBulletTimeDuration);
        CreateBonus(BONUSES.SHIP_SHIELD, bonusShipShieldDuration);
    }

    /// <summary>
    /// bonusesPrefabs must be ordered by BONUSES value, since the prefab and the slot share the
    /// same index.
    /// </summary>
    private void CreateBonus(BONUSES bonusID, float duration)
    {
        bonuses[(int) bonusID] = new BonusHelper();
        bonuses[(int) bonusID].@object = ((GameObject) Instantiate(bonusesPrefabs[(int) bonusID], Vector3.zero, Quaternion.identity));
        bonuses[(int) bonusID].@object.name = bonusesPrefabs[(int) bonusID].name;
        bonuses[(int) bonusID].@object.SetActiveRecursively(false);
        bonuses[(int) bonusID].transform = bonuses[(int) bonusID].@object.transform;
        bonuses[(int) bonusID].rigidbody = bonuses[(int) bonusID].@object.GetComponent<Rigidbody>();
        bonuses[(int) bonusID].bonusComponent = bonuses[(int) bonusID].@object.GetComponent("Bonus") as Bonus;
        bonuses[(int) bonusID].duration = duration;
        bonuses[(int) bonusID].bonusType = bonusID;
    }

    /// <summary>
    /// Texts are created inactive; ShowScorePoint activates them in ring order.
    /// </summary>
    private void PrepareScorePointTexts()
    {
        currentSPT = -1;
        scorePointTexts = new GameObject[SPT_SIZE];
        for (int i = 0; i < SPT_SIZE; i++)
        {
            scorePointTexts[i] = ((GameObject) Instantiate(scorePointTextPrefab, Vector3.zero, Quaternion.identity));
            scorePointTexts[i].active = false;
        }
    }

    /// <summary>
    /// Runs for the first four seconds only, lowering the ship 7 units per second to its rest
    /// height and showing 3, 2, 1 and GO!.
    /// </summary>
    private void StartService()
    {
        if (!(startTimer < 4f))
        {
            return;
        }
        startTimer += Time.deltaTime;
        Vector3 shipPosition = shipTransform.position;
        shipPosition.y = shipTransform.position.y-Time.deltaTime*7;
        shipTransform.position = shipPosition;
        if (!(shipTransform.position.y >= shipStartY + 0.1f))
        {
            shipPosition = shipTransform.position;
            shipPosition.y = shipStartY + 0.1f;
            shipTransform.position = shipPosition;
        }
        if (!(startTimer >= 1f))
        {
            labelCountdown.text = "3";
            // Each sound plays on the first frame of its second, found by checking that the
            // previous frame's time was before the boundary: with deltaTime 0.02, reaching 1.01
            // gives 0.99 and beeps once. The first beep is skipped when the first frame is longer
            // than 0.3 seconds.
            if (!(startTimer - Time.deltaTime > 0) && !(Time.deltaTime > 0.3f))
            {
                AudioManager.instance.PlaySound(AudioManager.instance.soundBeep);
            }
        }
        else if (!(startTimer >= 2f))
        {
            labelCountdown.text = "2";
            if (!(startTimer - Time.deltaTime > 1f))
            {
                AudioManager.instance.PlaySound(AudioManager.instance.soundBeep);
            }
        }
        else if (!(startTimer >= 3f))
        {
            labelCountdown.text = "1";
            if (!(startTimer - Time.deltaTime > 2f))
            {
                AudioManager.instance.PlaySound(AudioManager.instance.soundBeep);
            }
        }
        else if (!(startTimer >= 4f))
        {
            labelCountdown.text = "GO!";
            if (!(startTimer - Time.deltaTime > 3f))
            {
                AudioManager.instance.PlaySound(AudioManager.instance.soundStart);
            }
        }
        // The first ball spawns at three seconds, as GO! appears; ballRespawned keeps it to once
        // per level.
        if (!(startTimer < 3f) && !ballRespawned)
        {
            BallRespawn();
            ballRespawned = true;
        }
        if (!(startTimer < 4f))
        {
            labelCountdown.enabled = false;
        }
    }
}
