using System.Collections.Generic;

/// <summary>
/// 敌人出生的行坐标与高度间隔
/// </summary>
public class GizmosHelper : Sigleton<GizmosHelper>
{
    public List<float> RowPosList;
    public float deltaYoffset;
}
