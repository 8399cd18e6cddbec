/// <summary>
/// Layer numbers used by code (Unity's built-in UI layer is 5).
/// </summary>
public static class Layer
{
    public const int UI = 5;
}
