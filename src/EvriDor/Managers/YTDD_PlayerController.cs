/*
 * Holds the result of one round, whether it was passed and how many diamonds were collected, which
 * OnRestartGame resets.
 */
using UnityEngine;

namespace EvriDor.Managers
{
    /* 玩家小球：一局的结果由这一局写入 */
    public class YTDD_PlayerController : MonoBehaviour
    {
        public bool IsLevelPass;               // 是否过关
        public int CurrentCollectedDiamond;    // 本局收集的钻石
    }
}
