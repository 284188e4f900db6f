/// <summary>
/// 关卡里出场的角色（LevelStartPopup._anims 的 1..3，Background 的熊动画序号 + 1）
/// </summary>
public enum ActorName
{
}
