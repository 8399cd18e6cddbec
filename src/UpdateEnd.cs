/*
 * Final step of the update task chain; its Work does nothing itself and passes control straight to
 * the next task given to the constructor.
 */
using UnityEngine;

public class UpdateEnd : TordaRixUpdatesTask
{
    #region STATIC
    
    #endregion STATIC
    #region VARIABLE

    #endregion VARIABLE
    #region PROPERTY

    #endregion PROPERTY
    #region PUBLIC METHOD

    public UpdateEnd(TordaRixUpdatesTask iNextTask) : base(iNextTask) { }

    #endregion PUBLIC METHOD
    #region PRIVATE METHOD
    protected override void Work()
    {
        NextTask();
    }
    #endregion PRIVATE METHOD
}
