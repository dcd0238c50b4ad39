/*
 * Deck tween that alternates on each tween start using moveDeck. The first start brings the deck
 * to the front of its siblings. The next start runs the opening intro transition and calls
 * UpdateChildsStates, and then the cycle repeats. Each transition start first resets the opening
 * transition to its intro start properties.
 */
using UnityEngine;

public class DeckCustomTween : LordUITransitionCustomTween
{
    public LordUITransitionPro deckOpeningTransition;
    public TransitionCallback UpdateChildsStates;
    bool moveDeck = true;

    public override void OnTransitionStart()
    {
        deckOpeningTransition.SetIntroStartProperties();
    }

    public override void OnTweenStart()
    {
        // moveDeck is a flag to know when the tween is on the first step of open transition
        if (moveDeck)
        {
            transform.SetAsLastSibling();
            moveDeck = false;
        }
        else
        {
            deckOpeningTransition.StartIntroTransition();
            moveDeck = true;

            // The callback is optional; BoosterPackScreen sets it to UpdateFakeDeckCards.
            if (UpdateChildsStates != null)
            {
                UpdateChildsStates();
            }
        }
    }

    public override void OnUpdate(float normalizedTime)
    {
    }

    public override void OnTweenEnd()
    {
    }

    public override void OnTransitionEnd()
    {
    }

	protected override void OnGetPropertiesList()
	{
	}

    public delegate void TransitionCallback();
}
