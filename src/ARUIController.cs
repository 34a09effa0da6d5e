/*
 * Drives the AR camera controls and the menu and recorder layout from model events: AR activation,
 * camera freeze and game activation. Init subscribes the handlers to ARModel and GamesModel and
 * wires the two buttons. From then on each handler sets visibility or selection directly on the
 * NGUI presenters. Starting a game hides the autofocus and freeze buttons, and the autofocus
 * button is only ever shown on Android.
 */
using UnityEngine;

namespace WelreNia
{
    public class ARUIController : TBBase
    {
        [Header("NGUI UI Elements")]
        public ButtonViewPresenter autoFocusButton;
        public ButtonViewPresenter freezeCameraButton;

        [Header("Models")]
        public ARModel arModel;
        public GamesModel gamesModel;

        [Header("Other")]
        public TCAnchor audioRecordOuterPlayButton;
        public GameObject audioRecorderAnchorNormal;
        public GameObject audioRecorderAnchorAR;
        public UIButton menubutton;
        public UISprite menuButtonSprite;
        public UIAtlas menuIconAtlas;

        protected override void Init()
        {
            base.Init();
            arModel.OnARActivChanged += ARActivated;
            arModel.OnCameraFrozenChanged += FrozenChanged;
            gamesModel.OnGameActivated += GameActivated;
            autoFocusButton.Clicked += arModel.TriggerAutoFocus;
            freezeCameraButton.Clicked += FreezeClicked;
        }

        private void GameActivated(bool active)
        {
            if (active)
            {
                autoFocusButton.Hide();
                freezeCameraButton.Hide();
            }
            else if (arModel.IsARActive() && !ReaderUtils.IsStandaloneOrEditor())
            {
                if (ReaderUtils.IsRunning(RuntimePlatform.Android))
                {
                    autoFocusButton.Show();
                }
                freezeCameraButton.Show();
            }

        }

        private void ARActivated(bool active)
        {
            // Desktop player builds skip every AR layout change, so there the recorder anchor and
            // the menu sprite stay as they are.
            if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.LinuxPlayer)
            {
                if (active)
                {
                    // Moves the recorder's outer play button onto the AR anchor; deactivation
                    // below puts it back on the normal anchor.
                    audioRecordOuterPlayButton.container = audioRecorderAnchorAR;
                    if (ReaderUtils.IsRunning(RuntimePlatform.Android))
                    {
                        autoFocusButton.Show();
                    }

                    menuButtonSprite.atlas = menuIconAtlas;
                    menuButtonSprite.spriteName = "menuButtonUI";
                    // Must come after the atlas and sprite name are set, since it sizes the widget
                    // to the sprite just assigned.
                    menuButtonSprite.MakePixelPerfect();

                    menubutton.buttonAtlas = menuIconAtlas;
                    // UIButton switches back to normalSprite when it returns to Normal, so this
                    // must name the same sprite or the previous icon would come back.
                    menubutton.normalSprite = "menuButtonUI";
                    menubutton.UpdateColor(true);

                    // Fits a collider to the button's widgets so it still receives touches after
                    // the sprite swap. Forcing the Normal state then applies the new look at once.
                    NGUITools.AddWidgetCollider(menubutton.gameObject);
                    menubutton.SetState(UIButtonColor.State.Normal, true);
                }
                else
                {
                    audioRecordOuterPlayButton.container = audioRecorderAnchorNormal;
                    autoFocusButton.Hide();
                    freezeCameraButton.Hide();
                }
            }
        }

        private void FrozenChanged(bool isfrozen)
        {
            // Mirrors the model's frozen flag onto the button's selection, so the button follows
            // freeze changes from any source.
            if (isfrozen)
            {
                freezeCameraButton.Select();
            }
            else
            {
                freezeCameraButton.UnSelect();
            }
        }

        private void FreezeClicked()
        {
            // Asks for the opposite of what the button shows. For example, an unselected button
            // means not frozen, so this requests a freeze.
            arModel.TriggerFreeze(!freezeCameraButton.IsSelected);
        }
    }
}
