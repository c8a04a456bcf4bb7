/*
 * Holds the two animation clips for a walking character, one for walking and one for running;
 * GameWalkController reads both fields and picks between them by how long the move would take.
 */
using UnityEngine;

/// <summary>
/// Game character walk animation data.
/// </summary>
public class GameCharacterWalkAnimData
{
    // 角色走路动画
    public RenreRia.GlobalCommon.TallenorRoleIdleAnimData animCharacterWalk;

    // 角色跑步动画
    public RenreRia.GlobalCommon.TallenorRoleIdleAnimData animCharacterRun;

    public GameCharacterWalkAnimData(
        RenreRia.GlobalCommon.TallenorRoleIdleAnimData pCharacterWalk,
        RenreRia.GlobalCommon.TallenorRoleIdleAnimData pCharacterRun)
    {
        animCharacterWalk = pCharacterWalk;
        animCharacterRun = pCharacterRun;
    }
}
