/*
 * A single HUD instance is published in Active; it is set in Awake and cleared in OnDestroy.
 * StartWaveEnd(bool) sets m_isGameOver, which turns off the joystick, enemy selection and the
 * per-frame end check. It then writes each player's wave and time into EndlessLevel, logs the
 * scores and pays the coin reward. InitWaveStart shows the wave banner and takes a snapshot of the
 * perfect-wave counts. The joystick is only a stored background position, which ResetJoyStick
 * returns to its default.
 */
using UnityEngine;

// HUD of the game scene: wave banner, joystick state, result of an endless run.
public class UIGameManager : MonoBehaviour
{
    public static UIGameManager Active = null;

    /// <summary>
    /// Only handed out by GetMaxJoyStickOffset; nothing here clamps an offset to it.
    /// </summary>
    private const float MAX_JOYSTICK_OFFSET = 64f;

    public GameObject m_startWave;
    [HideInInspector]
    public Animation[] m_waveStartAnimations = new Animation[0];

    private Vector2 m_joyStickBGDefaultPos;
    private Vector2 m_joyStickBGPos;
    private float m_startTime;
    private bool m_isGameOver;

    void Awake()
    {
        Active = this;
        // The default joystick centre sits at 15% of the width and 25% of the height, e.g. (192,
        // 180) on 1280x720; the screen is read once, so a later resize keeps this value.
        m_joyStickBGDefaultPos = new Vector2(Screen.width * 0.15f, Screen.height * 0.25f);
        ResetJoyStick();
    }

    void Start()
    {
        m_startTime = Time.time;
        // The banner stays hidden until InitWaveStart shows it.
        if (m_startWave)
            m_startWave.SetActiveRecursively(false);
    }

    /// <summary>
    /// This check runs every frame until StartWaveEnd(bool) in this class sets m_isGameOver.
    /// </summary>
    void Update()
    {
        // single player: the run ends when no player character is left
        if (!m_isGameOver && !Global.IsNetWork && EndlessLevel.Active && LevelInfo.m_createDone
            && LevelInfo.Active && LevelInfo.Active.m_currentCharObjects.Count == 0)
            EndlessLevel.Active.StartWaveEnd();
    }

    void OnDestroy()
    {
        // Clears only its own reference, so a newer instance that already set Active keeps it.
        if (Active == this)
            Active = null;
    }

    public void InitWaveStart(int wave)
    {
        m_startWave.SetActiveRecursively(true);
        m_waveStartAnimations = m_startWave.GetComponentsInChildren<Animation>();
        // With no child Animation, one is added to the banner root, so the loop has at least one
        // component to play on.
        if (m_waveStartAnimations.Length == 0)
            m_waveStartAnimations = new Animation[] { m_startWave.AddComponent<Animation>() };
        foreach (Animation anim in m_waveStartAnimations)
        {
            anim.wrapMode = WrapMode.Once;
            anim.Play("StartWave");
        }
        SpriteText text = m_startWave.transform.FindChild("Text").GetComponent<SpriteText>();
        // Text 42 followed by the wave number, e.g. wave 3 gives "<text 42> 3".
        text.Text = DataTables.GetTextDataByID(42, UICharacterSelect.LanguageType) + " " + wave;
        // Taken at every wave start, so a character that dies later keeps its last count.
        UpdatePerfectWave();
    }

    // the characters count their perfect waves; keep the counts here, a dead character is gone at the end
    private void UpdatePerfectWave()
    {
        if (!EndlessLevel.Active || !LevelInfo.Active)
            return;
        // i is bounded by both the list length and PlayerNumber.
        for (int i = 0; i < LevelInfo.Active.m_currentCharObjects.Count && i < (int)EndlessLevel.PlayerIndex.PlayerNumber; ++i)
        {
            GameObject charObj = LevelInfo.Active.m_currentCharObjects[i];
            // A destroyed or missing character is skipped and its stored count is left as it was.
            CharacterAi charAi = charObj ? charObj.GetComponent<CharacterAi>() : null;
            if (charAi)
                EndlessLevel.Active.m_perfectWave[i] = charAi.Endless_PerfectWave;
        }
    }

    public void StartWaveEnd(bool isWin)
    {
        m_isGameOver = true;
        EndlessLevel level = EndlessLevel.Active;
        if (!level)
            return;
        UpdatePerfectWave();

        // Single player fills only slot 0.
        int playerNumber = Global.IsNetWork ? (int)EndlessLevel.PlayerIndex.PlayerNumber : 1;
        for (int i = 0; i < playerNumber; ++i)
        {
            // Stores one less than CurrentWave: ending while CurrentWave is 5 records 4.
            level.m_wave[i] = level.CurrentWave - 1;
            // Whole seconds since Start, truncated (93.8 s gives 93); every player gets the same
            // time.
            level.m_time[i] = (int)(Time.time - m_startTime);
            EndlessLevel.PlayerIndex idx = (EndlessLevel.PlayerIndex)i;
            int score = level.CalculateScore(idx);
            Debug.Log("Result " + idx + ": wave " + level.m_wave[i] + ", enemies " + level.m_enemyKilledNumber[i]
                + ", bosses " + level.m_bossKilledNumber[i] + ", perfect waves " + level.m_perfectWave[i]
                + ", time " + level.m_time[i] + " s, score " + score + ", rank " + level.GetRank(idx));
        }
        // The reward is paid once per call, not once per player.
        int reward = level.GetCoinNumberReward();
        DataCache.CurrentPlayerInfo.AddGold(reward);
        Debug.Log("Reward: " + reward + " coins" + (isWin ? " (win)" : ""));
    }

    public bool IsJoystickEnabled()
    {
        return !m_isGameOver;
    }

    public bool IsEnemySelectEnabled()
    {
        return !m_isGameOver;
    }

    public void ChangeJoyStickBGPos(Vector2 pos)
    {
        m_joyStickBGPos = pos;
    }

    // the knob's offset (the knob is not drawn)
    public void ChangeJoyStickPos(Vector2 offset)
    {
    }

    public Vector2 GetJoyStickBGPos()
    {
        return m_joyStickBGPos;
    }

    public float GetMaxJoyStickOffset()
    {
        return MAX_JOYSTICK_OFFSET;
    }

    public void ResetJoyStick()
    {
        m_joyStickBGPos = m_joyStickBGDefaultPos;
    }
}
