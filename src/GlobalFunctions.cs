/*
 * Caches the BattleLoader and PlayMaker state machine components from its own GameObject during
 * Awake.
 */
using UnityEngine;
using TMPro;
using HutongGames.PlayMaker;

public class GlobalFunctions : MonoBehaviour
{
    BattleLoader initScript;
    PlayMakerFSM battleManagerFSM;

    void Awake()
    {
        initScript = GetComponent<BattleLoader>();
        battleManagerFSM = GetComponent<PlayMakerFSM>();
    }

}
