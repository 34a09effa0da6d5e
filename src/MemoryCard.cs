/*
 * One memory card, driven by a state machine in cardState and a single tween. The tween plays
 * forward before the sprite is swapped and in reverse afterwards. Each trigger sets a state and
 * registers TweenFinished when the tween's object is active, and TweenFinished acts on that state.
 * Initiating makes the card clickable, Revealing shows the face and goes to Shown, and TurningBack
 * shows the background and goes to Hidden. Destroying removes the object, and the end of a reveal
 * reports the card to MemoryGameState.CardTurned.
 */
using UnityEngine;

namespace WelreNia
{
    public class MemoryCard : TBBase
    {
        public AudioSourceController audioController;

        public UISprite Sprite;
        public UIWidget Widget;
        public BoxCollider Col;
        public UITweener tween;

        /// <summary>
        /// Decides what TweenFinished does when the running tween ends.
        /// </summary>
        public MemoryCardState cardState;

        /// <summary>
        /// Atlas of the shared card back; the face atlas is kept separately in atlas.
        /// </summary>
        public UIAtlas backgroundAtlas;

        /// <summary>
        /// Found lazily in the parents on the first click.
        /// </summary>
        private MemoryGameState gameState;
        private UIAtlas atlas;
        private string cardName = string.Empty;

        /// <summary>
        /// The delegate registered most recently; TweenFinished removes it before registering a new
        /// one, so at most one is attached at a time.
        /// </summary>
        private EventDelegate finisher;

        /// <summary>
        /// Called by MemoryGameState to turn the revealed card back once the next card is clicked
        /// after a mismatch.
        /// </summary>
        public void TriggerTurnback()
        {
            cardState = MemoryCardState.TurningBack;
            if (tween)
            {
                if (tween.gameObject.activeInHierarchy)
                {
                    finisher = new EventDelegate(TweenFinished);
                    tween.AddOnFinished(finisher);
                }

                tween.Play(true);
            }
        }

        public void TriggerInstantiate()
        {
            cardState = MemoryCardState.Initiating;
            Col.enabled = false;
            Sprite.atlas = backgroundAtlas;
            Sprite.spriteName = "CardBackground";

            if (tween)
            {                
                if (tween.gameObject.activeInHierarchy)
                {
                    finisher = new EventDelegate(TweenFinished);
                    tween.AddOnFinished(finisher);
                }

                // Jumps to the tween's end and plays it in reverse, so a new card runs from the
                // end state back to the start.
                tween.ResetToEnding();
                tween.Play(false);
            }
        }

        public void TriggerDestroy()
        {
            // The collider is switched off first so a card on its way out cannot be clicked.
            Col.enabled = false;
            cardState = MemoryCardState.Destroying;

            // An inactive card goes straight to the Destroying branch of TweenFinished and has its
            // object destroyed at once.
            if (!gameObject.activeInHierarchy)
            {
                TweenFinished();
            }

            if (tween)
            {
                if (tween.gameObject.activeInHierarchy)
                {
                    finisher = new EventDelegate(TweenFinished);
                    tween.AddOnFinished(finisher);
                }

                tween.Play(true);
            }
        }

        /// <summary>
        /// Set by the factory; MemoryGameState compares it to find pairs, and TweenFinished uses it
        /// as the face sprite name.
        /// </summary>
        public string CardName
        {
            get
            {
                return cardName;
            }
            set
            {
                cardName = value;
            }
        }

        void OnClick()
        {
            // Ignores clicks while the component is disabled or when no MemoryGameState is found
            // in the parents.
            if (enabled)
            {
                if (gameState == null)
                {
                    gameState = gameObject.GetComponentInParent<MemoryGameState>();
                }

                if (gameState)
                {
                    cardState = MemoryCardState.Revealing;
                    // The state is notified before the animation, so a click that follows a
                    // mismatched pair first turns that pair back.
                    gameState.CardClicked();

                    audioController.Play(true);

                    // Prevents a second click on the same card; the collider is enabled again only
                    // once the card is hidden.
                    Col.enabled = false;

                    if (tween)
                    {
                        if (tween.gameObject.activeInHierarchy)
                        {
                            finisher = new EventDelegate(TweenFinished);
                            tween.AddOnFinished(finisher);
                        }

                        tween.Play(true);
                    }
                }
            }
        }

        void TweenFinished()
        {
            if (tween)
            {
                // Detaches the delegate that fired, so the tween's next play does not call it
                // again.
                tween.RemoveOnFinished(finisher);
            }

            switch (cardState)
            {
                case MemoryCardState.Initiating:
                    // The intro is done, so the card becomes clickable and counts as hidden.
                    Col.enabled = true;
                    cardState = MemoryCardState.Hidden;
                    break;
                case MemoryCardState.Destroying:
                    Destroy(gameObject);
                    break;
                case MemoryCardState.TurningBack:
                    Sprite.atlas = backgroundAtlas;
                    Sprite.spriteName = "CardBackground";

                    if (tween)
                    {
                        if (tween.gameObject.activeInHierarchy)
                        {
                            finisher = new EventDelegate(TweenFinished);
                            tween.AddOnFinished(finisher);
                        }

                        tween.Play(false);
                    }
                    // The Hidden case below re-enables the collider when this reverse play ends.
                    cardState = MemoryCardState.Hidden;
                    break;
                case MemoryCardState.Revealing:
                    Sprite.atlas = atlas;
                    Sprite.spriteName = cardName;

                    if (tween)
                    {
                        if (tween.gameObject.activeInHierarchy)
                        {
                            finisher = new EventDelegate(TweenFinished);
                            tween.AddOnFinished(finisher);
                        }

                        tween.Play(false);
                    }
                    // When the reverse play ends, the Shown case reports the card to the game
                    // state.
                    cardState = MemoryCardState.Shown;
                    break;
                case MemoryCardState.Hidden:
                    Col.enabled = true;
                    break;
                case MemoryCardState.Shown:
                    // Reached only after the face has been fully shown.
                    gameState.CardTurned(this);
                    break;
                default:
                    break;
            }
        }

        public void SetAtlas(UIAtlas atlas)
        {
            this.atlas = atlas;
        }

        /// <summary>
        /// The sprite and the widget take separate sizes; the collider follows the widget size and
        /// keeps its depth on z.
        /// </summary>
        public void SetCardSize(int width, int height, int spriteWidth, int spriteHeight)
        {
            Sprite.width = spriteWidth;
            Sprite.height = spriteHeight;
            Widget.width = width;
            Widget.height = height;
            Col.size = new Vector3(width, height, Col.size.z);
        }
    }
}
