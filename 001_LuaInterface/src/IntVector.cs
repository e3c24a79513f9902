/// <summary>
/// 整数二维坐标（战斗格子的列 x、行 y）
/// </summary>
public class IntVector
{
    public int x;
    public int y;

    public IntVector()
    {
    }

    public IntVector(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Copies both coordinates from vec, so later changes to vec do not affect the new vector.
    /// </summary>
    public IntVector(IntVector vec)
    {
        x = vec.x;
        y = vec.y;
    }
}
