using UnityEngine.EventSystems;

/// <summary>
/// Raised up the hierarchy (ExecuteEvents.ExecuteHierarchy) when a drag slot's content changes.
/// </summary>
public interface IHasChanged : IEventSystemHandler
{
    void HasChanged();
}
