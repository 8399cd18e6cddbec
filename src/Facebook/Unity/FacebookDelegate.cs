namespace Facebook.Unity
{
  /// <summary>
  /// Facebook delegate.
  /// </summary>
  public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
