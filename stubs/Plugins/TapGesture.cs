// Stand-in for the FingerGestures plug-in: a tap event (the game's handler reads nothing from
// it). Not the plug-in itself.
public class TapGesture
{
}
