/*
 * An app request result giving its ID and its recipient identifiers.
 */
using System.Collections.Generic;

namespace Facebook.Unity
{
  public interface IAppRequestResult : IResult
  {
    string RequestID { get; }
    IEnumerable<string> To { get; }
  }
}
