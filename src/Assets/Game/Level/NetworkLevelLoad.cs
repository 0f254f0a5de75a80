/*
 * To start a game, the starting peer sends an RPC to the others and then runs the same RPC body
 * itself. Every peer then sets IsNetWork, the difficulty or mission and the game mode before
 * loading the same scene. The wave methods send only to the other peers and do not call the local
 * EndlessLevel. Disconnect events show the endless level's disconnect notice when that level
 * exists.
 */
using UnityEngine;

// Starts a co-op game on both peers (shop scene) and relays the endless wave flow to the clients (game scene).
// Its GameObject carries a scene NetworkView.
public class NetworkLevelLoad : MonoBehaviour
{
    public static NetworkLevelLoad ACTIVE = null;

    void Awake()
    {
        ACTIVE = this;
    }

    /// <summary>
    /// ACTIVE is cleared only if it still points at this instance, so a newer instance registered
    /// in Awake is kept.
    /// </summary>
    void OnDestroy()
    {
        if (ACTIVE == this)
            ACTIVE = null;
    }

    public void OnStartLoadNetWorkGame()
    {
        // Sends this peer's current values, which each receiver copies into its own static fields.
        networkView.RPC("RPC_LoadNetWorkGame", RPCMode.Others, UIShop.MultiDiffLeve, UILoading.GAME_MODE);
        RPC_LoadNetWorkGame(UIShop.MultiDiffLeve, UILoading.GAME_MODE);
    }

    public void OnStartLoadMissionNetWorkGame(int mission)
    {
        networkView.RPC("RPC_LoadMissionNetWorkGame", RPCMode.Others, mission, UILoading.GAME_MODE);
        RPC_LoadMissionNetWorkGame(mission, UILoading.GAME_MODE);
    }

    public void OnEndlessWaveClear()
    {
        networkView.RPC("RPC_EndlessWaveClear", RPCMode.Others);
    }

    public void OnEndlessWaveEnd()
    {
        networkView.RPC("RPC_EndlessWaveEnd", RPCMode.Others);
    }

    void OnPlayerDisconnected(NetworkPlayer player)
    {
        if (EndlessLevel.Active)
            EndlessLevel.Active.ShowDisconnect();
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        if (EndlessLevel.Active)
            EndlessLevel.Active.ShowDisconnect();
    }

    [RPC]
    void RPC_LoadNetWorkGame(int difficulty, string gameMode)
    {
        Global.IsNetWork = true;
        UIShop.MultiDiffLeve = difficulty;
        UILoading.GAME_MODE = gameMode;
        Global.LoadScene2Level();
    }

    [RPC]
    void RPC_LoadMissionNetWorkGame(int mission, string gameMode)
    {
        Global.IsNetWork = true;
        UIShop.SELECT_MISSION_INDEX = mission;
        UILoading.GAME_MODE = gameMode;
        // mission indexes Scene3Array, so it must be 0 to 9.
        Global.LoadScene(Global.Scene3Array[mission]);
    }

    [RPC]
    void RPC_EndlessWaveClear()
    {
        if (EndlessLevel.Active)
            EndlessLevel.Active.WaveClear();
    }

    [RPC]
    void RPC_EndlessWaveEnd()
    {
        if (EndlessLevel.Active)
            EndlessLevel.Active.StartWaveEnd();
    }
}
