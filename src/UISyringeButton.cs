/*
 * Shows the mutation count as "count/max" and plays the scale animation while mutation is
 * possible. It refreshes once in Start and on each mutationUpdatedEvent while enabled.
 */
using UnityEngine;

public class UISyringeButton : MonoBehaviour
{
    public UILabel countLabel;
    public Animation scaleAnim;

    void OnEnable()
    {
        MutationManager.mutationUpdatedEvent += UpdateButton;
    }

    void Start()
    {
        UpdateButton();
    }

    void OnDisable()
    {
        MutationManager.mutationUpdatedEvent -= UpdateButton;
    }

    /// <summary>
    /// Matches the event's signature; both arguments are ignored.
    /// </summary>
    void UpdateButton(MutationSeed dump, System.TimeSpan dump2)
    {
        UpdateButton();
    }

    void UpdateButton()
    {
        countLabel.text = MutationManager.mutationCount + "/" + MutationManager.maxMutation;

        // The animation plays only while MutationManager.mutatable is true and is stopped
        // otherwise.
        if(MutationManager.mutatable)
        {
            scaleAnim.Play();
        }
        else
        {
            scaleAnim.Stop();
        }
    }

    public void OnClick()
    {
        UISyringes.DoToggle();
    }
}
