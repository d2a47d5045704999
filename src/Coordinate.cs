/// <summary>
/// 出生坐标：x为行号，y为高度序号
/// </summary>
public class Coordinate
{
    public int x;
    public int y;
}
