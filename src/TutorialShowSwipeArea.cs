/*
 * A tutorial step that adds nothing to the TutorialAssistant base behaviour.
 */
using UnityEngine;

public class TutorialShowSwipeArea : TutorialAssistant
{
}
