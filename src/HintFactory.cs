/*
 * Builds a hint template object, then clones it onto scene objects so each clone animates over its
 * target and reports to the scene's hint coordinator. CreateTempalte must run first: it creates
 * the template, attaches the scale or fade animation and starts the image load, whose callback
 * sets textureLoaded and notifies reader. AddHintToTouchEvent then copies the template under the
 * target, wraps it in helper objects, sets its hidden start state and registers it with the
 * coordinator. PrepareCoordinator hands the wait times and hint model to the coordinator. Each
 * public method returns early when hintModel reports no hints.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace WelreNia {
  public class HintFactory: TBBase {

    public MireVio reader;
    public float initialWait = 2f;
    public float postponeWait = 2f;
    public float duration = 3f;
    /// <summary>
    /// Number of repetitions within duration; 0 keeps the controller's existing repetitionTime.
    /// </summary>
    public float repeat = 3f;
    public bool fade;
    public string imagePath = "../../PlainWhite.png";
    public bool scale = true;
    public HintModel hintModel;
    public ARModel arModel;

    public GameObject hintTemplate;
    
    [HeaderAttribute("Prefabs")]
    public GameObject hintTemplatePrefab;
    public GameObject rerotationerPrefab;
    public GameObject rescalerPrefab;

    public TBSceneFactory sceneFactory;
    private UITexture hintTexture;
    /// <summary>
    /// Set only by the load callback; until then AddHintToTouchEvent only logs a warning.
    /// </summary>
    private bool textureLoaded;

    /**
     * Create the hint template
     */
    public void CreateTempalte(string pathToCymevex) {
      if (!hintModel.hintsExists) {
        return;
      }
      
      hintTemplate = gameObject.AddChild(hintTemplatePrefab, "HintTemplate");
      hintTexture = hintTemplate.GetComponent<UITexture>();
      // High NGUI depth so the template sorts above ordinary widgets.
      hintTexture.depth = 10000;

      AddAnimation(hintTemplate);

      // The path is three joined parts, e.g. "Root/" + "images/" + "../../PlainWhite.png"; the
      // result arrives asynchronously through the two callbacks.
      Singleton<AssetLoader>.Instance.LoadTexture(pathToCymevex + "images/" + imagePath, OnFinishTextureLoad, OnErrorAssetLoad, FilterMode.Bilinear, null);
    }

    private GameObject GetCorrectHintParent(GameObject childObject) {
      // Searches inactive children too; the first centering component found becomes the parent,
      // otherwise the object itself is used.
      KeepCenteredInParent keepCenterInParent = childObject.GetComponentInChildren<KeepCenteredInParent>(true);

      GameObject hintParent = null;
      if (keepCenterInParent == null) {
        hintParent = childObject;
      } else {
        hintParent = keepCenterInParent.gameObject;
      }
      return hintParent;
    }

    private void IntroduceRescaler(Transform parentTransform, Transform copyTransform) {
      GameObject rescalerObj = parentTransform.gameObject.AddChild(rescalerPrefab, "Rescaler");
        
      Transform rescalerTransform = rescalerObj.transform;
      // The copy is moved under the new wrapper so the wrapper's prefab behaviour applies to it.
      copyTransform.parent = rescalerTransform;

      rescalerObj.SetActive(true);
    }

    private void IntroduceRerotationer(Transform parentTransform, Transform copyTransform) {
      GameObject rotaterObj = parentTransform.gameObject.AddChild(rerotationerPrefab, "Rerotationer");
        
      Transform rotaterTransform = rotaterObj.transform;
      copyTransform.parent = rotaterTransform;

      rotaterObj.SetActive(true);
    }

    private void SetOriginalTransform(UIWidget hintWidget, Transform copyTransform) {
      copyTransform.SetLocalPositionZ(-1f);

      if (scale) {
        copyTransform.localScale = Vector3.zero;
      }
      
      if (fade) {
        hintWidget.alpha = 0f;
      }

      if (!fade && !scale) {
        hintWidget.alpha = 0f;
      }
    }
    

    /**
     * This sets the parameters of the hint coordinator
     */
    public void PrepareCoordinator(HintSceneCoordinator coordinator) {
      if (!hintModel.hintsExists) {
        return;
      }

      coordinator.initialTimeLimit = initialWait;
      coordinator.hintModel = hintModel;
      coordinator.postPoneTimeLimit = postponeWait;
    }

    /**
     * Creates a copy of the hint and add the hint animation
     */
    public void AddHintToTouchEvent(GameObject childObject, bool hintAtAnchor, bool is3DScene, Transform touchEventConditions = null) {
      if (!hintModel.hintsExists) {
        return;
      }

      GameObject copy = null;

      HintSceneCoordinator sceneHintCoordinator = sceneFactory.GetSceneUnderConstruction().hintCoordinator;

      if (textureLoaded) {
        // With hintAtAnchor the hint sits directly on childObject and skips the centering lookup.
        GameObject hintParent = !hintAtAnchor ? GetCorrectHintParent(childObject) : childObject;

        UIWidget parentWidget = hintParent.GetComponentInParent<UIWidget>(true);

        // copy
        copy = hintParent.AddChild(hintTemplate, false);

        // change material
        if (is3DScene) {
          copy.GetComponent<UITexture>().shader = Shader.Find("Unlit/Transparent Colored TCUnitySort");
        } else {
          copy.GetComponent<UITexture>().shader = Shader.Find("Unlit/Transparent Colored");
        }

        // transform
        Transform copyTransform = copy.transform;

        // widget
        UIWidget copyWidget = copy.GetComponent<UIWidget>();
        copyWidget.fixedPanel = copy.GetComponentInParent<UIWidget>(true).fixedPanel;

        // One above the parent widget so the hint draws over what it points at.
        copyWidget.depth = parentWidget.depth + 1;

        TBNode copyParentNode = copyWidget.gameObject.GetComponentInParent<TBNode>(true);
        // Registers the widget with the nearest TBNode above it.
        copyParentNode.correspondingWidgets.Add(copyWidget);

        copy.SetActive(true);

        IntroduceRescaler(hintParent.transform, copyTransform);

        if (!sceneFactory.GetSceneUnderConstruction().is3DScene) {
          // After the rescaler step copyTransform.parent is the rescaler, so the chain becomes
          // hintParent, Rerotationer, Rescaler, copy; 3D scenes keep only the rescaler.
          IntroduceRerotationer(hintParent.transform, copyTransform.parent);
        }

        SetOriginalTransform(copyWidget, copyTransform);

        // add animation to animation coordinator
        TBAnimationController animController = copy.GetComponent<TBAnimationController>();
        if (animController) {
          // Lets the coordinator restart its postpone timer when this hint's animation ends.
          animController.onFinished += sceneHintCoordinator.AnimationFinished;
        }

        // add to coordinator
        Hint hint = copy.GetComponent<Hint>();

        // touch event
        CanBeVisibleCondition touchEventCondition = copy.GetComponentInChildren<CanBeVisibleCondition>(true);
        // Visibility is judged on the target, not on the hint copy.
        touchEventCondition.transformToBeChecked = hintParent.transform;

        // camera
        if (arModel.IsARActive()) {
          hint.sceneCamera = reader.ARCamera.transform;
          touchEventCondition.checkingCamera = reader.ARCamera;
        } else {
          hint.sceneCamera = reader.ReaderCamera.transform;
          touchEventCondition.checkingCamera = reader.ReaderCamera;
        }

        // condition dependent on touch event
        if (touchEventConditions != null) {
          // Places the extra conditions beside the visibility condition so they share its parent.
          touchEventConditions.parent = touchEventCondition.transform.parent;
        }

        sceneHintCoordinator.allHintAnims.Add(hint);

        copy.SetActive(true);
      } else {
        Debug.LogWarning("Hint texture was not loaded. This should not happen");
      }
    }

    /**
     * Creates a TBAnimationController and adds the animation curves
     */
    private void AddAnimation(GameObject gObj) {
      // A zero duration leaves the template without any animation.
      if (this.duration == 0) {
        return;
      }

      TBAnimationController animController = gObj.GetComponent<TBAnimationController>();
      animController.repetitions = this.repeat;
      if (this.repeat != 0) {
        // Example: duration 3 and repeat 3 give a repetitionTime of 1; with 3 frames fps becomes
        // (3 - 1) / 1 = 2.
        animController.repetitionTime = this.duration / this.repeat;
      }
      animController.fps = ((animController.totalFrames - 1) / animController.repetitionTime);

      // add scaling animation
      if (this.scale) {
        List<TBVector3KeyFrame> keys = new List<TBVector3KeyFrame>(3);
        // Frames 0, 1, 2 grow the hint from nothing to full size and back within one repetition.
        keys.Add(new TBVector3KeyFrame(Vector3.zero,      0, 0));
        keys.Add(new TBVector3KeyFrame(Vector3.one,       1, 0)); 
        keys.Add(new TBVector3KeyFrame(Vector3.zero,      2, 0));

        TBScaleAnimation animation = gObj.AddComponent<TBScaleAnimation>();
        animation.animatedTransform = gObj.transform;
        for (int index = 0; index < keys.Count; index++) {
          animation.AddKeyFrame(keys[index]);
        }

        animController.animatedValues.Add(animation);
        animation.AnimController = animController;
      }

      // add fading animation
      if (this.fade) {
        List<TBFloatKeyFrame> keys = new List<TBFloatKeyFrame>(3);
        keys.Add(new TBFloatKeyFrame(0.0f,       0, 0));
        keys.Add(new TBFloatKeyFrame(1.0f,       1, 0)); 
        keys.Add(new TBFloatKeyFrame(0.0f,       2, 0));

        // Orders the keys before they are added to the opacity animation.
        keys.Sort();

        TBOpacityAnimation animation = gObj.AddComponent<TBOpacityAnimation>();
        for (int index = 0; index < keys.Count; index++) {
          animation.AddKeyFrame(keys[index]);
        }

        animController.animatedValues.Add(animation);
        animation.AnimController = animController;
      }
    }

    private void OnFinishTextureLoad(Texture2D content, Parameter parameter) {
      if (hintTexture != null) {
        hintTexture.mainTexture = content;
        hintTexture.MakePixelPerfect();
      }
      // Set even if the template was never created, so the reader is still notified.
      textureLoaded = true;

      reader.HintTemplateWasCreated();
    }

    private void OnErrorAssetLoad(string error) {
      // Only logged; textureLoaded stays false, so later hint requests only warn.
      Debug.Log(error);
    }
  }
}
