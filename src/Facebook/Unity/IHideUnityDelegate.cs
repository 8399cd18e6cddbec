namespace Facebook.Unity
{
  /// <summary>
  /// Facebook delegate.
  /// </summary>
  public delegate void HideUnityDelegate(bool isUnityShown);
}
