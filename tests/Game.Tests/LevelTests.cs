/*
 * Plays the endless level, Scene2, reached from the shop. StartLevel opens the shop, buys the map
 * through Game.BuyMap, picks a difficulty, seeds Random so spawns repeat, and presses start. Some
 * tests then play by typed keys, mouse lines and Tap, which turns a ground position into a screen
 * pixel. Others set EndlessLevel's fields or CurrentWave directly and compare its score, rank,
 * drop and spawner results with fixed numbers. Character and Enemies read live scene objects on
 * each call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The endless level (Scene2): waves, the end of a run, controls, and EndlessLevel's rules.
public class LevelTests
{
    // The endless map from the shop, behind its purchase, at a difficulty (0-4).
    static EndlessLevel StartLevel(int difficulty)
    {
        Game.OpenShop();
        Game.BuyMap();
        // Difficulty 0-4 maps to buttons 1-5: difficulty 1 types "ChangeSingleDiffTo2".
        Game.Type("NextGroup", "wait 1", "ChangeSingleDiffTo" + (difficulty + 1));
        // Seeded right before start, so the run's spawns and random drops repeat from test to
        // test.
        Random.seed = 7;
        Game.Type("PressStartButton");
        // One more frame lets the level scene load before its name is checked.
        Game.Run(GamePlayer.FrameTime);
        Assert.Equal("Scene2", Application.loadedLevelName);
        return EndlessLevel.Active;
    }

    static Actor Character
    {
        // The first controlled character; after it dies the list is empty (see the defeat test),
        // so this getter must not be read then.
        get { return LevelInfo.Active.m_currentCharObjects[0].GetComponent<Actor>(); }
    }

    // A tap (mouse down, then up) on the screen point above a ground position.
    static void Tap(Vector3 pos)
    {
        Vector3 cam = Camera.main.transform.position;
        // Maps ground x and z to pixels at 0.05 world units per pixel, with the camera's x and z
        // at pixel (480, 320); height is ignored. For example, with the camera at x 0 and z 0, an
        // enemy at (2, 0, -1) is tapped at (520, 300).
        int x = Mathf.RoundToInt(480 + (pos.x - cam.x) / 0.05f);
        int y = Mathf.RoundToInt(320 + (pos.z - cam.z) / 0.05f);
        Game.Type("mouse " + x + " " + y + " down", "mouse " + x + " " + y + " up");
    }

    static Enemy[] Enemies()
    {
        return Object.FindObjectsOfType(typeof(Enemy)).Cast<Enemy>().ToArray();
    }

    [Fact]
    public void TappingEnemiesClearsWavesShowsTheWaveBannerAndSavesTheHighestWave()
    {
        EndlessLevel level = StartLevel(0);
        Assert.Equal(1, level.m_star);
        // Plays for up to 60 seconds in 0.2-second steps until wave 3. The first enemy is tapped
        // only while the character has no selected target, so taps are not repeated. The Unity
        // bool check also skips a destroyed enemy.
        for (float t = 0; t < 60 && level.CurrentWave < 3; t += 0.2f)
        {
            Enemy enemy = Enemies().FirstOrDefault();
            if (enemy && !Character.GetUserSelectTarget())
                Tap(enemy.transform.position);
            Game.Run(0.2f);
        }
        Assert.Equal(3, level.CurrentWave);
        // Reaching wave 3 on difficulty 0 must save 3 as the highest wave; after three more
        // seconds, the wave banner and new enemies appear.
        Assert.Equal(3, Game.Save.GetEndlessHighestWaveSingle(0));
        Game.Run(3);
        Assert.Equal("WAVE 3", Game.Text("m_startWave/Text"));
        Assert.NotEmpty(Enemies());
    }

    [Fact]
    public void WhenTheEnemiesKillTheCharacterTheRunIsScoredRankedAndRewardedInCoins()
    {
        EndlessLevel level = StartLevel(1);
        int gold = Game.Save.GetRealGold();
        // With no input for 40 seconds, the enemies must kill the character and end the run with
        // no wave cleared.
        Game.Run(40);
        Assert.Empty(LevelInfo.Active.m_currentCharObjects);
        Assert.True(level.IsWaveEnd);
        Assert.Equal(0, level.m_wave[0]);
        Assert.InRange(level.m_time[0], 5, 40);
        // Integer division: a 30-second run scores 20 and pays 20 * 4 / 3 = 26 coins at difficulty
        // 1, and below 2100 it ranks D.
        int score = level.m_time[0] * 2 / 3;
        Assert.Equal(score, level.m_score[0]);
        Assert.Equal(score, Game.Save.GetEndlessHighScoreSingle(1));
        Assert.Equal(gold + score * 4 / 3, Game.Save.GetRealGold());
        Assert.Contains("score " + score + ", rank D", Game.Output);
    }

    [Fact]
    public void WasdAndTheJoystickMoveTheCharacterAndATapOnAnEnemySelectsIt()
    {
        StartLevel(0);
        Actor character = Character;
        Game.Type("key W down");
        Game.Run(1);
        Game.Type("key W up");
        // Holding W for one second must move the character about 5 units along +z only, and must
        // not finish the move tutorial.
        Assert.InRange(character.transform.position.z, 4f, 6f);
        Assert.InRange(character.transform.position.x, -0.01f, 0.01f);
        Assert.DoesNotContain("Tutorial done", Game.Output);

        // the joystick moves every controlled character
        LevelInfo.Active.CreateMainActorByCharIndex(Global.CharIndex.Gunner, Vector3.zero);
        Transform second = LevelInfo.Active.m_currentCharObjects[1].transform;
        Vector2 joystick = UIGameManager.Active.GetJoyStickBGPos();
        // Dragging 100 pixels left from the joystick centre for a second must move both characters
        // about 5 units along -x, and this finishes the move tutorial.
        Game.Type("mouse " + joystick.x + " " + joystick.y + " down", "mouse " + (joystick.x - 100) + " " + joystick.y);
        Game.Run(1);
        Game.Type("mouse " + (joystick.x - 100) + " " + joystick.y + " up");
        Assert.InRange(character.transform.position.x, -6f, -4f);
        Assert.InRange(second.position.x, -6f, -4f);
        Assert.Contains("Tutorial done: Tutorial_Move", Game.Output);

        Game.Run(1);
        GameObject enemy = TutorialManager.Active.GetSelectEnemy();
        // Tapping the tutorial's chosen enemy must select it, parent the aim effect to it and
        // count one selection.
        Tap(enemy.transform.position);
        Assert.Same(enemy, character.GetUserSelectTarget());
        Assert.Same(enemy.transform, character.GetComponent<CharacterAi>().AimEffectObj.transform.parent);
        Assert.Equal(1, LevelInfo.Active.m_selectEnemyTime);
        Assert.Contains("Tutorial done: Tutorial_SelectEnemy", Game.Output);

        // a tap on bare ground selects nothing
        Tap(new Vector3(10, 0, -10));
        Assert.Equal(1, LevelInfo.Active.m_selectEnemyTime);
    }

    // base level of wave 1, then + per wave: star 1, 2: (w-2)/3+2; 3: (w-2)/2+2; 4: (w-2)/2+3; 5: w-1; robots +4, bosses +5 more
    [Theory]
    [InlineData(0, 1, 3)]
    [InlineData(0, 5, 12)]
    [InlineData(1, 4, 26)]
    [InlineData(2, 4, 42)]
    [InlineData(3, 4, 60)]
    [InlineData(4, 4, 76)]
    public void SpawnersGetTheEnemyLevelOfTheWaveAndDifficulty(int difficulty, int wave, int level)
    {
        // Spawners already in the scene are recorded first, so only those made by this
        // CreateSpawner call at the forced wave are checked.
        EndlessLevel endless = StartLevel(difficulty);
        HashSet<Spawner> old = new HashSet<Spawner>(Object.FindObjectsOfType(typeof(Spawner)).Cast<Spawner>());
        endless.CurrentWave = wave;
        endless.CreateSpawner();
        Spawner[] spawners = Object.FindObjectsOfType(typeof(Spawner)).Cast<Spawner>().Where(s => !old.Contains(s)).ToArray();
        Assert.NotEmpty(spawners);
        foreach (Spawner spawner in spawners)
        {
            // Each spawner must use the given levels, not the prefab's. Plain enemies expect the
            // row's level + 4, and bosses 5 more: for difficulty 2, wave 4, that is 46 and 51.
            Assert.False(spawner.m_usePrefabLevel);
            for (int i = 0; i < spawner.m_enemyPrefabs.Length; ++i)
                Assert.Equal(level + 4 + (spawner.m_enemyPrefabs[i].GetComponent<Enemy>().m_isBoss ? 5 : 0), spawner.m_enemyLevel[i]);
        }
    }

    [Fact]
    public void TheScoreAddsWavesKillsBossesPerfectWavesTimeAndComboAndTheRewardScalesWithDifficulty()
    {
        EndlessLevel level = StartLevel(1);
        level.m_wave[0] = 10;
        level.m_enemyKilledNumber[0] = 50;
        level.m_bossKilledNumber[0] = 3;
        level.m_perfectWave[0] = 4;
        level.m_time[0] = 300;
        level.m_bestCombo[0] = 250;
        // 920 waves + 350 kills + 577 bosses + 2464 perfect + 200 time + 64 combo
        Assert.Equal(4575, level.CalculateScore(EndlessLevel.PlayerIndex.P1));
        Assert.Equal("B", level.GetRank(EndlessLevel.PlayerIndex.P1));
        Assert.Equal(4575 * 4 / 3, level.GetCoinNumberReward());
        Assert.Equal(4575, Game.Save.GetEndlessHighScoreSingle(1));

        level.m_wave[0] = 1;
        // Wave 1 is worth 74 points instead of 920, giving 3729, and the lower score must leave
        // the saved high score at 4575.
        Assert.Equal(4575 - 920 + 74, level.CalculateScore(EndlessLevel.PlayerIndex.P1));
        Assert.Equal(4575, Game.Save.GetEndlessHighScoreSingle(1));
    }

    /// <summary>
    /// Each band's lower bound belongs to the higher rank: 2099 is D, while 2100 is C.
    /// </summary>
    [Theory]
    [InlineData(2099, "D")]
    [InlineData(2100, "C")]
    [InlineData(4399, "C")]
    [InlineData(4400, "B")]
    [InlineData(7699, "B")]
    [InlineData(7700, "A")]
    [InlineData(13999, "A")]
    [InlineData(14000, "S")]
    public void RankBands(int score, string rank)
    {
        EndlessLevel level = StartLevel(0);
        level.m_score[0] = score;
        Assert.Equal(rank, level.GetRank(EndlessLevel.PlayerIndex.P1));
    }

    // boss gems: up to 1 above level 44, 2 above 91, 3 above 140, 4 above 210; none on star 1 or for a plain enemy
    [Theory]
    [InlineData(4, 20, true, 44, 0)]
    [InlineData(4, 20, true, 45, 1)]
    [InlineData(4, 20, true, 91, 1)]
    [InlineData(4, 20, true, 92, 2)]
    [InlineData(4, 20, true, 141, 3)]
    [InlineData(4, 20, true, 211, 4)]
    [InlineData(3, 20, true, 211, 4)]
    [InlineData(0, 20, true, 211, 0)]
    [InlineData(4, 20, false, 211, 0)]
    public void GemDropsOfBossesByLevelAndDifficulty(int difficulty, int wave, bool adv, int enemyLevel, int most)
    {
        EndlessLevel level = StartLevel(difficulty);
        level.CurrentWave = wave;
        // 2000 draws at the given difficulty, advanced flag and enemy level; the largest draw must
        // equal the cap, so the cap must come up at least once. A plain enemy, the first argument
        // false, must drop nothing.
        int[] drops = Enumerable.Range(0, 2000).Select(i => level.GetGemDrop(true, adv, enemyLevel)).ToArray();
        Assert.Equal(most, drops.Max());
        Assert.Equal(0, level.GetGemDrop(false, true, enemyLevel));
    }

    [Fact]
    public void MoneyDropsAdvancedEnemiesAndReviveCostFollowTheWave()
    {
        EndlessLevel level = StartLevel(1);
        level.CurrentWave = 3;
        // A zero first factor gives no money; advanced enemies appear at wave 14 but not at wave
        // 3.
        Assert.Equal(965, level.GetBaseMoneyDrop(1f, 0.5f));
        Assert.Equal(0, level.GetBaseMoneyDrop(0f, 0.5f));
        Assert.False(level.UsingAdvancedEnemy());
        level.CurrentWave = 14;
        Assert.True(level.UsingAdvancedEnemy());
        // past star x wave 140 the wave bonus is spent, the base drop stays
        level.CurrentWave = 80;
        Assert.Equal(700, level.GetBaseMoneyDrop(1f, 0.5f));

        Global.CurrencyType type = Global.CurrencyType.Walnutrium;
        int num = 0;
        // Coin rows expect 8000 per wave, so wave 3 gives 24000 and a quarter of that, 6000, for
        // the partner. Gem rows expect 44 at both waves 12 and 13, and 11 for the partner.
        int[][] cases =
        {
            // wave, partner, coin?, number
            new[] { 1, 0, 1, 8000 }, new[] { 3, 0, 1, 24000 }, new[] { 3, 1, 1, 6000 },
            new[] { 4, 0, 0, 12 }, new[] { 12, 0, 0, 44 }, new[] { 13, 0, 0, 44 }, new[] { 13, 1, 0, 11 }, new[] { 5, 1, 0, 4 },
        };
        foreach (int[] c in cases)
        {
            level.CurrentWave = c[0];
            // The type and number come back through ref parameters; the type starts as Walnutrium
            // and the number as 0.
            level.GetCurrencyTypeNumber(ref type, ref num, c[1] == 1);
            Assert.Equal(c[2] == 1 ? Global.CurrencyType.Coin : Global.CurrencyType.Walnutrium, type);
            Assert.Equal(c[3], num);
        }
    }
}
