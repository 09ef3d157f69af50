/// <summary>
/// Three ints, type, x and y, which ReflectionTest logs in declaration order.
/// </summary>
public class ObstacleData
{
    public int type;
    public int x;
    public int y;
}
