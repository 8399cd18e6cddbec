/*
 * A result that also carries an AccessToken beside the IResult members.
 */
namespace Facebook.Unity
{
  public interface IAccessTokenRefreshResult : IResult
  {
    AccessToken AccessToken { get; }
  }
}
