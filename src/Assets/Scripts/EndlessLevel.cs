/*
 * Runs an endless wave mode: Awake loads five groups of spawner prefabs, and in networked games
 * also power buff prefabs, then Update cycles through creating a spawner, waiting until its
 * spawners finish, playing a clear banner, playing a wave-start banner and creating the next
 * spawner. Each spawner is drawn by a weighted random pick from a table indexed by wave, and its
 * enemy levels are rewritten from star rating and wave. The CurrentWave setter updates
 * per-character wave and perfect-wave counts and saves records. Score, rank, coin, money, gem and
 * revive costs are derived from the per-player arrays and the current wave. In networked play only
 * the server creates and polls spawners.
 */
using UnityEngine;

public class EndlessLevel : MonoBehaviour
{
#region Static

	/// <summary>
	/// Values index every per-player array; PlayerNumber is the array length, not a player.
	/// </summary>
	public enum PlayerIndex
	{
		P1 = 0,
		P2 = 1, 
		PlayerNumber = 2
	}
	
	/// <summary>
	/// Assigned in Awake to the most recently awakened instance; nothing here clears it.
	/// </summary>
	public static EndlessLevel Active = null;
	
	/// <summary>
	/// Bounds the loading loop in Awake and sizes m_buffPrefabs, so PowerBuff must hold at least
	/// this many names.
	/// </summary>
	public static int POWER_MAX_LEVEL = 9;
	public static string[] PowerBuff = {"SpeedUp_7", "AttackUp_15", "SlowImmunity", "DamageReduce_20", "AttackUp_30", "DoubleCombo", "PoisonImmunity", "AttackUp_50", "DamageReduce_50"};
	/// <summary>
	/// These two tables hold ten entries each and are not read inside this class.
	/// </summary>
	public static float[] PowerIncreaseTime = {3f, 4f, 5f, 6f, 7f, 7f, 7f, 7f, 7f, 7f};
	public static float[] PowerDecreaseTime = {7f, 6f, 5f, 4f, 3f, 2f, 2f, 2f, 2f, 2f};
	
#endregion

	/// <summary>
	/// One-based difficulty set in Start from the shop selection plus one; m_star - 1 is the index
	/// passed when saving records.
	/// </summary>
	public int m_star;
	/// <summary>
	/// The setter has side effects and is called once per clear from WaveClear; Start writes
	/// m_currentWave directly to avoid them.
	/// </summary>
	public int CurrentWave
	{
		get
		{
			return m_currentWave;
		}
		set
		{
			m_currentWave = value;
			
			if (LevelInfo.Active && LevelInfo.Active.m_currentCharObjects.Count > 0)
			{
				// Reset first, then set true if any handled character went unhurt, so WaveClear
				// reads the result for the wave just finished.
				m_isPerfectWave = false;
				
				foreach (GameObject charObj in LevelInfo.Active.m_currentCharObjects)
					if (Global.IsValidObject(charObj))
					{
						if (Global.IsNetWork)
						{
							// The server pushes the completed-wave count for every character,
							// while each peer counts perfect waves only for the character it owns.
							if (Network.isServer)
							{
								CharacterAi charAi = charObj.GetComponent<CharacterAi>();
								charAi.Endless_Wave = m_currentWave - 1;
								charAi.networkView.RPC("RPC_EventCallWave", RPCMode.Others, charAi.Endless_Wave);
							}
							if (charObj.networkView && charObj.networkView.isMine)
							{
								CharacterAi charAi = charObj.GetComponent<CharacterAi>();
								// Clearing m_isHurt here starts the next wave's hurt tracking
								// fresh.
								if (charAi.m_isHurt)
									charAi.m_isHurt = false;
								else
								{
									m_isPerfectWave = true;
									charAi.Endless_PerfectWave++;
									charAi.networkView.RPC("RPC_EventCallPerfectWave", RPCMode.Others, charAi.Endless_PerfectWave);
								}
								
								DataCache.CurrentPlayerInfo.SetEndlessHighestWaveMultiplay(m_star - 1, m_currentWave);
							}
						}
						else
						{
							CharacterAi charAi = charObj.GetComponent<CharacterAi>();
							charAi.Endless_Wave = m_currentWave - 1;
							DataCache.CurrentPlayerInfo.SetEndlessHighestWaveSingle(m_star - 1, m_currentWave);
							if (charAi.m_isHurt)
								charAi.m_isHurt = false;
							else
							{
								m_isPerfectWave = true;
								charAi.Endless_PerfectWave++;
							}
						}
					}
			}
		}
	}
	
