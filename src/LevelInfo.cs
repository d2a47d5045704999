/// <summary>
/// 关卡存档：stars为-1表示未通关
/// </summary>
public class LevelInfo
{
    public int index;
    public int stars;
}
