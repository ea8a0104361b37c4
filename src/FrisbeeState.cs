/// <summary>
/// Five public doubles with no behavior: x, y, attack, lift, drag.
/// </summary>
public class FrisbeeState
{
    public double x;

    public double y;

    public double attack;

    public double lift;

    public double drag;
}