	/// <summary>
	/// Reads the score stored by CalculateScore, so that must run first. Example, score 3000 at
	/// star 3: networked 3000*5/2 = 7500, single 3000*5/3 = 5000; division truncates after
	/// multiplying.
	/// </summary>
	public int GetCoinNumberReward()
	{
		if(Global.IsNetWork)
		{ 
			// The server plays as P1 and the client as P2.
			PlayerIndex playerIndex = (Network.isServer ? PlayerIndex.P1 : PlayerIndex.P2);
			return m_score[(int)playerIndex] * (m_star + 2) / 2;
		}
		else 
			return m_score[0] * (m_star + 2) / 3;
	}

	/// <summary>
	/// Sums six parts for one player. Example, star 2, wave 10, 50 kills, 2 bosses, 3 perfect
	/// waves, time 300, best combo 250: 920 + 350 + 385 + 1386 + 200 + 64 = 3305, rank C.
	/// </summary>
	public int CalculateScore(PlayerIndex idx)
	{
		int index = (int)idx;
		int waveScore = m_wave[index] * m_star * (m_wave[index] + 28 + 4 * m_star);
		int enemyScore = 7 * m_enemyKilledNumber[index] * m_star / 2;
		int bossScore = 77 * m_bossKilledNumber[index] * (m_star + 3) / 2;
		int perfectScore = 77 * m_perfectWave[index] * m_perfectWave[index] * m_star;
		int timeScore = m_time[index] * m_star / 3;
		// Each full 100 of best combo is one level; (comboLevel + 1) * comboLevel / 2 is a
		// triangular number, so it divides exactly.
		int comboLevel = m_bestCombo[index] / 100;
		int comboScore = (comboLevel * 11 + (comboLevel + 1) * comboLevel / 2 * 7) * (m_star + 1) / 2;
		int score = waveScore + enemyScore + bossScore + perfectScore + timeScore + comboScore;
		
		// In networked play only the local player's index is saved as a high score.
		if (!Global.IsNetWork)
			DataCache.CurrentPlayerInfo.SetEndlessHighScoreSingle(m_star - 1, score);
		else if ((Network.isServer && idx == PlayerIndex.P1) || (Network.isClient && idx == PlayerIndex.P2))
			DataCache.CurrentPlayerInfo.SetEndlessHighScoreMultiplay(m_star - 1, score);
		
		// Stored so GetRank and GetCoinNumberReward can read it later.
		m_score[index] = score;
		if (score > 0)
			FlurryManager.LogEventWithPara("SinglePlayScore", "Score:" + score / 200, "DifficultyLevel:" + m_star);
		return score;
	}
	
	/// <summary>
	/// Thresholds on the stored score: below 2100 D, 4400 C, 7700 B, 14000 A, otherwise S.
	/// </summary>
	public string GetRank(PlayerIndex idx)
	{
		if (m_score[(int)idx] < 2100)
			return "D";
		if (m_score[(int)idx] < 4400)
			return "C";
		if (m_score[(int)idx] < 7700)
			return "B";
		if (m_score[(int)idx] < 14000)
			return "A";
		return "S";
	}

