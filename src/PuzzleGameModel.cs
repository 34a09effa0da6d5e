/*
 * Holds the puzzle settings: piece count (6, 12 or 24), image source, overlay visibility and
 * sound. Piece-count choices are saved in PlayerPrefs under "PuzzleSize", and each setter raises
 * its own event. GameStarted resets the overlay and sound with notifications, then restores the
 * saved piece count. GameUnloaded restores the defaults but notifies only for the overlay and
 * sound. The source is never saved and returns to Normal on unload.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class PuzzleGameModel : BaseGameModel
    {
        public Action OnPiecesAmountChanged;
        public Action OnOverlayToggled;
        public Action OnSoundToggled;
        public Action OnSourceChanged;

        [SerializeField]
        private PiecesAmountType piecesAmount = PiecesAmountType.Pieces12;
        [SerializeField]
        private PuzzleSource puzzleSource;

        /// <summary>
        /// These are public fields, so code that writes them directly bypasses OnOverlayToggled and
        /// OnSoundToggled.
        /// </summary>
        public Boolean overlayActive;
        public Boolean soundPlaying = true;

        public PiecesAmountType GetCurrentPiecesAmount()
        {
            return piecesAmount;
        }

        public PuzzleSource GetCurrentSource()
        {
            return puzzleSource;
        }

        public void Toggle6Pieces()
        {
            PlayerPrefs.SetInt("PuzzleSize", 6);
            piecesAmount = PiecesAmountType.Pieces6;
            if (OnPiecesAmountChanged != null)
            {
                OnPiecesAmountChanged();
            }
        }

        public void Toggle12Pieces()
        {
            PlayerPrefs.SetInt("PuzzleSize", 12);
            piecesAmount = PiecesAmountType.Pieces12;
            if (OnPiecesAmountChanged != null)
            {
                OnPiecesAmountChanged();
            }
        }

        public void Toggle24Pieces()
        {
            PlayerPrefs.SetInt("PuzzleSize", 24);
            piecesAmount = PiecesAmountType.Pieces24;
            if (OnPiecesAmountChanged != null)
            {
                OnPiecesAmountChanged();
            }
        }

        public void SetNormalSource()
        {
            puzzleSource = PuzzleSource.Normal;
            if (OnSourceChanged != null)
            {
                OnSourceChanged();
            }
        }

        public void SetPhotoSource()
        {
            puzzleSource = PuzzleSource.Photo;
            if (OnSourceChanged != null)
            {
                OnSourceChanged();
            }
        }

        public void SetVideoSource()
        {
            puzzleSource = PuzzleSource.Video;
            if (OnSourceChanged != null)
            {
                OnSourceChanged();
            }
        }

        public void SetLiveFrontSource()
        {
            puzzleSource = PuzzleSource.LiveFront;
            if (OnSourceChanged != null)
            {
                OnSourceChanged();
            }
        }

        public void SetLiveBackSource()
        {
            puzzleSource = PuzzleSource.LiveBack;
            if (OnSourceChanged != null)
            {
                OnSourceChanged();
            }
        }

        public void ToggleOverlay()
        {
            overlayActive = !overlayActive;
            if (OnOverlayToggled != null)
            {
                OnOverlayToggled();
            }
        }

        public void ToggleSound()
        {
            soundPlaying = !soundPlaying;
            if (OnSoundToggled != null)
            {
                OnSoundToggled();
            }
        }

        public override void GameStarted()
        {
            base.GameStarted();

            // The overlay is forced off and sound on at every start, so toggles from an earlier
            // game do not carry over.
            overlayActive = false;
            if (OnOverlayToggled != null)
            {
                OnOverlayToggled();
            }

            soundPlaying = true;
            if (OnSoundToggled != null)
            {
                OnSoundToggled();
            }

            // Unlike the memory game, an unknown stored size falls back to 12 pieces; for example,
            // a stored 8 calls Toggle12Pieces, which also saves 12 back.
            switch (PlayerPrefs.GetInt("PuzzleSize", 12))
            {
                case 6:
                    Toggle6Pieces();
                    break;
                case 12:
                    Toggle12Pieces();
                    break;
                case 24:
                    Toggle24Pieces();
                    break;

                default:
                    Toggle12Pieces();
                    break;
            }
        }

        public override void GameUnloaded()
        {
            // The base unload event fires first, so its listeners still see the previous piece
            // count and source; both are then reset without raising OnPiecesAmountChanged or
            // OnSourceChanged.
            base.GameUnloaded();

            piecesAmount = PiecesAmountType.Pieces12;
            puzzleSource = PuzzleSource.Normal;

            overlayActive = false;
            if (OnOverlayToggled != null)
            {
                OnOverlayToggled();
            }

            soundPlaying = true;
            if (OnSoundToggled != null)
            {
                OnSoundToggled();
            }
        }
    }
}
