/*
 * Tracks one tutorial's identity, its optional validator and the runtime instance driving it. The
 * id is the integer value of the tutorial type, and completion is looked up from TutorialManager
 * by that id. A TutorialInstance is attached through RegisterCurrentInstance. Reset destroys the
 * tutorial's object and drops that instance, which makes isRunning false.
 */
using UnityEngine;
using System;

public class Tutorial {
    public int id { get; private set; }
    public TutorialType tutorialType { get; private set; }
    public string fileName { get; private set; }
    public GameObject tutorialGO { get; private set; }
    public TutorialInstance currentInstance { get; private set; }
    public TutorialValidator validator { get; private set; }

    public bool isRunning {
        // All three must hold: an object exists, an instance is registered, and that instance
        // reports it is running.
        get { return tutorialGO != null && currentInstance != null && currentInstance.isRunning; }
    }

    public bool isCompleted {
        get { return TutorialManager.IsTutorialCompleted(id); }
    }

    public bool isValidated {
        get {
            // With no validator the tutorial counts as validated even when already completed; the
            // completion check applies only when a validator exists.
            if (validator == null) { return true; }
            return validator.IsValidated() && !isCompleted;
        }
    }

    /// <summary>
    /// The validator type must derive from TutorialValidator and have a parameterless constructor
    /// for Activator.CreateInstance; any other type leaves validator null, which makes isValidated
    /// true.
    /// </summary>
    public Tutorial(TutorialType tType, string fileName = "", Type validatorType = null) {
        id = (int)tType;
        tutorialType = tType;
        this.fileName = fileName;
        tutorialGO = null;
        currentInstance = null;
        validator = null;
        if (validatorType != null && typeof(TutorialValidator).IsAssignableFrom(validatorType)) {
            validator = (TutorialValidator)Activator.CreateInstance(validatorType);
        }
    }

    public void RegisterCurrentInstance(TutorialInstance current) {
        currentInstance = current;
    }

    public void Reset() {
        if (tutorialGO != null) {
            GameObject.Destroy(tutorialGO);
            tutorialGO = null;
        }
        currentInstance = null;
    }

    public override string ToString() {
        return string.Format("[Tutorial: id={0}, type:{1}, fileName={2}, tutorialGO={3}, currentInstance={4}, validator={5}, isRunning={6}, isCompleted={7}, isValidated={8}]", id, tutorialType, fileName, tutorialGO, currentInstance, validator, isRunning, isCompleted, isValidated);
    }
}