	[HideInInspector]
	public int[] m_wave = new int[(int)PlayerIndex.PlayerNumber];
	private int m_currentWave;
	[HideInInspector]
	public int[] m_enemyKilledNumber = new int[(int)PlayerIndex.PlayerNumber];
	[HideInInspector]
	public int[] m_bossKilledNumber = new int[(int)PlayerIndex.PlayerNumber];
	[HideInInspector]
	public int[] m_time = new int[(int)PlayerIndex.PlayerNumber];
	[HideInInspector]
	public int[] m_bestCombo = new int[(int)PlayerIndex.PlayerNumber];
	[HideInInspector]
	public int[] m_perfectWave = new int[(int)PlayerIndex.PlayerNumber];
	[HideInInspector]
	public int[] m_score = new int[(int)PlayerIndex.PlayerNumber];
	private bool m_isPerfectWave;
	/// <summary>
	/// Rows are wave bands and columns the chance of each spawner difficulty group; every row sums
	/// to 1.
	/// </summary>
	private float[,] wavePercentage = {{0.65f, 0.3f, 0.05f, 0f, 0f},
									   {0.25f, 0.6f, 0.11f, 0.04f, 0f},
									   {0.05f, 0.15f, 0.55f, 0.2f, 0.05f},
									   {0.04f, 0.11f, 0.25f, 0.4f, 0.2f},
									   {0.01f, 0.07f, 0.12f, 0.35f, 0.45f}};
	private GameObject m_currentSpawner;
	/// <summary>
	/// Together with m_currentIndex, remembers the last chosen prefab; -1 from Start means none
	/// yet.
	/// </summary>
	private int m_currentDifficulty;
	private int m_currentIndex;
	
	/// <summary>
	/// Filled from folders Difficulty1 to Difficulty5, only on the server or in single-player.
	/// </summary>
	private Object[][] m_spawners = new Object [5][];
	
	[HideInInspector]
	public GameObject[] m_buffPrefabs = new GameObject[POWER_MAX_LEVEL];

#region Show

	public GameObject m_disconnectUiPrefab;
	[HideInInspector]
	public GameObject m_disconnectUiObject;
	
	public GameObject m_connectEffectPrefab;
	
	public GameObject m_waveClear;
	public GameObject m_wavePerfect;
	[HideInInspector]
	public GameObject m_waveClearObject;
	[HideInInspector]
	public GameObject m_wavePerfectObject;
	private GameObject m_currentWaveClear;
	private Animation[] m_waveClearAnimations;
	
	private bool m_isWaveClear;
	private bool m_isWaveStart;
	private bool m_isWaveEnd;
	
#endregion

	private bool m_isReady;
	
	/// <summary>
	/// Buff prefabs are loaded only in networked play, and each is checked for a buff type that
	/// starts with "PowerBuff".
	/// </summary>
	void Awake()
	{
        if (Global.IsNetWork)
		{
			for (int i = 0; i < POWER_MAX_LEVEL; ++i)
			{
				m_buffPrefabs[i] = Resources.Load("Buff/"+PowerBuff[i], typeof(GameObject)) as GameObject;
				if (m_buffPrefabs[i])
				{
					Buff buff = m_buffPrefabs[i].GetComponent<Buff>();
					if (!buff.m_buffType.StartsWith("PowerBuff"))
						Debug.LogError("Error! A power buff need a buff type string including \"PowerBuff\".");
				}
				else
					Debug.LogError("Error! There is no power buff named "+PowerBuff[i]+".");
			}
		}
		
		if ((Global.IsNetWork && Network.isServer) || (!Global.IsNetWork))
		{
			for (int i = 0; i < 5; ++i)
			{
				m_spawners[i] = Resources.LoadAll("Spawners_Scene2/Difficulty"+(i+1), typeof(GameObject));
			}
		}
		
		Active = this;
	}
	
