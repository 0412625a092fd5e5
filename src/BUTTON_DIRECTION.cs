// Directions of a minigame 6 piece's paths, as indexes of its open paths: 0 up, 1 right, 2 down, 3 left
public class BUTTON_DIRECTION
{
	public const int UP = 0;
	public const int RIGHT = 1;
	public const int DOWN = 2;
	public const int LEFT = 3;
}
