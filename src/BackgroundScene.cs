/// <summary>
/// Scene subclass whose Clear call sets sceneType back to BACKGROUND.
/// </summary>
public class BackgroundScene : Scene
{
    public BackgroundScene()
    {
    }
    public void Clear()
    {
        sceneType = SCENE_TYPE.BACKGROUND;
    }
}
