using UnityEngine;

/// <summary>
/// Validate whether player has reached certain level or any requirements is met.
/// </summary>
public abstract class TutorialValidator {
    /// <summary>
    /// Return true once the requirements are met. Tutorial.isValidated also requires the tutorial
    /// not to be completed.
    /// </summary>
    public abstract bool IsValidated();
    public virtual void OnLoadTutorial() {
    }
}
