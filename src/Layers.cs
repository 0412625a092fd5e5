// The render layers the screens put their objects on (8 is the menu layer the iso camera draws)
public class Layers
{
	public const int Default = 0;
	public const int MinigameMenu = 8;
}
