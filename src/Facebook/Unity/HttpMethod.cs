namespace Facebook.Unity
{
  /// <summary>
  /// Enum representing a HTTP method.
  /// </summary>
  /// <remarks>
  /// The behaviour when passing HTTP methods in other than the ones defined here is undefined.
  /// </remarks>
  public enum HttpMethod
  {
    /// <summary>
    /// GET is 0, so a default HttpMethod value is GET.
    /// </summary>
    GET = 0,
    POST,
    DELETE,
  }
}