	void Start()
	{
        m_currentWave = 1;
		m_currentDifficulty = -1;
		m_currentIndex = -1;
		
		if (Global.IsNetWork)
			m_star = UIShop.MultiDiffLeve + 1;
		else
			m_star = UIShop.SingleDiffLeve + 1;
		
		FlurryManager.LogEventWithPara("DifficultySelect", m_star.ToString(), UILoading.GAME_MODE);
		
		// Both banners are created once and hidden; WaveClear shows one and Update hides it again.
		m_waveClearObject = (GameObject)(Instantiate(m_waveClear));
		(m_waveClearObject.transform.FindChild("Text/Text").GetComponent(typeof(SpriteText)) as SpriteText).Text = DataTables.GetTextDataByID(367, UICharacterSelect.LanguageType);
		m_waveClearObject.SetActiveRecursively(false);
		
		m_wavePerfectObject = (GameObject)(Instantiate(m_wavePerfect));
		(m_wavePerfectObject.transform.FindChild("WaveClear_Perfect/Text").GetComponent(typeof(SpriteText)) as SpriteText).Text = DataTables.GetTextDataByID(298, UICharacterSelect.LanguageType);
		m_wavePerfectObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Clearing IsWaveStart moves Update into the wave-running state on every peer, while only the
	/// server or single-player instantiates a prefab and rewrites each enemy slot's level.
	/// </summary>
	public void CreateSpawner()
	{
		IsWaveStart = false;

        if (( Global.IsNetWork && Network.isServer)|| (!Global.IsNetWork))
		{
            m_currentSpawner = (GameObject)(Instantiate(GetCurrentSpawner()));
			Spawner[] spawners = m_currentSpawner.GetComponentsInChildren<Spawner>();
			foreach (Spawner spawner in spawners)
			{
				if (spawner)
				{
					for (int i = 0; i < spawner.m_enemyLevel.Length; ++i)
					{
						// A BadRobot adds 4 and a boss adds 5, so a boss BadRobot adds 9.
						int levelAdjust = 0;
						if(spawner.m_enemyPrefabs[i])
						{
							Actor actor = spawner.m_enemyPrefabs[i].GetComponent<Actor>();
							if(actor && actor.m_characterType == Global.CharIndex.BadRobot)
								levelAdjust += 4;
							Enemy enemy = spawner.m_enemyPrefabs[i].GetComponent<Enemy>();
							if(enemy && enemy.m_isBoss)
								levelAdjust += 5;
						}
						spawner.m_enemyLevel[i] = GetEnemyLevel(levelAdjust);
						spawner.m_usePrefabLevel = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Base level by star plus a per-wave increment summed from wave 2. Example, star 1, wave 5: 3
	/// + 2 + 2 + 2 + 3 = 12; star 5, wave 4: 70 + 1 + 2 + 3 = 76. Stars outside 2 to 5 use the star
	/// 1 formula.
	/// </summary>
	private int GetEnemyLevel(int levelAdjust)
	{
		int ret = 1;
		switch (m_star)
		{
		case 1:default:
			ret = 3;
			for (int i = 2; i <= CurrentWave; ++i)
				ret += (i - 2) / 3 + 2;
			break;
		case 2:
			ret = 20;
			for (int i = 2; i <= CurrentWave; ++i)
				ret += (i - 2) / 3 + 2;
			break;
		case 3:
			ret = 35;
			for (int i = 2; i <= CurrentWave; ++i)
				ret += (i - 2) / 2 + 2;
			break;
		case 4:
			ret = 50;
			for (int i = 2; i <= CurrentWave; ++i)
				ret += (i - 2) / 2 + 3;
			break;
		case 5:
			ret = 70;
			for (int i = 2; i <= CurrentWave; ++i)
				ret += i - 1;
			break;
		}
		ret += levelAdjust;
		// Networked play adds 5% per star above one, truncated; 40 at star 3 becomes 44.
		if (Global.IsNetWork)
			ret = (int)(ret * (1.0f + (m_star - 1) * 0.05f));
		return ret;
	}
	
	/// <summary>
	/// The three flags form Update's state machine, tested in the order clear, start, end.
	/// </summary>
	public bool IsWaveClear 
	{
		get 
		{
			return m_isWaveClear;
		}
		set
		{
			m_isWaveClear = value;
		}
	}
	
	public bool IsWaveStart 
	{
		get 
		{
			return m_isWaveStart;
		}
		set
		{
			m_isWaveStart = value;
		}
	}
	
	public bool IsWaveEnd 
	{
		get 
		{
			return m_isWaveEnd;
		}
		set
		{
			m_isWaveEnd = value;
		}
	}
	
	void Update()
	{
		// The server waits until enough players are ready; clients and single-player start at
		// once.
		if (!m_isReady)
		{
			if (Global.IsNetWork && Network.isServer)
			{
				if(Global.IsReadyPlayerNumEnough())
				{
					m_isReady = true;
					CreateSpawner();
				}
			}
			else
			{
				m_isReady = true;
				CreateSpawner();
			}
		}
		else
		{
			// Once no clear-banner animation is playing, the banner hides and WaveStart begins the
			// wave-start banner.
			if (IsWaveClear)
			{
				bool isAnimationPlaying = false;
				foreach (Animation anim in m_waveClearAnimations)
					if (anim.isPlaying)
						isAnimationPlaying = true;
				if (!isAnimationPlaying)
				{
					IsWaveClear = false;
					m_currentWaveClear.SetActiveRecursively(false);
					WaveStart();	
				}
			}
			else if (IsWaveStart)
			{
				// Waits for the UI wave-start banner; only the server or single-player
				// instantiates the next spawner here.
				if (UIGameManager.Active && UIGameManager.Active.m_startWave && UIGameManager.Active.m_startWave.active)
				{
					bool isAnimationPlaying = false;
					foreach (Animation anim in UIGameManager.Active.m_waveStartAnimations)
						if (anim.isPlaying)
							isAnimationPlaying = true;
					if (!isAnimationPlaying)
					{
						UIGameManager.Active.m_startWave.SetActiveRecursively(false);
                        if (Global.IsNetWork && Network.isServer || (!Global.IsNetWork))
                        {
                            CreateSpawner();
                        }
                    }
				}
			}
			else if (IsWaveEnd)
			{

            }
			else 
			{
                if (Global.IsNetWork && Network.isServer || (!Global.IsNetWork))
                {
                    // Spawners are polled only on frames whose count is a multiple of 50.
                    if(Time.frameCount%50 ==0 ) 
                    if (m_currentSpawner)
                    {
                        // An instance with no Spawner children counts as done immediately.
                        bool isSpawnerStateDone = true;
                        Spawner[] spawners = m_currentSpawner.GetComponentsInChildren<Spawner>();
                        if (spawners.Length > 0)
                        {

                            foreach (Spawner spawner in spawners)
                            {
                                if (spawner)
                                {
                                    if (spawner.m_loop) //死循环的话 判断状态 
                                    {
                                        if (!spawner.AllEnemyClear())
                                        {
                                            isSpawnerStateDone = false;
                                            break;
                                        }
                                    }
                                    else //非循环spwner , 判断其生成状态
                                    {
                                        if ((int)spawner.m_state<(int)Spawner.SpawnerState.Done)
                                        {
                                            isSpawnerStateDone = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (isSpawnerStateDone)
                        {
                            WaveClear();
                        }
                    }

                    // Once level creation is done in networked play, an empty character list ends
                    // the run and notifies the network loader.
                    if (Global.IsNetWork && LevelInfo.m_createDone)
                    {
                        GameObject[] activeChars = LevelInfo.Active.m_currentCharObjects.ToArray();
                        if (activeChars.Length == 0)
                        {
                            StartWaveEnd();
                            if (NetworkLevelLoad.ACTIVE)
                                NetworkLevelLoad.ACTIVE.OnEndlessWaveEnd();
                            return;
                        }
                    }
                }


            }
		}
	}
	
	public void StartWaveEnd()
	{
        if (UIGameManager.Active)
		{
            UIGameManager.Active.StartWaveEnd(false);
		}
		IsWaveEnd = true;
	}
	
	/// <summary>
	/// Waves map to table rows: 1 to row 0, 2 to 3 to row 1, 4 to 5 to row 2, 6 to 7 to row 3, 8
	/// and up to row 4.
	/// </summary>
	GameObject GetCurrentSpawner()
	{
		int targetD = 0;
		if (CurrentWave == 1)
			targetD = 0;
		else if (CurrentWave >= 2 && CurrentWave <= 3)
			targetD = 1;
		else if (CurrentWave >= 4 && CurrentWave <= 5)
			targetD = 2;
		else if (CurrentWave >= 6 && CurrentWave <= 7)
			targetD = 3;
		else if (CurrentWave >= 8)
			targetD = 4;
		
		int difficulty = -1;
		float random = Random.Range(0f, 1f);
		float percentage = 0f;
		// Walks the cumulative weights. Example, wave 5 and draw 0.3: column 0 covers [0, 0.05),
		// column 1 [0.05, 0.2), column 2 [0.2, 0.75), so group 2 is picked. Zero-weight columns
		// have empty ranges and are never picked.
		for (int i = 0; i < 5; ++i)
		{
			
			if (random >= percentage && random < percentage+wavePercentage[targetD, i])
			{
				difficulty = i;
				break;
			}
			percentage += wavePercentage[targetD, i];
		}
        if (difficulty > -1)
        {
            GameObject currentSpawner;
            int index;
            if (difficulty != m_currentDifficulty)
            {
                index = Random.Range(0, m_spawners[difficulty].Length);
                currentSpawner = (GameObject)(m_spawners[difficulty][index]);
                m_currentDifficulty = difficulty;
                m_currentIndex = index;
            }
            else
            {
                // Within the same group as last time, redraws until the prefab index differs from
                // the previous one.
                index = 0;
                do
                {
                    index = Random.Range(0, m_spawners[difficulty].Length);
                } while (index == m_currentIndex);
                currentSpawner = (GameObject)(m_spawners[difficulty][index]);
                m_currentDifficulty = difficulty;
                m_currentIndex = index;
            }
            return currentSpawner;

        }
        // Reached only when the draw matched no column.
        return null;
	}
	
	public void WaveClear()
	{
		IsWaveClear = true;
		
		// Runs the CurrentWave setter, which decides m_isPerfectWave, so the banner choice below
		// must come after it.
		CurrentWave += 1;
		
		if (Global.IsNetWork)
		{
			if (Network.isServer)
			{
                if (NetworkLevelLoad.ACTIVE)
                    NetworkLevelLoad.ACTIVE.OnEndlessWaveClear();
            }
        }

		if (m_isPerfectWave)
			m_currentWaveClear = m_wavePerfectObject;
		else
			m_currentWaveClear = m_waveClearObject;

        m_currentWaveClear.SetActiveRecursively(true);
        m_waveClearAnimations = m_currentWaveClear.GetComponentsInChildren<Animation>();
        // Each animation is rewound to time 0 and sampled so it replays from the start instead of
        // resuming.
        foreach (Animation anim in m_waveClearAnimations)
        {
            anim.wrapMode = WrapMode.Once;
            AnimationState animState = anim[anim.clip.name];
            animState.normalizedTime = 0;
            anim.Sample();
            anim.Play();
        }

    }
	
	public void WaveStart()
	{
		IsWaveStart = true;
		
		if (UIGameManager.Active)
		{
			UIGameManager.Active.InitWaveStart(CurrentWave);
		}
		
		// The finished wave's spawner instance is destroyed only where it was created.
		if ((Global.IsNetWork && Network.isServer) || (!Global.IsNetWork))
			Destroy(m_currentSpawner);
	}
	
	/// <summary>
	/// Example, star 2, wave 5, percentage 0.1: (140 + 35) * 2 = 350, plus 130 * 5 * 2 * 2 = 2600,
	/// total 2950 * 0.1 = 295. The second term drops to zero once star times wave reaches 140.
	/// </summary>
	public int GetBaseMoneyDrop(float dropRate, float dropPercentage)
	{
		float random = Random.Range(0.0f, 1.0f);
		if (random < dropRate)
		{
			return (int)((((140 + 7 * CurrentWave) * m_star + (Mathf.Max(0, 140 - (m_star * CurrentWave))) * CurrentWave * m_star * m_star)) * dropPercentage);
		}
		return 0;
	}
	
	/// <summary>
	/// Only advanced bosses drop gems; the level sets the number of rolls and star and wave set the
	/// chance per roll.
	/// </summary>
	public int GetGemDrop(bool isBoss, bool isAdv, int level)
	{
		if (isBoss && isAdv)
		{
			int maxNum = 0;
			if (level > 210)
				maxNum = 4;
			else if (level > 140)
				maxNum = 3;
			else if (level > 91)
				maxNum = 2;
			else if (level > 44)
				maxNum = 1;
			
			// Example, star 4, wave 5: 0.1 + 0.4 = 0.5, capped to 0.4, minus 0.1 gives 0.3. At
			// star 1 the capped chance minus 0.45 is floored to 0, so no gems drop.
			float percentage = 0.1f + (m_star * 2f * CurrentWave / 100);
			if (percentage > 0.4f)
				percentage = 0.4f;

			if (m_star == 1)
				percentage -= 0.45f;
			else if (m_star == 2)
				percentage -= 0.35f;
			else if (m_star == 3)
				percentage -= 0.25f;
			else if (m_star == 4)
				percentage -= 0.1f;
			else
				percentage += 0.05f;
			
			if (percentage < 0f)
				percentage = 0f;
			
			int ret = 0;
			for (int i = 0; i < maxNum; ++i)
			{
				float random = Random.Range(0f, 1f);
				if (random < percentage)
					ret += 1;
			}
			return ret;
		}
        return 0;
    }
	
	/// <summary>
	/// Advanced enemies start at wave 19, 14, 10, 4 or 1 for stars 1 to 5; m_star must lie in 1 to
	/// 5 to index this array.
	/// </summary>
	public bool UsingAdvancedEnemy()
	{
		int[] wave = {19, 14, 10, 4, 1};
		if (CurrentWave >= wave[m_star - 1])
			return true;
		return false;
	}
	
#region Show UI & Disconnect
	
	public void ShowDisconnect()
	{
		if (m_disconnectUiPrefab)
		{
            // A new panel is created only when none exists or the existing one is inactive.
            if (m_disconnectUiObject == null || !m_disconnectUiObject.active)
			{
				m_disconnectUiObject = (GameObject)(Instantiate(m_disconnectUiPrefab));
				SpriteText st = (SpriteText)(m_disconnectUiObject.transform.FindChild("BG/Text").GetComponent(typeof(SpriteText)));
				st.Text = DataTables.GetTextDataByID(334, UICharacterSelect.LanguageType);
			}
		}
	}
	
#endregion

	/// <summary>
	/// Waves 1 to 3 cost 8000, 16000 or 24000 coins; from wave 4 the cost is 12 Walnutrium plus 4
	/// per wave, capped at 44 from wave 12. A partner revive pays a quarter, truncated, so 44
	/// becomes 11.
	/// </summary>
	public void GetCurrencyTypeNumber(ref Global.CurrencyType type, ref int num, bool isPartnerRevive)
	{
		if (CurrentWave <= 3)
		{
			type = Global.CurrencyType.Coin;
			num = 8000 + (CurrentWave - 1) * 8000;
			if (isPartnerRevive)
				num = num/4;
		}
		else
		{
			type = Global.CurrencyType.Walnutrium;
			num = 12 + (CurrentWave - 4) * 4;
			if (num > 44)
				num = 44;
			if (isPartnerRevive)
				num = num/4;
		}
	}
}
