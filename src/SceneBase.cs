/// <summary>
/// Base of the scene manager: the object under which the environment scenes and their SceneRoot
/// are kept.
/// </summary>
public class SceneBase : MonoSingleton<SceneManager>
{
}
